using System;

namespace Audio
{
    public static class Resampler
    {
        // samples - The input samples
        // sampleRate - Rate of the input samples
        // targetRate - Rate of the output samples
        public static float[] Resample(float[] samples, int sampleRate, int targetRate)
        {
            // Reduce the pair by GCD
            int up = targetRate, down = sampleRate;
            bool reduced;
            // Divides out common primes up to 37 until none is left; shared factors above 37 stay.
            // Example: 44100 to 48000 reduces to up 160, down 147.
            do
            {
                reduced = false;
                for (int i = 0; i < Primes.Length; i++)
                {
                    int prime = Primes[i];
                    if (down % prime == 0 && up % prime == 0)
                    {
                        down /= prime;
                        up /= prime;

                        reduced = true;
                        break;
                    }
                }
            } while (reduced);

            return Filter(samples, sampleRate, up, down);
        }

        // samples - The input samples
        // sampleRate - Rate of the input samples
        // factor - Decimation factor
        public static float[] Downsample(float[] samples, int sampleRate, int factor)
        {
            return Filter(samples, sampleRate, 1, factor);
        }

        // samples - The input samples
        // sampleRate - Rate of the input samples
        // factor - Interpolation factor
        public static float[] Upsample(float[] samples, int sampleRate, int factor)
        {
            return Filter(samples, sampleRate, factor, 1);
        }

        // samples - The input samples
        // sampleRate - Rate of the input samples
        // up - Interpolation factor
        // down - Decimation factor
        private static float[] Filter(float[] samples, int sampleRate, int up, int down)
        {
            int factor = (up > down) ? up : down;

            // Blackman window for the filter kernel
            int halfLength = (int)(sampleRate * factor * 0.0005f);
            int length = halfLength * 2 + 1;
            // The window covers one side only; the taps mirror it around the centre.
            float[] window = new float[halfLength];
            double w1 = 2 * Math.PI / (length - 1);
            double w2 = 2 * w1;

            for (int i = 0; i < window.Length; i++)
            {
                window[i] = (float)(0.42 - 0.5 * Math.Cos(w1 * i) + 0.08 * Math.Cos(w2 * i));
            }

            float[] taps = new float[length];

            // Windowed sinc centered at taps[halfLength]
            const double cutoff = 0.5;
            // The cutoff is 0.5 / factor of the intermediate rate, which is the lower of the input
            // and output Nyquist limits.
            double omega = 2 * Math.PI * cutoff / factor;
            // The gain of up makes up for the level lost when up - 1 zeros are placed between
            // input samples.
            taps[halfLength] = (float)(up * 2 * cutoff / factor);
            for (int k = 1; k <= halfLength; k++)
            {
                double tap = up * Math.Sin(omega * k) / (Math.PI * k) * window[halfLength - k];
                taps[halfLength + k] = (float)tap;
                taps[halfLength - k] = (float)tap;
            }

            // Number of destination samples
            int count = (int)((long)samples.Length * up / down);
            if (count < 0)
                count = 0;

            float[] output = new float[count];
            for (int n = 0; n < count; n++)
            {
                // first is the earliest input index whose tap reaches output n, and phase picks
                // the tap offset within the up-spaced kernel.
                long first = ((long)n * down - halfLength) / up;
                int phase = (int)((long)n * down - (first * up + halfLength));
                float sum = 0;
                for (int j = 0; j < length / up; j++)
                {
                    // Input indices before the start or past the end of samples are skipped, which
                    // treats them as zero.
                    if ((up * j > phase) && (first + j >= 0) && (first + j < samples.Length))
                    {
                        sum += (samples[first + j] * taps[up * j - phase]);
                    }
                }
                output[n] = sum;
            }
            return output;
        }

        private static readonly int[] Primes = new int[] { 2, 3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37 };    // Prime numbers - GCD values.
    }
}
