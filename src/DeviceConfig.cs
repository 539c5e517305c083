/*
 * Exposes one device configuration through twelve getters whose values come only from the field
 * initializers: nine integers at zero, two flags false and an empty title.
 */
namespace Audio
{
    // One of the card's 10 device configurations (17 bytes each from 0x600); the program keeps the defaults
    public class DeviceConfig
    {
        /// <summary>
        /// The fields are readonly and no constructor assigns them. So every instance, including
        /// the ten that CurveData creates, returns exactly these defaults.
        /// </summary>
        private readonly int width = 0;
        private readonly int height = 0;
        private readonly int depth = 0;
        private readonly int channels = 0;
        private readonly int mode = 0;
        private readonly int offset = 0;
        private readonly int limit = 0;
        private readonly int timeout = 0;
        private readonly int priority = 0;
        private readonly bool enabled = false;
        private readonly bool visible = false;
        private readonly string title = string.Empty;

        public int GetWidth() { return width; }
        public int GetHeight() { return height; }
        public int GetDepth() { return depth; }
        public int GetChannels() { return channels; }
        public int GetMode() { return mode; }
        public int GetOffset() { return offset; }
        public int GetLimit() { return limit; }
        public int GetTimeout() { return timeout; }
        public int GetPriority() { return priority; }
        public bool GetEnabled() { return enabled; }
        public bool GetVisible() { return visible; }
        /// <summary>
        /// Returns string.Empty rather than null, so a caller can measure or write the title
        /// without a null check.
        /// </summary>
        public string GetTitle() { return title; }
    }
}
