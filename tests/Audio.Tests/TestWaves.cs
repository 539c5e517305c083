/*
 * Writes WAV files for the tests into the temp directory and returns their paths. Each file has a
 * RIFF header, a 16-byte fmt chunk, a data chunk and, when asked, an smpl chunk with one loop.
 * Sine builds the mono sample arrays that are passed to Write.
 */
using System;
using System.IO;
using System.Text;

namespace Audio.Tests
{
    // Writes small WAV files for the tests.
    internal static class TestWaves
    {
        // frames: interleaved values in -1..1; formatTag 1 = PCM, 3 = float;
        // loopType < 0 writes no smpl chunk.
        public static string Write(float[] frames, int rate, int channels, int bits, int formatTag = 1,
                                   int loopType = -1, int loopStart = 0, int loopEnd = 0)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wav");
            var data = new MemoryStream();
            var d = new BinaryWriter(data);
            // Floats are written raw. 8-bit is unsigned around 128, and 16-, 24- and 32-bit are
            // signed and scaled to full range. 24-bit writes three little-endian bytes, and any
            // other bit depth writes a 32-bit int.
            foreach (float v in frames)
            {
                if (formatTag == 3) d.Write(v);
                else if (bits == 8) d.Write((byte)(128 + (int)Math.Round(v * 127)));
                else if (bits == 16) d.Write((short)Math.Round(v * 32767));
                else if (bits == 24) { int s = (int)Math.Round(v * 8388607); d.Write((byte)s); d.Write((byte)(s >> 8)); d.Write((byte)(s >> 16)); }
                else d.Write((int)Math.Round(v * 2147483647.0));
            }
            // For stereo 16-bit this gives 4 bytes per frame.
            int blockAlign = channels * bits / 8;
            using (var w = new BinaryWriter(File.Create(path)))
            {
                // The smpl chunk is an 8-byte header plus 60 bytes of body.
                int smplSize = loopType < 0 ? 0 : 8 + 60;
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                // "WAVE" 4 + fmt chunk 24 + data header 8 + data + smpl.
                w.Write((int)(4 + 24 + 8 + data.Length + smplSize));
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16); w.Write((short)formatTag); w.Write((short)channels);
                w.Write(rate); w.Write(rate * blockAlign); w.Write((short)blockAlign); w.Write((short)bits);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write((int)data.Length);
                w.Write(data.ToArray());
                if (loopType >= 0)
                {
                    w.Write(Encoding.ASCII.GetBytes("smpl"));
                    w.Write(60);
                    // The standard smpl header fields before the loop count, all written as zero.
                    for (int i = 0; i < 7; i++) w.Write(0);
                    w.Write(1); w.Write(0);                     // one loop, no sampler data
                    // One loop record: cue id, type, start, end, fraction and play count.
                    w.Write(0); w.Write(loopType); w.Write(loopStart); w.Write(loopEnd); w.Write(0); w.Write(0);
                }
            }
            return path;
        }

        // A sine of the given frequency, one channel.
        public static float[] Sine(int count, double hz, int rate, float level = 0.5f)
        {
            var result = new float[count];
            // level·sin(2π·hz·i/rate). Sine(4, 2000, 8000) gives about 0, 0.5, 0 and -0.5.
            for (int i = 0; i < count; i++) result[i] = (float)(level * Math.Sin(2 * Math.PI * hz * i / rate));
            return result;
        }
    }
}
