namespace Audio
{
    // One of the card's 10 device configurations (17 bytes each from 0x600); the program keeps the defaults
    public class DeviceConfig
    {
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

        public int GetWidth() => width;
        public int GetHeight() => height;
        public int GetDepth() => depth;
        public int GetChannels() => channels;
        public int GetMode() => mode;
        public int GetOffset() => offset;
        public int GetLimit() => limit;
        public int GetTimeout() => timeout;
        public int GetPriority() => priority;
        public bool GetEnabled() => enabled;
        public bool GetVisible() => visible;
        public string GetTitle() => title;
    }
}
