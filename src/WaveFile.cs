/*
 * Parses a RIFF wave file from disk into one mono float buffer and can write that buffer back out
 * as 16-bit mono PCM. The WaveFile constructor walks the chunks in stream order. It records the
 * format chunk, keeps sampler, instrument, fact and list chunks in Chunks, and holds the data
 * chunk's raw bytes until the loop ends. It then decodes by bit depth, folds two channels into
 * one, passes rates above 44100 to the resampler along with rescaled sampler loop points, and
 * applies a gain. SerializeChunk reads the resulting Format and Samples, so it relies on the
 * constructor having finished; WaveWriter is separate, and its LoadSamples must run before
 * WriteWave emits a header plus data to the caller's stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Audio
{

    /// <summary>
    /// The loaded state lives in three fields set by the constructor: Chunks holds the kept helper
    /// chunks, Format the parsed fmt values and Samples the decoded mono data; the file stream is
    /// already closed when the constructor returns, so Dispose has only references to drop.
    /// </summary>
    class WaveFile : IDisposable
    {

        // includes all functionality to load and manipulate a wave file


        // defines the sampling rate of the outer world
        const int OutputSampleRate = 44100;


        // defines the sub chunks of the wave file.
        List<Chunk> chunks;

        // defines the format chunk of the wave file
        WaveFormat format;

        // defines the deconverted data chunk of the wave file
        float[] samples;


        /// <summary>
        /// constructor to simply read a wave file
        /// </summary>
        /// <param name="path">the path of the file, which will be read</param>
        public WaveFile(string path)
        {

            // open the file

            using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {

                // These defaults matter when a format chunk is present but no data chunk appears:
                // sampleCount stays 0 and rawData empty, so decoding yields an empty array instead
                // of failing.
                int chunkSize = 0;  // the size of the current chunk

                string chunkId = string.Empty; // temporarily holds the id of a chunk.
                byte[] rawData = new byte[] { }; // holds the most recent raw datastream
                int dataSize = 0; // temporarily holds the bytesize of the data chunk
                int bytesPerSample = 0; // defines the bytesize of one sample
                int sampleCount = 0; // defines the amount of float samples

                // the binaryreader to read the wave file
                BinaryReader reader = new BinaryReader(stream);

                // this encoding is needed to read the chunk ids
                ASCIIEncoding ascii = new ASCIIEncoding();

                // The RIFF id is read only to advance the stream; its text is not checked.
                chunkId = ascii.GetString(reader.ReadBytes(4));
                // .wav-Dateien fangen immer mit 4 Zeichen an

                int riffSize = reader.ReadInt32(); // the size of the riff content
                // The 4-byte form type is likewise read just to move past it, leaving the position
                // at 12, where the first sub-chunk header starts.
                ascii.GetString(reader.ReadBytes(4));


                // read as long as there is something to read

                while (reader.BaseStream.Position < riffSize)
                {

                    // Each pass starts at a chunk header: a 4-byte id followed by a 4-byte
                    // little-endian size.
                    chunkId = ascii.GetString(reader.ReadBytes(4));

                    // ids might be shifted by one leading character
                    if (chunkId.StartsWith(Resources.ChunkNames.Padding()))
                    {
                        // Dropping the first character and reading one more byte realigns the
                        // 4-character id one byte later in the stream.
                        chunkId = chunkId.Remove(0, 1) + ascii.GetString(reader.ReadBytes(1));
                    }

                    // one chunk might have an empty id
                    if (chunkId == null)
                    {
                        chunkId = string.Empty;
                    }

                    // if the wave file has no chunk list, create one
                    if (this.Chunks == null)
                    {
                        // The list is created lazily on the first chunk, so Chunks stays null if
                        // the loop body never runs.
                        this.Chunks = new List<Chunk>();
                    }

                    // how many bytes have to be read ahead
                    chunkSize = reader.ReadInt32();
                    // Absolute offset of the following chunk; the seek at the end of the loop
                    // jumps here whatever a branch consumed, so trailing bytes of a known chunk
                    // and whole unknown chunks are both skipped.
                    long nextChunk = reader.BaseStream.Position + chunkSize;

                    // Every branch test below compares against this lowercased copy of the id.
                    string id = chunkId.ToLower();

                    // mandatory chunk, which describes the format of the samples
                    // used further on to described the sample representation of the following chunks
                    if (id == Resources.ChunkNames.Format())
                    {

                        // The fmt fields come in fixed order: 2-byte tag and channel count, 4-byte
                        // sample rate and byte rate, 2-byte block align and bits per sample, 16
                        // bytes in all.
                        WaveFormat waveFormat = new WaveFormat();
                        waveFormat.FormatTag = (WaveFormatTag)reader.ReadInt16();
                        waveFormat.Channels = reader.ReadInt16();
                        waveFormat.SampleRate = reader.ReadInt32();
                        waveFormat.ByteRate = reader.ReadInt32();
                        waveFormat.BlockAlign = reader.ReadInt16();
                        waveFormat.BitsPerSample = reader.ReadInt16();

                        this.Format = waveFormat;

                        // A size above 16 means an extension follows: with size 18 the 2-byte
                        // ExtensionSize is read and then that many bytes go into Data; at exactly
                        // 16, ExtensionSize stays 0 and Data null.
                        if (chunkSize > 16)
                        {
                            this.Format.ExtensionSize = reader.ReadInt16();
                            this.Format.Data = reader.ReadBytes(this.Format.ExtensionSize);
                        }

                    }

                    // optional sample chunk, which can be used to store synthesizer data inside the wave file
                    else if (id == Resources.ChunkNames.Sampler())
                    {

                        // Sampler values are kept for SerializeChunk and for the loop-point
                        // rescaling done after resampling.
                        SamplerChunk sampler = new SamplerChunk();

                        sampler.ChunkId = Resources.ChunkNames.Sampler();
                        sampler.Size = chunkSize;

                        sampler.Manufacturer = reader.ReadInt32();
                        sampler.Product = reader.ReadInt32();
                        sampler.SamplePeriod = reader.ReadInt32();
                        sampler.MidiUnityNote = reader.ReadInt32();
                        sampler.MidiPitchFraction = reader.ReadInt32();
                        sampler.SmpteFormat = reader.ReadInt32();
                        sampler.SmpteOffset = reader.ReadInt32();
                        sampler.LoopCount = reader.ReadInt32();
                        sampler.SamplerDataSize = reader.ReadInt32();

                        // Counts the 4-byte integers consumed so far: nine header fields, plus six
                        // per loop.
                        int readValues = 9;

                        // Driven by the stored LoopCount; each entry goes into the Loops list the
                        // SamplerChunk constructor created.
                        for (int i = 0; i < sampler.LoopCount; i++)
                        {

                            List<SampleLoop> loops = sampler.Loops;

                            SampleLoop loop = new SampleLoop();

                            loop.CuePointId = reader.ReadInt32();
                            loop.LoopType = reader.ReadInt32();
                            loop.LoopStart = reader.ReadInt32();
                            loop.LoopEnd = reader.ReadInt32();
                            loop.Fraction = reader.ReadInt32();
                            loop.PlayCount = reader.ReadInt32();

                            loops.Add(loop);

                            readValues += 6;

                        }

                        // Skips whatever the chunk holds after the loops. With Size 60 and one
                        // loop, 15 integers (60 bytes) were read, so 0 bytes are skipped; with
                        // Size 64, 4 bytes are.
                        reader.ReadBytes(sampler.Size - readValues * 4);

                        this.Chunks.Add(sampler);

                    }

                    // optional chunk holding a single value
                    else if (id == Resources.ChunkNames.Fact())
                    {

                        // Only the id and size of the fact chunk are kept in Chunks.
                        Chunk fact = new Chunk();
                        fact.ChunkId = Resources.ChunkNames.Fact();
                        fact.Size = chunkSize;

                        BitConverter.ToInt32(reader.ReadBytes(fact.Size), 0);
                        this.Chunks.Add(fact);

                    }

                    // optional chunk, which contains a list of sub entries
                    else if (id == Resources.ChunkNames.List())
                    {

                        // Only the id and size of the list chunk are stored; its entries are
                        // walked just to advance the stream.
                        Chunk list = new Chunk();

                        list.ChunkId = Resources.ChunkNames.List();
                        list.Size = chunkSize;

                        // Stop position for the entry walk, one byte short of the chunk end.
                        int listEnd = (int)reader.BaseStream.Position + list.Size - 1;

                        // The 4-byte list type precedes the entries.
                        ascii.GetString(reader.ReadBytes(4));

                        while (reader.BaseStream.Position < listEnd)
                        {
                            ascii.GetString(reader.ReadBytes(4));
                            int entrySize = reader.ReadInt32();
                            // Entry text is padded to an even length, so a 5-byte entry reads 6
                            // bytes and a 6-byte entry reads 6.
                            ascii.GetString(reader.ReadBytes(entrySize + entrySize % 2));
                        }

                        this.Chunks.Add(list);

                    }

                    // optional chunk, which stores supplementary synthesizer data
                    else if (id == Resources.ChunkNames.Instrument())
                    {

                        // Seven single-byte fields are read; the outer seek skips any further
                        // bytes the chunk declares.
                        InstrumentChunk instrument = new InstrumentChunk();
                        instrument.ChunkId = Resources.ChunkNames.Instrument();
                        instrument.Size = chunkSize;

                        instrument.BaseNote = reader.ReadByte();
                        instrument.FineTune = reader.ReadByte();
                        instrument.Gain = reader.ReadByte();
                        instrument.LowNote = reader.ReadByte();
                        instrument.HighNote = reader.ReadByte();
                        instrument.LowVelocity = reader.ReadByte();
                        instrument.HighVelocity = reader.ReadByte();

                        this.Chunks.Add(instrument);

                    }

                    // mandatory chunk containing the audio data
                    else if (id == Resources.ChunkNames.Data())
                    {

                        // defines how many bytes has to be read
                        dataSize = chunkSize;

                        // read the bytes from the stream
                        rawData = reader.ReadBytes(dataSize);

                        // get the bytesize of one sample
                        bytesPerSample = this.Format.BitsPerSample / 8;

                        // get the amount of float values needed.
                        sampleCount = dataSize / bytesPerSample;

                    }

                    // in .wav rules, chunks are padded to an even size,
                    // so take this into account when jumping to the next chunk!
                    if (chunkSize % 2 != 0 && reader.PeekChar() == 0)
                    {
                        // An odd-sized chunk is followed by one pad byte; it is skipped only when
                        // the next byte really is zero, so files that omit the padding still land
                        // on the next header.
                        nextChunk += 1;
                    }

                    // The seek is absolute, so it also moves back if a branch read past the
                    // declared size.
                    reader.BaseStream.Seek(nextChunk, SeekOrigin.Begin);

                }

                // deconvert the data chunk to a float array


                float[] samples = new float[sampleCount];

                // Decoding needs a fmt chunk to have been read before this point. sampleCount
                // counts values across all channels: 16-bit data of 1000 bytes gives 500 values.
                int formatValue = this.Format.BitsPerSample;

                // Integer cases map raw values onto -1 to 1, float cases take values as stored,
                // and any other bit depth leaves the samples array all zeros.
                switch (formatValue)
                {

                    case 64:

                        // Each 8-byte block is read as a double and narrowed to float.
                        for (int i = 0; i < sampleCount; i++)
                        {
                            // convert the samples to float
                            samples[i] = (float)BitConverter.ToDouble(rawData, i * 8);
                        }

                        break;

                    // The raw bytes are first copied bit for bit into the float array, which is
                    // already correct for 32-bit IEEE float data; PCM data is then overwritten
                    // below.
                    case 32:

                        // speed up the buffer copying in bulk, thats it
                        Buffer.BlockCopy(rawData, 0, samples, 0, dataSize);

                        // 32-bit PCM holds integers, not floats
                        if (this.Format.FormatTag == WaveFormatTag.Pcm)
                        {
                            // Divides by 2147483648, so Int32.MinValue becomes exactly -1 and
                            // Int32.MaxValue just under 1.
                            for (int i = 0; i < sampleCount; i++)
                            {
                                samples[i] = BitConverter.ToInt32(rawData, i * 4) / -(float)Int32.MinValue;
                            }
                        }

                        break;

                    case 24:

                        float value24 = 0f;

                        for (int i = 0; i < sampleCount; i++)
                        {

                            // Three little-endian bytes form a 24-bit value in the low bits;
                            // shifting left by 8 moves its sign bit to bit 31, so the int is
                            // sign-extended and 256 times larger. Bytes 00 00 80 give
                            // Int32.MinValue.
                            value24 = Convert.ToInt32((rawData[i * 3] | rawData[i * 3 + 1] << 8 | rawData[i * 3 + 2] << 16) << 8);

                            // Negative values are divided by 2147483648, so 00 00 80 maps to
                            // exactly -1, while the positive extreme 0x7FFFFF00 divided by
                            // Int32.MaxValue comes to just under 1.
                            float scale24 = value24 < 0 ? -(float)Int32.MinValue : (float)Int32.MaxValue;

                            samples[i] = value24 / scale24;

                        }

                        break;

                    case 16:

                        float value16 = 0;

                        for (int i = 0; i < sampleCount; i++)
                        {

                            // current value

                            value16 = BitConverter.ToInt16(rawData, i * 2);

                            // scale between -1 and 1. its float

                            float scale16 = value16 < 0 ? -(float)Int16.MinValue : (float)Int16.MaxValue;

                            // The asymmetric scale maps -32768 to -1 and 32767 to 1, with 0
                            // staying 0.
                            samples[i] = value16 / scale16;

                        }

                        break;

                    case 8:

                        float value8 = 0;

                        for (int i = 0; i < sampleCount; i++)
                        {

                            // 8 bit samples are unsigned, so shift them around zero
                            value8 = rawData[i] - 128f;

                            // A raw 0 becomes -128/128 = -1, 255 becomes 127/127 = 1 and 128
                            // becomes 0.
                            float scale8 = value8 < 0 ? 128f : 127f;

                            samples[i] = value8 / scale8;

                        }


                        break;


                }


                // The same variable is reused to select on channel count.
                formatValue = this.Format.Channels;


                switch (formatValue)
                {

                    case 1:
                        // Mono data is taken as decoded, without a copy.
                        this.Samples = samples;
                        break;

                    // mix down the stereo signal
                    // turn it into mono
                    case 2:

                        // Interleaved left/right pairs become one value each, so 1000 decoded
                        // values give 500; each output is the plain sum of its pair, e.g. 0.25 and
                        // 0.5 give 0.75.
                        this.Samples = new float[sampleCount / 2];

                        for (int i = 0; i < sampleCount; i += 2)
                        {
                            this.Samples[i / 2] = samples[i] + samples[i + 1];
                        }
                        break;

                    default:
                        // Any channel count other than 1 or 2 leaves Samples empty, so SampleCount
                        // is 0.
                        this.Samples = new float[] { };
                        break;


                }

                #region sample rate conversion

                // Runs after the channel fold, so resampling works on the mono buffer.
                if (this.Format.SampleRate > OutputSampleRate)
                {

                    // Resampler.Resample receives both the source rate and the 44100 target.
                    this.Samples = Resampler.Resample(this.Samples, this.Format.SampleRate, OutputSampleRate);

                    // the loop points follow the samples to the new rate
                    foreach (SamplerChunk sampler in this.Chunks.OfType<SamplerChunk>())
                    {
                        foreach (SampleLoop loop in sampler.Loops)
                        {
                            // Loop points are scaled from the old rate, so this must run before
                            // Format.SampleRate is overwritten; the long cast keeps the product
                            // from overflowing int. LoopStart 96000 at 96000 Hz becomes
                            // 96000*44100/96000 = 44100.
                            loop.LoopStart = (int)((long)loop.LoopStart * OutputSampleRate / this.Format.SampleRate);
                            loop.LoopEnd = (int)((long)loop.LoopEnd * OutputSampleRate / this.Format.SampleRate);
                        }
                    }

                    // From here Format describes the resampled buffer, and this is the rate
                    // SerializeChunk writes in the fmt chunk.
                    this.Format.SampleRate = OutputSampleRate;
                }

                #endregion


                // decrease the volume
                MidiScaler.ApplyGain(this.Samples, -0.1f);

            }


        }

        public WaveFile(Stream stream)
        {

        }

        public void Dispose()
        {
            // Only references are cleared; SampleCount or SerializeChunk called afterwards throws
            // a NullReferenceException on the null Samples.
            this.Chunks = null;
            this.Format = null;
            this.Samples = null;
        }


        /// <summary>
        /// list of the helper subchunks of the wave file
        /// </summary>
        public List<Chunk> Chunks
        {
            get
            {
                return this.chunks;
            }
            private set
            {
                this.chunks = value;
            }
        }


        /// <summary>
        /// the format chunk of the wave file
        /// is used to specify the format
        /// of the contained data
        /// </summary>
        public WaveFormat Format
        {
            get
            {
                return this.format;
            }
            private set
            {
                this.format = value;
            }
        }


        /// <summary>
        /// get the size of the deconverted data
        /// </summary>
        public int SampleCount
        {
            get
            {
                // Length of the final mono, possibly resampled buffer, not the count of
                // interleaved values in the data chunk.
                return this.Samples.Length;
            }
        }


        // the actual wave content in float format ( uncoded )
        private float[] Samples
        {
            get
            {
                return this.samples;
            }
            set
            {
                this.samples = value;
            }
        }




        /// <summary>
        /// write the chunk to a byte array
        /// </summary>
        public byte[] SerializeChunk(Chunk chunk)
        {

            // Each call builds its chunk in a fresh memory buffer; an id matching none of the
            // branches returns an empty array.
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);

            int dataLength = 0;


            // Branches are chosen by the lowercased id of the passed chunk; for the riff branch
            // only the id is used, and the size comes from Samples.
            if (chunk.ChunkId.ToLower() == Resources.ChunkNames.Riff())
            {
                // BinaryWriter's default UTF-8 encoding writes each of these ASCII characters as
                // one byte.
                writer.Write(new char[] { 'R', 'I', 'F', 'F' });

                // The data size assumes two bytes per sample, matching the data branch below.
                dataLength = this.Samples.Length * 2;
                // 36 covers the 4-byte form type, the 24-byte fmt chunk and the 8-byte data
                // header; 1000 samples give 2000 data bytes and a size of 2036.
                int fileLength = 36 + dataLength;

                writer.Write(fileLength);
            }
            else if (chunk.ChunkId.ToLower() == Resources.ChunkNames.Format())
            {
                writer.Write(new char[] { 'f', 'm', 't', ' ' });
                writer.Write(Convert.ToInt32(16));
                // the samples are written as they are held: mono 16-bit PCM
                writer.Write(Convert.ToInt16(WaveFormatTag.Pcm));
                writer.Write(Convert.ToInt16(1));
                writer.Write(Convert.ToInt32(this.Format.SampleRate));
                // Byte rate is the rate times the 2-byte block, e.g. 88200 at 44100 Hz.
                writer.Write(Convert.ToInt32(this.Format.SampleRate * 2));
                writer.Write(Convert.ToInt16(2));
                writer.Write(Convert.ToInt16(16));
            }
            else if (chunk.ChunkId.ToLower() == Resources.ChunkNames.Sampler())
            {
                writer.Write(new char[] { 's', 'm', 'p', 'l' });
                // The stored Size is written as is, not recomputed from the loops.
                writer.Write(Convert.ToInt32(chunk.Size));

                // The as casts need a chunk with this id to be a SamplerChunk; a plain Chunk would
                // make the cast null.
                writer.Write(Convert.ToInt32((chunk as SamplerChunk).Manufacturer));
                writer.Write(Convert.ToInt32((chunk as SamplerChunk).Product));
                writer.Write(Convert.ToInt32((chunk as SamplerChunk).SamplePeriod));
                writer.Write(Convert.ToInt32((chunk as SamplerChunk).MidiUnityNote));
                writer.Write(Convert.ToInt32((chunk as SamplerChunk).MidiPitchFraction));
                writer.Write(Convert.ToInt32((chunk as SamplerChunk).SmpteFormat));
                writer.Write(Convert.ToInt32((chunk as SamplerChunk).SmpteOffset));
                // LoopCount is written from its field, but every element of Loops follows, so the
                // two must agree for the stored Size to hold.
                writer.Write(Convert.ToInt32((chunk as SamplerChunk).LoopCount));
                writer.Write(Convert.ToInt32((chunk as SamplerChunk).SamplerDataSize));

                foreach (SampleLoop loop in (chunk as SamplerChunk).Loops)
                {
                    writer.Write(Convert.ToInt32(loop.CuePointId));
                    writer.Write(Convert.ToInt32(loop.LoopType));
                    writer.Write(Convert.ToInt32(loop.LoopStart));
                    writer.Write(Convert.ToInt32(loop.LoopEnd));
                    writer.Write(Convert.ToInt32(loop.Fraction));
                    writer.Write(Convert.ToInt32(loop.PlayCount));
                }

            }
            else if (chunk.ChunkId.ToLower() == Resources.ChunkNames.Instrument())
            {
                writer.Write(new char[] { 'i', 'n', 's', 't' });
                // Seven bytes follow the header, one per field, in the order the constructor read
                // them.
                writer.Write(Convert.ToInt32(chunk.Size));
                writer.Write((chunk as InstrumentChunk).BaseNote);
                writer.Write((chunk as InstrumentChunk).FineTune);
                writer.Write((chunk as InstrumentChunk).Gain);
                writer.Write((chunk as InstrumentChunk).LowNote);
                writer.Write((chunk as InstrumentChunk).HighNote);
                writer.Write((chunk as InstrumentChunk).LowVelocity);
                writer.Write((chunk as InstrumentChunk).HighVelocity);
            }
            else if (chunk.ChunkId.ToLower() == Resources.ChunkNames.Data())
            {
                writer.Write(new char[] { 'd', 'a', 't', 'a' });
                // SampleEncoder.Encode's result must hold at least dataLength bytes, since exactly
                // that many are written from it.
                dataLength = this.Samples.Length * 2;
                writer.Write(dataLength);
                writer.Write(SampleEncoder.Encode(this.Samples, this.Samples.Length), 0, dataLength);
            }

            // Rewinding and reading the whole memory stream copies every byte written above into
            // the returned array.
            byte[] result = new byte[writer.BaseStream.Length];
            stream.Position = 0;
            writer.BaseStream.Read(result, 0, result.Length);

            return result;

        }


        /// <summary>
        /// cuts a given range into a new float array
        /// </summary>
        /// <param name="target">the array receiving the cut samples</param>
        /// <param name="start">start position to be cut</param>
        /// <param name="count">number of samples to be cut</param>
        public int TryCopySamples(out float[] target, int start, int count)
        {

            // Any exception from the allocation or copy, such as a negative count, a range beyond
            // the end or a null Samples, yields 0 and a null target; success yields 1. With 100
            // samples, start 90 and count 20 fails.
            try
            {
                target = new float[count];
                Array.Copy(this.Samples, start, target, 0, count);
                return 1;
            }
            catch
            {
                target = null;
                return 0;
            }


        }

        public float SilenceLevel()
        {
            return 0f;
        }


    }



    /// <summary>
    /// writes a wave file
    /// </summary>
    class WaveWriter : IDisposable
    {

        WaveFormat format;
        /// <summary>
        /// The stream belongs to the caller; neither WriteWave nor Dispose closes it.
        /// </summary>
        Stream output;
        float[] samples;

        /// <summary>
        /// Only stores references; nothing is written until WriteWave.
        /// </summary>
        public WaveWriter(Stream stream, WaveFormat format)
        {
            this.Output = stream;
            this.Format = format;
        }



        public WaveFormat Format
        {
            get
            {
                return this.format;
            }
            private set
            {
                this.format = value;
            }
        }


        private Stream Output
        {
            get
            {
                return this.output;
            }
            set
            {
                this.output = value;
            }
        }


        private float[] Samples
        {
            get
            {
                return this.samples;
            }
            set
            {
                this.samples = value;
            }
        }


        /// <summary>
        /// Writes a 44-byte header followed by the data in one pass from the stream's current
        /// position; LoadSamples must run first, since Samples is null until then.
        /// </summary>
        public void WriteWave()
        {

            // The BinaryWriter is not disposed, which leaves the caller's stream open.
            BinaryWriter binWriter = new BinaryWriter(this.Output);

            binWriter.Write(new char[] { 'R', 'I', 'F', 'F' });

            // Size fields assume two bytes per sample whatever Format.BitsPerSample says; 500
            // samples give a data length of 1000 and a RIFF size of 1036.
            var dataLength = this.Samples.Length * 2;
            var fileLength = 36 + dataLength;

            binWriter.Write(fileLength);
            binWriter.Write(new char[] { 'W', 'A', 'V', 'E' });
            binWriter.Write(new char[] { 'f', 'm', 't', ' ' });
            binWriter.Write(Convert.ToInt32(16));
            // The fmt values are copied from the caller's Format unchanged, with no check against
            // the data written below.
            binWriter.Write(Convert.ToInt16(this.Format.FormatTag));
            binWriter.Write(Convert.ToInt16(this.Format.Channels));
            binWriter.Write(Convert.ToInt32(this.Format.SampleRate));
            binWriter.Write(Convert.ToInt32(this.Format.ByteRate));
            binWriter.Write(Convert.ToInt16(this.Format.BlockAlign));
            binWriter.Write(Convert.ToInt16(this.Format.BitsPerSample));
            binWriter.Write(new char[] { 'd', 'a', 't', 'a' });
            binWriter.Write(dataLength);
            // The encoded output must hold at least dataLength bytes, since exactly that many are
            // written.
            binWriter.Write(SampleEncoder.Encode(this.Samples, this.Samples.Length), 0, dataLength);


        }


        /// <summary>
        /// copy a range of a float buffer into the buffer to be written
        /// </summary>
        public void LoadSamples(float[] source, int offset, int count)
        {

            // Each call replaces the previous buffer; Array.Copy throws if offset plus count
            // exceeds the source length.
            this.Samples = new float[count];

            Array.Copy(source, offset, this.Samples, 0, count);

        }

        public void Dispose()
        {
            // Only references are cleared; Output stays assigned and open.
            this.Format = null;
            this.Samples = null;
        }

    }




    // riff tools


    class LabelChunk : Chunk
    {
        /// <summary>
        /// A numeric id paired with its text, on top of the base chunk id and size.
        /// </summary>
        int labelId;
        string labelText;

        public int LabelId
        {
            get
            {
                return this.labelId;
            }
            set
            {
                this.labelId = value;
            }
        }


        public string LabelText
        {
            get
            {
                return this.labelText;
            }
            set
            {
                this.labelText = value;
            }
        }
    }


    class SamplerChunk : Chunk
    {

        /// <summary>
        /// Size is backed by this class's own field through the override; the other fields mirror
        /// the sampler layout the constructor reads: nine 4-byte header values, then six 4-byte
        /// values per loop.
        /// </summary>
        int size;
        int manufacturer;
        int product;
        int samplePeriod;
        int midiUnityNote;
        int midiPitchFraction;
        int smpteFormat;
        int smpteOffset;
        int loopCount;
        int samplerDataSize;
        List<SampleLoop> loops;

        public override int Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }

        public int Manufacturer
        {
            get
            {
                return this.manufacturer;
            }
            set
            {
                this.manufacturer = value;
            }
        }

        public int Product
        {
            get
            {
                return this.product;
            }
            set
            {
                this.product = value;
            }
        }

        public int SamplePeriod
        {
            get
            {
                return this.samplePeriod;
            }
            set
            {
                this.samplePeriod = value;
            }
        }

        public int MidiUnityNote
        {
            get
            {
                return this.midiUnityNote;
            }
            set
            {
                this.midiUnityNote = value;
            }
        }

        public int MidiPitchFraction
        {
            get
            {
                return this.midiPitchFraction;
            }
            set
            {
                this.midiPitchFraction = value;
            }
        }

        public int SmpteFormat
        {
            get
            {
                return this.smpteFormat;
            }
            set
            {
                this.smpteFormat = value;
            }
        }

        public int SmpteOffset
        {
            get
            {
                return this.smpteOffset;
            }
            set
            {
                this.smpteOffset = value;
            }
        }

        public int LoopCount
        {
            get
            {
                return this.loopCount;
            }
            set
            {
                this.loopCount = value;
            }
        }

        public int SamplerDataSize
        {
            get
            {
                return this.samplerDataSize;
            }
            set
            {
                this.samplerDataSize = value;
            }
        }

        public List<SampleLoop> Loops
        {
            get
            {
                return this.loops;
            }
            set
            {
                this.loops = value;
            }
        }


        public SamplerChunk()
        {
            // Starting with an empty list lets the reader add loops without a null check.
            this.Loops = new List<SampleLoop>();
        }

    }


    class SampleLoop
    {


        /// <summary>
        /// LoopStart and LoopEnd are sample positions, rescaled by the loader when the file is
        /// resampled.
        /// </summary>
        int cuePointId;
        int loopType;
        int loopStart;
        int loopEnd;
        int fraction;
        int playCount;

        public int CuePointId
        {
            get
            {
                return this.cuePointId;
            }
            set
            {
                this.cuePointId = value;
            }
        }


        public int LoopType
        {
            get
            {
                return this.loopType;
            }
            set
            {
                this.loopType = value;
            }
        }

        public int LoopStart
        {
            get
            {
                return this.loopStart;
            }
            set
            {
                this.loopStart = value;
            }
        }

        public int LoopEnd
        {
            get
            {
                return this.loopEnd;
            }
            set
            {
                this.loopEnd = value;
            }
        }

        public int Fraction
        {
            get
            {
                return this.fraction;
            }
            set
            {
                this.fraction = value;
            }
        }

        public int PlayCount
        {
            get
            {
                return this.playCount;
            }
            set
            {
                this.playCount = value;
            }
        }


    }



    class InstrumentChunk : Chunk
    {

        /// <summary>
        /// Size is backed by this class's own field through the override; the seven byte fields are
        /// read and written in declaration order.
        /// </summary>
        int size;
        byte baseNote;
        byte fineTune;
        byte gain;
        byte lowNote;
        byte highNote;
        byte lowVelocity;
        byte highVelocity;

        public override int Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }

        public byte BaseNote
        {
            get
            {
                return this.baseNote;
            }
            set
            {
                this.baseNote = value;
            }
        }

        public byte FineTune
        {
            get
            {
                return this.fineTune;
            }
            set
            {
                this.fineTune = value;
            }
        }

        public byte Gain
        {
            get
            {
                return this.gain;
            }
            set
            {
                this.gain = value;
            }
        }

        public byte LowNote
        {
            get
            {
                return this.lowNote;
            }
            set
            {
                this.lowNote = value;
            }
        }

        public byte HighNote
        {
            get
            {
                return this.highNote;
            }
            set
            {
                this.highNote = value;
            }
        }

        public byte LowVelocity
        {
            get
            {
                return this.lowVelocity;
            }
            set
            {
                this.lowVelocity = value;
            }
        }

        public byte HighVelocity
        {
            get
            {
                return this.highVelocity;
            }
            set
            {
                this.highVelocity = value;
            }
        }


    }


    class Chunk
    {

        /// <summary>
        /// Size is virtual so the sampler and instrument subclasses can back it with their own
        /// field.
        /// </summary>
        string chunkId;
        int size;

        public string ChunkId
        {
            get
            {
                return this.chunkId;
            }
            set
            {
                this.chunkId = value;
            }
        }

        public virtual int Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }


    }




    public class WaveFormat
    {

        /// <summary>
        /// ExtensionSize and Data stay 0 and null unless the fmt chunk is longer than 16 bytes;
        /// SampleRate is changed in place when the loader resamples.
        /// </summary>
        int byteRate;
        int bitsPerSample;
        int blockAlign;
        int channels;
        WaveFormatTag formatTag;
        byte[] data;
        int extensionSize;
        int sampleRate;


        public int ByteRate
        {
            get
            {
                return this.byteRate;
            }
            set
            {
                this.byteRate = value;
            }
        }

        public int BitsPerSample
        {
            get
            {
                return this.bitsPerSample;
            }
            set
            {
                this.bitsPerSample = value;
            }
        }

        public int BlockAlign
        {
            get
            {
                return this.blockAlign;
            }
            set
            {
                this.blockAlign = value;
            }
        }

        public int Channels
        {
            get
            {
                return this.channels;
            }
            set
            {
                this.channels = value;
            }
        }

        public WaveFormatTag FormatTag
        {
            get
            {
                return this.formatTag;
            }
            set
            {
                this.formatTag = value;
            }
        }

        public byte[] Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
            }
        }

        public int ExtensionSize
        {
            get
            {
                return this.extensionSize;
            }
            set
            {
                this.extensionSize = value;
            }
        }

        public int SampleRate
        {
            get
            {
                return this.sampleRate;
            }
            set
            {
                this.sampleRate = value;
            }
        }


    }


}
