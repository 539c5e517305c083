/*
 * Builds a 0x80000-byte bank image from a bank: a header at fixed offsets, a 32-byte key with its
 * bits permuted, one 48-byte record per sample, config, entry and part tables, then delta-encoded
 * audio from 0x3000. WriteBank drives every step through one BinaryWriter and seeks to each
 * section's offset before writing it. For non-preview banks, AllocateSamples first fills a
 * dictionary of loop points. Both the sample table and the audio section read that dictionary, so
 * it must be filled before either is written. WriteSamples encodes audio with EncodeDeltas. When
 * scrambling, ScrambleInto permutes the finished buffer into the caller's image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Audio
{
    /// <summary>
    /// All members are static and the class keeps no state between calls, so each WriteBank call
    /// stands alone.
    /// </summary>
    public class BankWriter
    {
        // Private Consts
        private const int HeaderWordSize = 4;   // Flags word size
        /// <summary>
        /// Reserved once before and once after each layer's data during allocation. ReverseLoop
        /// also uses it to recognise the one-word loop that unlooped layers get.
        /// </summary>
        private const int LoopWordSize = 4;     // Loop flags word size
        /// <summary>
        /// Used for the header defaults, the padding after the sample and config tables, the tail
        /// after the audio and the last repeat byte of each entry.
        /// </summary>
        private const byte FillByte = 0xFF;     // Fill value for unused fields

        /// <summary>
        /// Turns each sample into one signed byte: bits 4-6 hold an exponent, bits 0-3 hold a
        /// mantissa, and the whole value is negated for falling deltas. Each delta is taken from
        /// current, the value a decoder rebuilds, not from the previous input. Rounding error is
        /// therefore carried into the next delta instead of piling up.
        /// </summary>
        private static sbyte[] EncodeDeltas(float[] samples)
        {
            // Starting at 0 makes the first delta the first target itself.
            int current = 0;
            sbyte[] encoded = new sbyte[samples.Length];
            for (int i = 0; i < samples.Length; i++)
            {
                // Convert to 12-bit integer centered on 0
                int target = (int)(SampleEncoder.Clamp(samples[i], -1.0f, 1.0f) * 2047);

                // Subtract last sample to create delta, clip to range
                int delta = Math.Max(-1984, Math.Min(target - current, 1984));

                // the encoding works on +/- deltas
                int sign = 1;
                // The delta is worked on as a magnitude. The sign is applied again to both the
                // running total and the stored byte.
                if (delta < 0)
                {
                    sign = -1;
                    delta *= -1;
                }

                // Search for upper bit (0 - 7 = exponent for this sample)
                int exponent = 0;
                // Deltas below 16 keep exponent 0 and are stored raw in the low nibble.
                if (delta >= 16)
                {
                    // Stopping at bit 7 caps the exponent at 7, so (7 << 4) | 15 = 127 still fits
                    // in an sbyte. The largest step this can rebuild, (15 + 16) << 6 = 1984, is
                    // exactly the clip bound above.
                    for (int bit = 0; bit < 7; bit++)
                    {
                        // The exponent is one more than the highest shift where 16 << bit is still
                        // at most delta. For delta 100: 16, 32 and 64 pass and 128 breaks, so the
                        // exponent is 3. Then 100 >> 2 = 25 and 25 - 16 = 9, and the stored byte
                        // is 57.
                        if ((16 << bit) > delta)
                            break;
                        exponent = bit + 1;
                    }
                }

                // compress to four bits + exponent
                if (exponent > 0)
                {
                    // Shift right so the top bit lands at 16
                    delta >>= exponent - 1;

                    // Subtract lowest mantissa value so we dont carry the mantissas in multiple exponents
                    delta -= 16;

                    // Clear all the high bits that CAN make us carry
                    delta &= 0xF;
                }

                // decompress - create the actual delta we apply by shifting back again
                int applied = delta;
                // The decoder's rebuild is repeated here so current tracks what playback yields.
                // Delta 37 gets exponent 2 and mantissa (37 >> 1) - 16 = 2. That rebuilds as (2 +
                // 16) << 1 = 36, so the next delta makes up the missing 1.
                if (exponent > 0)
                {
                    // Put back lowest value offset
                    applied += 16;

                    // Shift back
                    applied <<= exponent - 1;
                }

                // Add this delta to running total
                current += applied * sign;

                // convert to signed for binary file
                encoded[i] = (sbyte)(((exponent << 4) | delta) * sign);
            }

            // The result has one byte per input sample, with no header or terminator.
            return encoded;
        }

        // Copy the source into the target with address and data bits permuted
        private static void ScrambleInto(byte[] source, byte[] target)
        {
            // Each source byte moves to an index derived only from its own position, and its bits
            // are reordered independently of that index.
            for (int i = 0; i < source.Length; i++)
            {
                int address = i;
                // Each term shifts the source index and keeps the bits its mask selects, and the
                // terms are ORed together. Index bits that no term keeps do not reach the result.
                int scrambled = (address & 393217) |
                        (address >> 1 & 55808) |
                        (address >> 3 & 14) |
                        (address >> 4 & 128) |
                        (address << 1 & 256) |
                        (address << 2 & 66576) |
                        (address << 3 & 64) |
                        (address << 4 & 8224);

                // The data bits are rearranged by the same shift-and-mask pattern, for every
                // address alike.
                int value = source[i];
                int bits = value >> 1 & 8;
                bits |= (value >> 2 & 1);
                bits |= (value >> 4 & 4);
                bits |= (value >> 6 & 2);
                bits |= (value << 2 & 160);
                bits |= (value << 3 & 16);
                bits |= (value << 6 & 64);

                // A computed index beyond the end of target throws. WriteBank passes a 524288-byte
                // buffer, so the image must be large enough for every index that this buffer's
                // positions map to.
                target[scrambled] = (byte)bits;
            }
        }

        // Copy the source into the target with the alternate address and data bit permutation
        private static void PackInto(byte[] source, byte[] target)
        {
            // Same scheme as ScrambleInto with a different pair of permutations. WriteBank uses it
            // only for the 32-byte key, writing straight into the build buffer.
            for (int i = 0; i < source.Length; i++)
            {
                int address = i;
                // Only indices 0-31 are permuted here, so only the target positions computed from
                // them are touched.
                int scrambled = (address & 393217) |
                        (address >> 1 & 128) |
                        (address >> 2 & 16644) |
                        (address >> 3 & 8) |
                        (address >> 4 & 514) |
                        (address << 1 & 111616) |
                        (address << 3 & 112) |
                        (address << 4 & 2048);

                // Data bits are reordered independently of the address, as in ScrambleInto.
                int value = source[i];
                int bits = value >> 2 & 40;
                bits |= (value >> 3 & 2);
                bits |= (value >> 6 & 1);
                bits |= (value << 1 & 16);
                bits |= (value << 2 & 4);
                bits |= (value << 4 & 64);
                bits |= (value << 6 & 128);

                // Whatever already sits at the computed position in target is overwritten.
                target[scrambled] = (byte)bits;
            }
        }

        // Sorts the layers by size in descending order.
        // Places each in the first memory window where it fits, recording its loop points.
        // Returns true if all layers fit in memory
        private static bool AllocateSamples(List<Layer> layers, Dictionary<Layer, Layer.LoopPoints> loops)
        {
            // Sort layers by size
            layers.Sort((first, second) =>
            {
                // The sort key is the layer's length after dividing by 2^Priority. For example,
                // Output length 1000 with Priority 1 gives 500.
                int firstSize = first.Output.Length >> first.Priority;
                // List.Sort is not stable, so layers of equal size may come out in either order.
                int secondSize = second.Output.Length >> second.Priority;
                // Negating the comparison sorts from largest to smallest, so big layers claim
                // space first.
                return -1 * firstSize.CompareTo(secondSize);
            });

            // Layers are placed in the window 0x3000 - 0x40000, then in 0x40000 - 0x80000,
            // with an extra 4-byte word for loop bits at the start and end

            int address = 0x3000;        // Low Address
            // The first window ends here. If no layer fits, the search moves once to the second
            // window.
            int limit = 0x40000;         // High Address

            // Each pass either places one layer, moves to the second window, or gives up.
            while (layers.Count > 0)
            {
                // Stays false when no remaining layer fits below the current limit.
                bool placed = false;

                // First fit: the largest remaining layer that still has room is taken.
                foreach (Layer layer in layers)
                {
                    // The size is the reduced length plus one loop word at each end. The >= test
                    // rejects a layer that would end exactly at the limit.
                    int size = ((layer.Output.Length >> layer.Priority) + LoopWordSize + LoopWordSize);
                    if ((address + size) >= limit)
                        continue;

                    // The address is aligned with RoundUp to 4 and then shifted by the layer's
                    // Loop.Mode before the start is recorded.
                    address = SampleEncoder.RoundUp(address, 4);
                    address += layer.Loop.Mode;

                    // step is the stride of the reduced data, 2^Priority. Loop positions in source
                    // samples are divided by it to get byte counts.
                    int start = address;
                    int step = 1 << layer.Priority;
                    // A looped layer reserves its data up to the loop start. A single-shot layer
                    // reserves its whole length instead.
                    if (layer.Loop.End > 0)
                    {
                        // Looped layer
                        address += SampleEncoder.RoundDown(layer.Loop.Start / step + 1, 4);
                        address += LoopWordSize;
                    }
                    else
                    {
                        // Single shot layer
                        address += SampleEncoder.RoundDown(layer.Output.Length / step + 1, 4);
                        address += LoopWordSize;
                    }

                    // For single-shot layers, loopEnd is exactly one loop word past loopStart.
                    // ReverseLoop relies on that pattern.
                    int loopStart = address;
                    int loopEnd = address;
                    if (layer.Loop.End > 0)
                    {
                        // The loop size
                        address += (layer.Loop.End - layer.Loop.Start) / step;
                        loopEnd = address;
                    }
                    else
                    {
                        address += LoopWordSize;
                        loopEnd = address;
                    }

                    // Dictionary.Add throws if this layer already has points.
                    loops.Add(layer, new Layer.LoopPoints(start, loopStart, loopEnd));
                    // Removing inside the foreach works only because the break follows at once;
                    // continuing to enumerate would throw.
                    layers.Remove(layer);
                    placed = true;
                    break;
                }

                // Layers already placed keep their points. The rest restart at 0x40000, and any
                // space left in the first window is not revisited.
                if (!placed)
                {
                    if (limit < 0x80000)
                    {
                        address = 0x40000;
                        limit = 0x80000;
                    }
                    else
                    {
                        // Failing in the second window leaves the remaining layers out of loops,
                        // and WriteBank then returns false.
                        return false;
                    }
                }
            }
            // Reached only once every layer has been placed and removed.
            return true;
        }

        /// <summary>
        /// Writes at the position held in loop.Mode: first a zeroed word, then one encoded byte per
        /// sample, then zeros via FillTo up to loop.End.
        /// </summary>
        private static void WriteSamples(BinaryWriter writer, Layer layer, Layer.LoopPoints loop, float[] samples)
        {
            // Clear the flags word in front of the samples
            writer.BaseStream.Position = loop.Mode;
            // The audio starts one loop word after the recorded position, matching the word
            // reserved in AllocateSamples.
            SampleEncoder.Fill(writer, 0, LoopWordSize);

            sbyte[] encoded = EncodeDeltas(samples);
            for (int i = 0; i < encoded.Length; i++)
            {
                writer.Write(encoded[i]);
            }

            // Pads the space between the end of the audio and the loop end.
            SampleEncoder.FillTo(writer, 0, loop.End);
        }

        /// <summary>
        /// Only backward single-shot layouts change. Mode 0x3000, Start 0x3400, End 0x3404 become
        /// Mode 0x3404, Start 0x3000, End 0x3004.
        /// </summary>
        private static void ReverseLoop(ref Layer.LoopPoints loop, bool backward)
        {
            if (!backward)
            {
                return;
            }
            else
            {
                // Looped layouts fail this test and pass through unchanged. So do default all-zero
                // points, because 0 + 4 is not 0.
                if ((loop.Start + LoopWordSize) == loop.End)
                {
                    Layer.LoopPoints reversed = default(Layer.LoopPoints);
                    reversed.Mode = loop.End;
                    reversed.Start = loop.Mode;
                    reversed.End = loop.Mode + LoopWordSize;
                    loop = reversed;
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns false only when the layers do not fit in memory. Any other failure surfaces as
        /// an exception.
        /// </summary>
        public static bool WriteBank(CurveData bank, byte[] image, bool scramble)
        {
            // Build into a separate buffer when the result is scrambled into the image
            byte[] buffer;
            // Without scrambling, the writes go straight into image. A MemoryStream over a fixed
            // array cannot grow, so image needs 0x80000 bytes or a write will throw.
            if (scramble == true)
                buffer = new byte[524288];
            else
                buffer = image;

            // Every section below seeks to an absolute offset, so the order in which sections are
            // written matters only where they overlap.
            BinaryWriter writer = new BinaryWriter(new MemoryStream(buffer));
            writer.BaseStream.Position = 0;

            // Header fields default to 0xFF
            SampleEncoder.Fill(writer, FillByte, 144);

            // Key: 12 id bytes, 4 fixed bytes and two 8-byte serial fields
            byte[] key = new byte[32];
            // The key is put together in a local array first, then moved into the buffer through
            // PackInto.
            Array.Copy(SampleEncoder.ToBytes(Resources.ChunkNames.CardImageId(), 12), 0, key, 0, 12);
            key[12] = 0x00;     // placeholder
            key[13] = 0x00;     // placeholder
            key[14] = 0x00;     // placeholder
            key[15] = 0x00;     // placeholder
            Array.Copy(SampleEncoder.ToBytes(bank.GetName(), 8), 0, key, 16, 8);
            Array.Copy(SampleEncoder.ToBytes(bank.GetSerial(), 8), 0, key, 24, 8);

            // Store the key with the alternate bit permutation
            PackInto(key, buffer);

            // Count samples
            int sampleCount = 0;
            // TargetRate 0 marks a sample as skipped. The same filter appears in every later loop,
            // so table rows and offsets stay in step.
            foreach (SampleDocument sample in bank.GetPatches())
            {
                if (sample.TargetRate != 0)
                    sampleCount++;
            }

            // Header
            writer.BaseStream.Position = 0x80;
            // This is an unchecked cast, so a count of 0 is stored as 0xFF.
            writer.Write((byte)(bank.GetCount() - 1));
            writer.Write((byte)sampleCount);

            // One ushort per sample, index * 0x30. 0x30 is the 48 bytes each sample record below
            // takes: 8 name bytes, 4 flag bytes and 18 bytes for each of two layers.
            writer.BaseStream.Position = 0x90;
            for (int index = 0; index < sampleCount; index++)
            {
                writer.Write((ushort)((index * 0x30) & 0xFFFF));
            }

            // Fills 60 bytes with 0xFF from 0xC4 up to 0x100, where the sample table begins.
            writer.BaseStream.Position = 0x000000C4;
            SampleEncoder.Fill(writer, FillByte, 60);

            Dictionary<Layer, Layer.LoopPoints> loops;
            // Preview banks skip allocation. Both layers of every counted sample use their own
            // Loop points as stored addresses.
            if (bank.IsPreview())
            {
                // Preview, use the layers' own loop points
                loops = new Dictionary<Layer, Layer.LoopPoints>(sampleCount * 2);
                foreach (SampleDocument sample in bank.GetPatches())
                {
                    if (sample.TargetRate != 0)
                    {
                        loops.Add(sample.Primary, sample.Primary.Loop);
                        loops.Add(sample.Secondary, sample.Secondary.Loop);
                    }
                }
            }
            else
            {
                // Only layers with Slot -1 get memory of their own. Secondary layers are included
                // only when ShowWaveform is set.
                List<Layer> pending = new List<Layer>(sampleCount * 2);

                // Collect the layers that need memory of their own
                foreach (SampleDocument sample in bank.GetPatches())
                {
                    if (sample.TargetRate != 0)
                    {
                        if (sample.Primary.Slot == -1)
                            pending.Add(sample.Primary);
                        if (sample.ShowWaveform)
                        {
                            if (sample.Secondary.Slot == -1)
                                pending.Add(sample.Secondary);
                        }
                    }
                }

                // Fit layers into available space
                loops = new Dictionary<Layer, Layer.LoopPoints>(pending.Count);
                // On failure the header has already been written. Without scrambling, that partial
                // data stays in image.
                if (!AllocateSamples(pending, loops))
                {
                    return false;
                }

                // Layers linked to an allocated layer share its points. If a linked layer was
                // itself allocated, Add throws on the duplicate key.
                foreach (SampleDocument sample in bank.GetPatches())
                {
                    if (sample.TargetRate != 0)
                    {
                        Layer source = bank.GetLinkedLayer(sample.Primary);
                        Layer.LoopPoints points;
                        if ((source != null) && loops.TryGetValue(source, out points))
                        {
                            loops.Add(sample.Primary, points);
                        }

                        source = bank.GetLinkedLayer(sample.Secondary);
                        if ((source != null) && loops.TryGetValue(source, out points))
                        {
                            loops.Add(sample.Secondary, points);
                        }
                    }
                }
            }

            // The sample table starts here, 48 bytes per counted sample, in patch order.
            writer.BaseStream.Position = 0x00000100;

            // Sample table
            foreach (SampleDocument sample in bank.GetPatches())
            {
                if (sample.TargetRate != 0)
                {
                    writer.Write(SampleEncoder.ToBytes(sample.Name, 8));
                    // Precision goes in the high nibble and Headroom in the low nibble.
                    writer.Write((byte)((sample.Precision << 4) | sample.Headroom));
                    writer.Write((byte)(((int)sample.Mode << 4) | (int)sample.Anchor));
                    writer.Write((byte)sample.TargetRate);
                    // Bit 7 is ShowWaveform, bit 6 IsModified, bit 3 up Channels - 1, and bit 0
                    // Normalize. Convert.ToInt16 turns each bool into 1 or 0.
                    writer.Write((byte)(
                            (Convert.ToInt16(sample.ShowWaveform) << 7) |
                            (Convert.ToInt16(sample.IsModified) << 6) |
                            ((sample.Channels - 1) << 3) |
                            (Convert.ToInt16(sample.Normalize))));

                    Layer.LoopPoints first;
                    // A layer without an entry gets default points, so its record holds zero
                    // addresses.
                    loops.TryGetValue(sample.Primary, out first);
                    bool backward = sample.Layout == Direction.Backward;
                    ReverseLoop(ref first, backward);
                    writer.Write((byte)0);
                    // Bit 2 marks the second window. The addresses below keep only the offset
                    // within a 0x40000 window, in 4-byte words: Mode 0x41000 sets bit 2 and writes
                    // 0x400.
                    byte flags = (byte)(first.Mode >= 0x40000 ? 4 : 0);
                    flags |= (byte)(backward ? 192 : 0);
                    flags |= (byte)(sample.Offset << 4);
                    writer.Write(flags);
                    writer.Write((ushort)((first.Mode & 0x3FFFF) >> 2));
                    writer.Write((ushort)0x4000);
                    writer.Write((ushort)((first.Start & 0x3FFFF) >> 2));
                    writer.Write((ushort)((first.End & 0x3FFFF) >> 2));
                    // IsActive goes in bit 7, with Priority in the low bits.
                    writer.Write((byte)((Convert.ToInt16(sample.Primary.IsActive) << 7) | sample.Primary.Priority));
                    writer.Write((byte)sample.Primary.LowKey);
                    writer.Write((byte)sample.Primary.HighKey);
                    writer.Write((byte)sample.Primary.RootKey);
                    writer.Write((byte)sample.Primary.Tuning);
                    writer.Write((byte)sample.Primary.Start);
                    writer.Write((byte)sample.Primary.End);
                    writer.Write((byte)0);

                    // Reuse the first layer's loop unless the second is shown
                    Layer.LoopPoints second = first;
                    if (sample.ShowWaveform || bank.IsPreview())
                    {
                        loops.TryGetValue(sample.Secondary, out second);
                        ReverseLoop(ref second, backward);
                    }

                    writer.Write((byte)0);
                    flags = (byte)(second.Mode >= 0x40000 ? 4 : 0);
                    flags |= (byte)(backward ? 192 : 0);
                    // Same layout as the first layer's record, except FrameCount fills the high
                    // nibble instead of Offset.
                    flags |= (byte)(sample.FrameCount << 4);
                    writer.Write(flags);
                    writer.Write((ushort)((second.Mode & 0x3FFFF) >> 2));
                    writer.Write((ushort)0x4000);
                    writer.Write((ushort)((second.Start & 0x3FFFF) >> 2));
                    writer.Write((ushort)((second.End & 0x3FFFF) >> 2));
                    writer.Write((byte)((Convert.ToInt16(sample.Secondary.IsActive) << 7) | sample.Secondary.Priority));
                    writer.Write((byte)sample.Secondary.LowKey);
                    writer.Write((byte)sample.Secondary.HighKey);
                    writer.Write((byte)sample.Secondary.RootKey);
                    writer.Write((byte)sample.Secondary.Tuning);
                    writer.Write((byte)sample.Secondary.Start);
                    writer.Write((byte)sample.Secondary.End);
                    writer.Write((byte)0);

                }
            }

            // Pads the sample table with 0xFF to 0x600. Each config record is 17 bytes: 9
            // single-byte fields and an 8-byte title.
            SampleEncoder.FillTo(writer, FillByte, 1536);
            writer.BaseStream.Position = 0x00000600;
            foreach (DeviceConfig config in bank.GetConfigs())
            {
                writer.Write((byte)config.GetWidth());
                writer.Write((byte)config.GetHeight());
                writer.Write((byte)config.GetDepth());
                writer.Write((byte)config.GetChannels());
                // A disabled config writes 0 in place of its mode.
                writer.Write(config.GetEnabled() ? (byte)config.GetMode() : (byte)0);
                writer.Write((byte)config.GetOffset());
                // Visibility is packed into bit 7 of the limit byte.
                if (config.GetVisible())
                    writer.Write((byte)(0x80 | config.GetLimit()));
                else
                    writer.Write((byte)config.GetLimit());

                writer.Write((byte)config.GetTimeout());
                writer.Write((byte)config.GetPriority());
                writer.Write(SampleEncoder.ToBytes(config.GetTitle(), 8));
            }

            // Index table
            writer.BaseStream.Position = 1706;
            foreach (Bounds bounds in bank.GetBounds())
            {
                writer.Write((byte)((bounds.GetMinimum() << 4) + bounds.GetMaximum()));
            }

            // Zero-pads to the entry records at 2048, clears 3848-3866, then pre-fills the
            // 164-byte repeat table with 0xF5.
            SampleEncoder.FillTo(writer, 0, 2048);
            writer.BaseStream.Position = 3848;
            SampleEncoder.FillTo(writer, 0, 3866);
            writer.BaseStream.Position = 3866;
            SampleEncoder.Fill(writer, 0xF5, 164);

            // Repeat bytes for entries that have parts. Each entry gets GetSteps bytes from a
            // running counter. When more than one entry is in use, its last byte is 0xFF but the
            // counter still advances. With 2 and 3 steps this gives 1, FF, 3, 4, FF.
            int startIndex = 0;
            int counter = 0;
            writer.BaseStream.Position = 3866;
            // Counted with the same filter as the loop, so a single used entry keeps a plain
            // counter in its last byte.
            int usedCount = bank.GetEntries().Where(item => item.GetPartCount() > 0).Count();
            foreach (Entry item in bank.GetEntries().Where(entry => entry.GetPartCount() > 0))
            {
                // Assign a start index
                item.SetStart(startIndex);

                // Write repeat bytes
                for (int index = startIndex; index < startIndex + item.GetSteps(); index++)
                {
                    if ((index == (startIndex + item.GetSteps() - 1)) &&    // Last time round
                        (usedCount > 1))                        // More than one in use
                    {
                        counter++;
                        writer.Write(FillByte);
                    }
                    else
                        writer.Write((byte)(++counter));
                }

                startIndex += item.GetSteps();
            }

            // One 18-byte record per entry, including entries with no parts: an 8-byte name and 10
            // single-byte fields.
            writer.BaseStream.Position = 2048;
            foreach (Entry item in bank.GetEntries())
            {
                writer.Write(SampleEncoder.ToBytes(item.GetName(), 8));
                writer.Write((byte)item.GetFirst());
                writer.Write((byte)item.pair.GetFirst());
                writer.Write((byte)(item.pair.GetSecond() >> 2));
                writer.Write((byte)item.GetSecond());
                writer.Write((byte)item.GetPartCount());
                writer.Write((byte)0);
                // The reciprocal of the rate is truncated into the high nibble and the value ORed
                // into the low nibble. A rate of 0.25 gives 4, so 0x40.
                writer.Write((byte)((int)(1.0f / item.firstRate.GetRate()) << 4 | item.firstRate.GetValue()));
                writer.Write((byte)((int)(1.0f / item.secondRate.GetRate()) << 4 | item.secondRate.GetValue()));
                writer.Write((byte)item.GetThird());
                writer.Write((byte)item.GetFourth());
            }

            // The 164-byte level table is zeroed, then rewritten from the same position.
            writer.BaseStream.Position = 4030;
            SampleEncoder.Fill(writer, 0, 164);
            writer.BaseStream.Position = 4030;

            byte[] levels = new byte[164];
            int levelIndex = 0;
            foreach (Entry item in bank.GetEntries())
            {
                // While more than 16 parts remain, each step writes 0x80 and uses up 16. After
                // that every step writes remaining * 8. With 20 parts over 3 steps the bytes are
                // 0x80, 32, 32.
                byte remaining = (byte)item.GetPartCount();
                for (int step = 0; step < item.GetSteps(); step++)
                {
                    if (remaining > 16)
                    {
                        levels[levelIndex++] = 0x80;
                        writer.Write((byte)0x80);
                        remaining -= 16;
                    }
                    else
                    {
                        levels[levelIndex++] = (byte)(remaining * 8);
                        writer.Write((byte)(remaining * 8));
                    }
                }
            }

            // Convert.ToByte throws OverflowException if an entry has more than 255 steps or a
            // negative count.
            writer.BaseStream.Position = 4194;
            foreach (Entry item in bank.GetEntries())
            {
                writer.Write(Convert.ToByte(item.GetSteps()));
            }

            // Part records start here, 8 bytes each. Every entry is padded out to its parts
            // collection's Capacity, so it takes Capacity * 8 bytes whatever its part count.
            SampleEncoder.FillTo(writer, 0, 4295);
            writer.BaseStream.Position = 4295;
            foreach (Entry item in bank.GetEntries())
            {
                foreach (Entry.Part entry in item.GetParts())
                {
                    writer.Write((byte)entry.GetFirst());
                    writer.Write((byte)entry.GetSecond());
                    writer.Write(entry.GetLevel());
                    writer.Write((byte)0);

                    // Split the pitch into octaves (at most 3) and cents
                    Entry.Pitch pitch = entry.pitch;
                    int octaves, cents;
                    // Integer division means at least 4800 cents are needed to hit the cap. For
                    // 5000 cents, octaves is 3 and cents is 1400. For 4799 cents, octaves is 3 and
                    // cents is 1199.
                    if (Math.Abs(pitch.GetCents()) / 1200 > 3)
                    {
                        octaves = 3;
                        if (pitch.GetCents() >= 0)
                            cents = pitch.GetCents() - octaves * 1200;
                        else
                            cents = pitch.GetCents() + octaves * 1200;
                    }
                    else
                    {
                        // Below the cap the remainder is unsigned, and the sign is carried in bit
                        // 5 instead.
                        octaves = Math.Abs(pitch.GetCents()) / 1200;
                        cents = Math.Abs(pitch.GetCents()) % 1200;
                    }
                    int negative = pitch.GetCents() < 0 ? 32 : 0;
                    // Range + 2 goes in bits 6-7, the sign flag in bit 5, octaves in bits 3-4 and
                    // the shape in the low bits.
                    writer.Write((byte)(((entry.GetRange() + 2) << 6) | negative | (octaves << 3) | pitch.GetShape()));
                    // Cents are stored in tens and truncated, so 1199 becomes 119 and -1500
                    // becomes 30.
                    writer.Write((byte)(Math.Abs(cents) / 10));
                    // The flag sets bit 7 above a 7-bit amount.
                    if (!pitch.GetFlag())
                        writer.Write((byte)SampleEncoder.LimitToBits(pitch.GetAmount(), 7));
                    else
                        writer.Write((byte)(128 | SampleEncoder.LimitToBits(pitch.GetAmount(), 7)));
                    writer.Write((byte)SampleEncoder.LimitToBits(pitch.GetDetail(), 4));
                }
                // Zero-fills the unused part slots so the next entry starts at a fixed stride.
                SampleEncoder.Fill(writer, 0, (item.GetParts().Capacity - item.GetPartCount()) * 8);
            }

            // Sample data
            SampleEncoder.FillTo(writer, 0, 12288);
            writer.BaseStream.Position = 12288;
            int highest = 0;
            foreach (SampleDocument sample in bank.GetPatches())
            {
                if (sample.TargetRate != 0)
                {
                    int rate = SampleEncoder.IndexToRate(sample.TargetRate);

                    float peak = 0;
                    float[] primaryData = null;
                    float[] secondaryData = null;
                    Layer.LoopPoints points;

                    // Only layers with memory of their own are rendered. Linked layers reuse the
                    // data another layer writes.
                    if (sample.Primary.Slot == -1)
                    {
                        float primaryPeak;
                        primaryData = sample.Primary.ApplyAntiAliasing(rate, true, out primaryPeak);
                        // Both layers share one peak, so each is scaled by the louder of the two
                        // and their relative level is kept.
                        peak = Math.Max(peak, primaryPeak);
                    }

                    if (sample.ShowWaveform && (sample.Secondary.Slot == -1))
                    {
                        float secondaryPeak;
                        secondaryData = sample.Secondary.ApplyAntiAliasing(rate, false, out secondaryPeak);
                        peak = Math.Max(peak, secondaryPeak);
                    }

                    if (primaryData != null)
                    {
                        // Layers with no points are rendered but never written.
                        if (loops.TryGetValue(sample.Primary, out points))
                        {
                            for (int i = 0; i < primaryData.Length; i++)
                            {
                                // If peak stayed 0, float division yields NaN or infinity rather
                                // than throwing.
                                primaryData[i] /= peak;
                            }

                            WriteSamples(writer, sample.Primary, points, primaryData);
                            // Tracks the furthest byte written, which is the loop end reached by
                            // FillTo.
                            highest = Math.Max(((int)writer.BaseStream.Position), highest);
                        }
                    }

                    if (secondaryData != null)
                    {
                        if (loops.TryGetValue(sample.Secondary, out points))
                        {
                            for (int i = 0; i < secondaryData.Length; i++)
                            {
                                secondaryData[i] /= peak;
                            }

                            WriteSamples(writer, sample.Secondary, points, secondaryData);
                            highest = Math.Max(((int)writer.BaseStream.Position), highest);

                        }
                    }
                }
            }

            // The tail starts one byte past the furthest audio write and is filled with 0xFF up to
            // the end of the second window.
            writer.BaseStream.Position = highest + 1;
            SampleEncoder.FillTo(writer, FillByte, 0x80000);


            // Scrambling moves the whole 524288-byte buffer into image.
            if (scramble)
                ScrambleInto(buffer, image);

            // Reached only after allocation succeeded and every section has been written.
            return true;
        }
    }
}
