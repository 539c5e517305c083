using System.ComponentModel;
using System.Linq;
using WinUsbDev;

namespace Audio
{
    internal partial class DeviceUploader
    {
        // An opened device and its bulk write (in a base, because cb's enum `a` takes that name in cb)
        public class Link
        {
            private readonly string path;
            private UsbDevice device;

            public Link(string path) { this.path = path; }

            // The device's path: what the finder matches devices on
            public string Path { get { return path; } }

            // The device, opened on first use
            protected UsbDevice Device() { return device ?? (device = UsbDevice.Open(path)); }

            // Writes data to a bulk pipe
            public void a(byte pipe, byte[] data) { Device().WriteBulk(pipe, data); }
        }

        // One connected device
        public class cb : Link
        {
            // Device filter: every device, or only the ones present
            public enum a { A, b }

            public cb(string path) : base(path) { }

            // Sets a pipe's timeout
            public void A(byte pipe, int timeoutMs) { Device().SetPipeTimeout(pipe, timeoutMs); }

            // Sends a control request
            public void A(bool toHost, byte request, ushort value, ushort index, byte[] data) { Device().ControlTransfer(toHost, request, value, index, data); }

            // Name in the device list
            public override string ToString() { return System.IO.Path.GetFileName(Path); }
        }

        // Finds the connected devices
        public class b<T> where T : cb
        {
            private readonly BindingList<T> devices = new BindingList<T>();

            // The one list of devices
            public BindingList<T> A() { return devices; }

            // Refreshes the list in place: keeps the devices still present, drops gone ones, adds new ones
            public void A(int vendorId, int productId)
            {
                string[] paths = UsbDevice.List(vendorId, productId);
                for (int i = devices.Count - 1; i >= 0; i--)
                    if (!paths.Contains(devices[i].Path))
                        devices.RemoveAt(i);
                foreach (string path in paths)
                    if (!devices.Any(d => d.Path == path))
                        devices.Add((T)new cb(path));
            }
        }
    }
}
