/*
 * Builds a PCM WAV file in memory from float samples. It fills a WaveFormat, lets a WaveWriter
 * write into this stream, then rewinds the stream for reading.
 */
using System.IO;

namespace Audio
{
	internal class WaveStream : MemoryStream
	{
		// The samples as a PCM WAV file, positioned at its start.
		public WaveStream(float[] samples, int rate, int bits, int channels)
		{
			WaveFormat format = new WaveFormat();
			format.FormatTag = WaveFormatTag.Pcm;
			format.SampleRate = rate;
			format.BitsPerSample = bits;
			format.Channels = channels;
			// Bytes per frame, e.g. 2 channels of 16 bits give 4, so 8000 Hz gives a ByteRate of
			// 32000.
			format.BlockAlign = channels * bits / 8;
			format.ByteRate = rate * format.BlockAlign;
			using (WaveWriter writer = new WaveWriter(this, format))
			{
				writer.LoadSamples(samples, 0, samples.Length);
				writer.WriteWave();
			}
			this.Position = 0;
		}
	}
}
