/*
 * Tests for loading WAV files into SampleDocument (stereo, loops, LIST chunks, float and refused
 * formats), for resampling, for Layer rendering and playback length, and for the WAV bytes that
 * WaveStream produces. Further tests cover the Biquad filters and the amplitude envelope. Input
 * files come from TestWaves. Read-back values are compared after multiplying by LoadGain, because
 * of the fixed level drop on load.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Audio.Tests
{
    public class SoundTests
    {
        // WaveFile lowers every loaded file by 0.1 dB.
        private static readonly float LoadGain = (float)Math.Pow(10, -0.1 / 20);

        /// <summary>
        /// Root mean square of x over [from, to). Rms(x, 2000, 6000) averages 4000 squares. Tests
        /// pick windows that skip start-up and end effects.
        /// </summary>
        private static float Rms(float[] x, int from, int to)
        {
            return (float)Math.Sqrt(x.Skip(from).Take(to - from).Average(v => v * v));
        }

        [Fact]
        public void LoadReadsStereoPcmWithBackwardLoop()
        {
            float[] tone = TestWaves.Sine(2000, 300, 22050, 0.4f);
            var frames = new float[4000];
            // Interleaves the left channel as the tone and the right as -0.5 times the tone.
            for (int i = 0; i < 2000; i++) { frames[2 * i] = tone[i]; frames[2 * i + 1] = -0.5f * tone[i]; }
            // Written as stereo 16-bit with an smpl loop of type 2 over 100..1500, which the next
            // lines expect as a backward loop.
            string path = TestWaves.Write(frames, 22050, 2, 16, 1, 2, 100, 1500);
            var doc = new SampleDocument();
            Assert.True(doc.Load(path, SampleDocument.WriteTarget.Both));
            Assert.Equal(22050, SampleEncoder.IndexToRate(doc.TargetRate));
            Assert.Equal(Direction.Backward, doc.Layout);
            // The GUID file name has 32 characters, and the patch name keeps the first 8.
            Assert.Equal(Path.GetFileNameWithoutExtension(path).Substring(0, 8), doc.Name);
            foreach (Layer layer in new[] { doc.Primary, doc.Secondary })
            {
                Assert.Equal(2000, layer.Samples.Length);
                Assert.Equal((100, 1500), (layer.Loop.Start, layer.Loop.End));
                // 0.5 times the tone matches the sum of the channels, tone - 0.5·tone, so each
                // layer holds the mixed-down mono signal.
                Assert.Equal(0.5 * tone[517] * LoadGain, layer.Samples[517], 1e-3);
                // Gain equals the peak absolute sample of the layer.
                Assert.Equal(layer.Samples.Max(v => Math.Abs(v)), layer.Gain);
            }

            // a LIST chunk whose first text entry has an odd length, so a pad byte follows it
            var list = new BinaryWriter(new MemoryStream());
            // The LIST size is 1034: "INFO" 4, INAM 8+3+1 pad = 12, ISFT 8+1+1 pad = 10, and ICMT
            // 8+1000 = 1008.
            list.Write(Encoding.ASCII.GetBytes("LIST")); list.Write(1034);
            list.Write(Encoding.ASCII.GetBytes("INFOINAM")); list.Write(3); list.Write(Encoding.ASCII.GetBytes("ab\0\0ISFT")); list.Write(1); list.Write((short)'x');
            list.Write(Encoding.ASCII.GetBytes("ICMT")); list.Write(1000); list.Write(Enumerable.Repeat((byte)0xE9, 1000).ToArray());
            byte[] wav = File.ReadAllBytes(path).Concat(((MemoryStream)list.BaseStream).ToArray()).ToArray();
            // Rewrites the RIFF size at offset 4 as the new total length minus the 8-byte RIFF
            // header.
            BitConverter.GetBytes(wav.Length - 8).CopyTo(wav, 4);
            File.WriteAllBytes(path, wav);
            Assert.True(new SampleDocument().Load(path, SampleDocument.WriteTarget.Both));

            // the format chunk it writes is that of the mono 16-bit samples it holds
            using (var wave = new WaveFile(path))
            {
                byte[] fmt = wave.SerializeChunk(new Chunk { ChunkId = "fmt " });
                // Offsets count the 8-byte chunk header. Tag at 8, channels at 10, byte rate at
                // 16, block align at 20, bits at 22. The expected values are PCM, mono, 44100
                // bytes per second, 2 and 16.
                Assert.Equal(new[] { 1, 1, 22050 * 2, 2, 16 }, new[] { BitConverter.ToInt16(fmt, 8), BitConverter.ToInt16(fmt, 10), BitConverter.ToInt32(fmt, 16), BitConverter.ToInt16(fmt, 20), BitConverter.ToInt16(fmt, 22) });
            }
        }

        [Fact]
        public void LoadResamplesToASupportedRateWithItsLoop()
        {
            foreach (int rate in new[] { 24000, 48000 })    // to 22050 by SampleDocument, to 44100 by WaveFile
            {
                var doc = new SampleDocument();
                // Each file is 0.1 s long with a loop from rate/100 to rate/12.
                Assert.True(doc.Load(TestWaves.Write(TestWaves.Sine(rate / 10, 300, rate), rate, 1, 16, 1, 0, rate / 100, rate / 12), SampleDocument.WriteTarget.Both));
                int target = SampleEncoder.IndexToRate(doc.TargetRate);
                // The loop scales with the rate. For 48000 → 44100 it becomes 441..3675.
                Assert.Equal((target / 100, target / 12), (doc.Primary.Loop.Start, doc.Primary.Loop.End));
            }

            // eleven minutes at 24 kHz: the sample count times the up factor 147 is past int's range
            var minutes = Enumerable.Repeat(0.5f, 24000 * 660).ToArray();
            float[] resampled = Resampler.Resample(minutes, 24000, 22050);
            Assert.Equal(22050 * 660, resampled.Length);
            // A constant input must stay 0.5, to 2 decimal places, near the end of the output.
            Assert.Equal(0.5f, resampled[resampled.Length - 10000], 2);
        }

        [Fact]
        public void LoadTakesFloatAndRefusesOtherFiles()
        {
            float[] tone = TestWaves.Sine(1000, 440, 44100);
            var doc = new SampleDocument();
            // formatTag 3 with 32 bits writes raw floats, loaded into the primary layer only.
            Assert.True(doc.Load(TestWaves.Write(tone, 44100, 1, 32, 3), SampleDocument.WriteTarget.Primary));
            Assert.Equal(tone[123] * LoadGain, doc.Primary.Samples[123], 1e-5);

            string text = Path.GetTempFileName();
            File.WriteAllText(text, "hello"); // not a WAV
            var other = new SampleDocument();
            foreach (string path in new[] { text, TestWaves.Write(new float[100], 8000, 1, 8, 6) /* A-law */ })
                Assert.False(other.Load(path, SampleDocument.WriteTarget.Both));
            // Failed loads leave TargetRate at 0.
            Assert.Equal(0, other.TargetRate);
        }

        [Fact]
        public void RenderShowsCrossoverAndWordLength()
        {
            var layer = new Layer(CaseMode.LowerCase) { Samples = TestWaves.Sine(8000, 50, 8000), FilterFrequency = 1000 };
            // With FilterFrequency 1000, the 50 Hz tone ends up below 1% of its unfiltered RMS,
            // while 3 kHz keeps about the 0.354 RMS of a 0.5 sine.
            layer.Render(8000, null);
            float filtered = Rms(layer.Output, 2000, 6000);
            layer.Samples = TestWaves.Sine(8000, 3000, 8000);
            layer.Render(8000, null);
            Assert.InRange(Rms(layer.Output, 2000, 6000), 0.32f, 0.36f);
            // Quality -1 gives the plain range checked below, and the filtered result must fall
            // under 1% of it.
            layer.Quality = -1;
            layer.Samples = TestWaves.Sine(8000, 50, 8000);
            layer.Render(8000, null);
            float plain = Rms(layer.Output, 2000, 6000);
            Assert.InRange(plain, 0.33f, 0.36f);
            Assert.True(filtered < plain * 0.01f);

            layer.WordLength = 3;
            layer.Render(8000, null);
            // With WordLength 3, the output divided by Gain and multiplied by 4 lands on whole
            // numbers, with 4 or 5 distinct levels.
            var levels = layer.Output.Take(8000).Select(v => v / layer.Gain * 4).ToArray();
            Assert.All(levels, v => Assert.Equal(Math.Round(v), v, 1e-4));
            Assert.InRange(levels.Distinct().Count(), 4, 5);

            float[] played = null; // plays End's release time, 0.05 s at 0
            layer.End = 0;
            // FillOutput sets played. With End at 0 it holds 819 samples.
            layer.FillOutput(8000, ref played);
            Assert.Equal(819, played.Length);
            layer.End = 60;
            layer.FillOutput(8000, ref played);
            Assert.InRange(played.Length, 6000, 8004);

            var upper = new Layer(CaseMode.UpperCase) { Samples = TestWaves.Sine(8000, 50, 8000), Quality = -1, IsSolo = true };
            upper.Render(8000, null);
            upper.IsSolo = false;   // rendered again into the same buffer, 47 samples later
            upper.Render(8000, null);
            // The solo render followed by the non-solo render leaves the first 47 output samples
            // at zero.
            Assert.All(upper.Output.Take(47), v => Assert.Equal(0f, v));
        }

        [Fact]
        public void PlayerStreamIsAWaveFile()
        {
            float[] tone = TestWaves.Sine(1000, 440, 22050);
            string path = Path.GetTempFileName();
            // WaveStream's bytes are saved and read back with WaveFile, so they must form a valid
            // PCM WAV file.
            using (var stream = new WaveStream(tone, 22050, 16, 1))
            using (var file = File.Create(path))
                stream.CopyTo(file);
            using (var wave = new WaveFile(path))
            {
                Assert.Equal(22050, wave.Format.SampleRate);
                Assert.Equal(WaveFormatTag.Pcm, wave.Format.FormatTag);
                float[] read;
                wave.TryCopySamples(out read, 0, wave.SampleCount);
                Assert.Equal(1000, read.Length);
                for (int i = 0; i < 1000; i += 37) Assert.Equal(tone[i] * LoadGain, read[i], 1e-3);
            }
        }

        [Fact]
        public void LowPassPassesDcStopsNyquistAndReportsItsDelay()
        {
            var filter = new Biquad(Biquad.FilterType.LowPass, 0.05, 0.707, 0);
            float last = 0;
            // The step response settles at 1 after 500 samples. Reset clears the state before the
            // alternating ±1 input, which must fade below 0.01.
            for (int i = 0; i < 500; i++) last = filter.Process(1f);
            Assert.Equal(1, last, 1e-3);
            filter.Reset();
            for (int i = 0; i < 500; i++) last = filter.Process(i % 2 == 0 ? 1f : -1f);
            Assert.True(Math.Abs(last) < 0.01f);

            filter = new Biquad(Biquad.FilterType.AntiAlias, 0.05, 0.707, 0);
            // The anti-alias filter reports its delay in samples, expected between 3 and 6.
            int delay = filter.GetDelay();
            Assert.InRange(delay, 3, 6);
            float[] slow = TestWaves.Sine(2000, 2, 1000);
            for (int i = 0; i < 2000; i++)
            {
                float y = filter.Process(slow[i]);
                // After 500 samples of warm-up, the output of the slow 2 Hz sine matches the input
                // shifted by that delay, within 0.01.
                if (i > 500) Assert.Equal(slow[i - delay], y, 0.01);
            }
        }

        [Fact]
        public void EnvelopeRisesHoldsSustainAndFallsAfterGateOff()
        {
            var layer = new Layer(CaseMode.UpperCase);
            layer.Envelope.Attack = 1; layer.Envelope.Decay = 2; layer.Envelope.Sustain = 64; layer.Envelope.Release = 5;
            int release;
            // Builds a 2000-sample curve at 8000 Hz, with the gate released at sample index
            // release.
            float[] curve = layer.CreateAmpEnvelope(8000, 2000, out release).GetCurve(2000, release);
            Assert.InRange(curve[40], 0.4f, 0.6f);
            Assert.Equal(1, curve.Max(), 1e-3);
            // Sustain 64 of 127 gives about 0.504 at sample 1000.
            Assert.Equal(64 / 127.0, curve[1000], 1e-5);
            Assert.InRange(curve[release + 200], 0.2f, 0.3f);
            Assert.True(curve[1999] < 0.01f);

            layer.Envelope.Attack = 0;
            // With no attack, the first envelope value is already 1.
            Assert.Equal(1.0, layer.CreateAmpEnvelope(8000, 2000, out release).Next());
        }
    }
}
