using System.Collections.Generic;

namespace Audio
{
    // One of the card's 100 entries (18 bytes each from 2048, its steps and up to 8 parts after them);
    // the program keeps the defaults: no parts, one step
    public class O
    {
        // A pair of values written as two bytes
        public class Pair
        {
            private readonly int first = 0;
            private readonly int second = 0;

            public int A() { return first; }
            public int a() { return second; }
        }

        // A rate (written as its reciprocal, never 0) and a 4-bit value
        public class Rate
        {
            private readonly float rate = 1f;
            private readonly int value = 0;

            public float A() { return rate; }
            public int a() { return value; }
        }

        // One part of an entry
        public class ct
        {
            private readonly int first = 0;
            private readonly int second = 0;
            private readonly byte level = 0;
            private readonly int range = 0;

            public readonly cu ps = new cu();

            public int A() { return first; }
            public int a() { return second; }
            public byte B() { return level; }
            // -2..1
            public int b() { return range; }
        }

        // A part's pitch and flags
        public class cu
        {
            private readonly int cents = 0;
            private readonly int shape = 0;
            private readonly bool flag = false;
            private readonly int amount = 0;
            private readonly int detail = 0;

            public int a() { return cents; }
            // 0..7
            public int A() { return shape; }
            public bool B() { return flag; }
            // 7 bits
            public int b() { return amount; }
            // 4 bits
            public int C() { return detail; }
        }

        private readonly string name = string.Empty;
        private readonly int first = 0;
        private readonly int second = 0;
        private readonly int third = 0;
        private readonly int fourth = 0;
        private readonly int steps = 1;
        private readonly List<ct> parts = new List<ct>(8);
        private int start;

        public readonly Pair oz = new Pair();
        public readonly Rate pc = new Rate();
        public readonly Rate pd = new Rate();

        public string A() { return name; }
        public int a() { return first; }
        public int B() { return second; }
        public int C() { return third; }
        public int c() { return fourth; }
        // Parts in use
        public int b() { return parts.Count; }
        // Steps this entry takes (100 entries' steps must fit 164 bytes)
        public int D() { return steps; }
        // Start index the writer assigns
        public void A(int index) { start = index; }
        // The parts (capacity 8)
        public List<ct> d() { return parts; }
    }
}
