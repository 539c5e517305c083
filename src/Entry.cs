using System.Collections.Generic;

namespace Audio
{
    // One of the card's 100 entries (18 bytes each from 2048, its steps and up to 8 parts after them);
    // the program keeps the defaults: no parts, one step
    public class Entry
    {
        // A pair of values written as two bytes
        public class Pair
        {
            /// <summary>
            /// Both values are always 0; there is no setter.
            /// </summary>
            private readonly int first = 0;
            private readonly int second = 0;

            public int GetFirst() { return first; }
            public int GetSecond() { return second; }
        }

        // A rate (written as its reciprocal, never 0) and a 4-bit value
        public class Rate
        {
            /// <summary>
            /// Defaults to 1 so that its reciprocal exists when written.
            /// </summary>
            private readonly float rate = 1f;
            private readonly int value = 0;

            public float GetRate() { return rate; }
            public int GetValue() { return value; }
        }

        // One part of an entry
        public class Part
        {
            private readonly int first = 0;
            private readonly int second = 0;
            private readonly byte level = 0;
            private readonly int range = 0;

            /// <summary>
            /// The reference is readonly and the Pitch fields have no setters, so every part's
            /// pitch stays at its defaults.
            /// </summary>
            public readonly Pitch pitch = new Pitch();

            public int GetFirst() { return first; }
            public int GetSecond() { return second; }
            public byte GetLevel() { return level; }
            // -2..1
            public int GetRange() { return range; }
        }

        // A part's pitch and flags
        public class Pitch
        {
            private readonly int cents = 0;
            private readonly int shape = 0;
            private readonly bool flag = false;
            private readonly int amount = 0;
            private readonly int detail = 0;

            public int GetCents() { return cents; }
            // 0..7
            public int GetShape() { return shape; }
            public bool GetFlag() { return flag; }
            // 7 bits
            public int GetAmount() { return amount; }
            // 4 bits
            public int GetDetail() { return detail; }
        }

        private readonly string name = string.Empty;
        private readonly int first = 0;
        private readonly int second = 0;
        private readonly int third = 0;
        private readonly int fourth = 0;
        /// <summary>
        /// One step per entry: 100 entries take 100 of the 164 bytes.
        /// </summary>
        private readonly int steps = 1;
        /// <summary>
        /// Starts empty, so GetPartCount() is 0; capacity 8 matches the most parts an entry can
        /// write.
        /// </summary>
        private readonly List<Part> parts = new List<Part>(8);
        private int start;

        public readonly Pair pair = new Pair();
        public readonly Rate firstRate = new Rate();
        public readonly Rate secondRate = new Rate();

        public string GetName() { return name; }
        public int GetFirst() { return first; }
        public int GetSecond() { return second; }
        public int GetThird() { return third; }
        public int GetFourth() { return fourth; }
        // Parts in use
        public int GetPartCount() { return parts.Count; }
        // Steps this entry takes (100 entries' steps must fit 164 bytes)
        public int GetSteps() { return steps; }
        // Start index the writer assigns
        public void SetStart(int index) { start = index; }
        // The parts (capacity 8)
        public List<Part> GetParts() { return parts; }
    }
}
