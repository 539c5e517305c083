namespace Audio
{
    // A pair of 4-bit bounds, written as one byte from 1706; the program keeps the full range
    public class Bounds
    {
        /// <summary>
        /// Both fields are fixed, so every bounds byte is (0 &lt;&lt; 4) + 15 = 0x0F.
        /// </summary>
        private readonly int minimum = 0;
        private readonly int maximum = 15;

        public int GetMinimum() { return minimum; }
        public int GetMaximum() { return maximum; }
    }
}
