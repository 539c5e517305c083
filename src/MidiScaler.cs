using System;

namespace Audio
{
	/// <summary>
	/// Gain helpers for float samples; every method changes samples in place or reads them, and
	/// none checks for null.
	/// </summary>
	internal static class MidiScaler
	{
		// Peak of |x|.
		public static float GetPeak(float[] samples)
		{
			float peak = 0f;
			for (int i = 0; i < samples.Length; i++)
			{
				// An empty array returns 0.
				peak = Math.Max(Math.Abs(samples[i]), peak);
			}
			return peak;
		}

		// Scales the samples in place by a gain given in dB.
		public static void ApplyGain(float[] samples, float gainDb)
		{
			// Example: -6 dB gives a factor of about 0.501, and 0 dB leaves the samples unchanged.
			float factor = (float)Math.Pow(10.0, gainDb / 20.0);
			for (int i = 0; i < samples.Length; i++)
			{
				samples[i] *= factor;
			}
		}

		// Scales the samples in place so that a peak of `peak` lands at `levelDb`.
		public static void Normalize(float[] samples, float peak, float levelDb)
		{
			// Example: a peak of 0.5 is about -6 dB, so levelDb 0 applies about +6 dB and doubles
			// every sample.
			MidiScaler.ApplyGain(samples, levelDb - MidiScaler.ToDecibels(peak));
		}

		// Linear level to dB.
		public static float ToDecibels(float level)
		{
			return (float)(20.0 * Math.Log10(level));
		}
	}
}
