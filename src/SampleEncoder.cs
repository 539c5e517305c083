using System;
using System.IO;
using System.Text;

namespace Audio
{
    /// <summary>
    /// Helpers to clamp, round and encode values for the card image.
    /// </summary>
    public static class SampleEncoder
    {
        // Supported sample rates by index; index 0 means "no sample"
        private static readonly int[] Rates = new int[] { 0, 8000, 11025, 16000, 22050, 32000, 44100 };

        // Clamp a value to the range min..max
        public static float Clamp(float value, float min, float max)
        {
            return Math.Max(min, Math.Min(value, max));
        }

        // Index of the supported rate nearest to hz
        public static int RateToIndex(double hz)
        {
            // Starts at index 1, so index 0 is never returned. The strict comparison keeps the
            // lower rate on a tie. For example, 9000 Hz gives index 1 (8000), since it is 1000 Hz
            // away versus 2025 Hz.
            int index = 1;
            for (int i = 2; i < Rates.Length; i++)
            {
                if (Math.Abs(Rates[i] - hz) < Math.Abs(Rates[index] - hz))
                    index = i;
            }
            return index;
        }

        // Rate in Hz of a rate index
        public static int IndexToRate(int index)
        {
            // There is no range check, and an index outside 0..6 throws IndexOutOfRangeException.
            return Rates[index];
        }

        // The text cut to at most length characters
        public static string Truncate(string text, int length)
        {
            // A null text throws here. ToBytes maps null to an empty string first.
            return (text.Length > length) ? text.Substring(0, length) : text;
        }

        // The text as exactly length ASCII bytes, padded with spaces
        public static byte[] ToBytes(string text, int length)
        {
            // Characters outside ASCII are encoded as '?', so the result is always exactly length
            // bytes.
            return Encoding.ASCII.GetBytes(Truncate(text ?? string.Empty, length).PadRight(length));
        }

        // Value rounded up to a multiple of step
        public static int RoundUp(int value, int step)
        {
            // For example, RoundUp(10, 4) gives 12 and RoundDown(10, 4) gives 8. A step of 0
            // throws DivideByZeroException.
            return (value + step - 1) / step * step;
        }

        // Value rounded down to a multiple of step
        public static int RoundDown(int value, int step)
        {
            return value / step * step;
        }

        // Value kept within what a field of that many bits holds
        public static int LimitToBits(int value, int bits)
        {
            // For example, LimitToBits(300, 8) gives 255, and any negative value gives 0.
            return Math.Max(0, Math.Min(value, (1 << bits) - 1));
        }

        // Write the value count times
        public static void Fill(BinaryWriter writer, byte value, int count)
        {
            for (int i = 0; i < count; i++)
                writer.Write(value);
        }

        // Write the value until the stream reaches position
        public static void FillTo(BinaryWriter writer, byte value, int position)
        {
            // Writes nothing when the stream is already at or past position.
            while (writer.BaseStream.Position < position)
                writer.Write(value);
        }

        // Samples as 16-bit little-endian PCM, clamped to -1..1
        public static byte[] Encode(float[] samples, int count)
        {
            // count must not exceed samples.Length. Each sample takes two bytes, low byte first.
            byte[] result = new byte[count * 2];
            for (int i = 0; i < count; i++)
            {
                // Scaling uses 32767, so -1 encodes as -32767 and 1 encodes as 32767.
                short value = (short)Math.Round(Clamp(samples[i], -1f, 1f) * short.MaxValue);
                result[i * 2] = (byte)value;
                result[i * 2 + 1] = (byte)(value >> 8);
            }
            return result;
        }
    }
}
