using System.ComponentModel;
using System.Linq;
using WinUsbDev;

namespace Audio
{
    internal partial class DeviceUploader
    {
        // One connected device
        public class Device
        {
            // Device filter: every device, or only the ones present
            public enum Filter { All, Present }

            /// <summary>
            /// The path is the device's identity; DeviceFinder matches on it to keep existing
            /// objects.
            /// </summary>
            private readonly string path;
            /// <summary>
            /// Null until the first transfer opens the device; after that the same handle is
            /// reused.
            /// </summary>
            private UsbDevice device;

            /// <summary>
            /// Creating a Device does not open it; only a transfer does.
            /// </summary>
            public Device(string path) { this.path = path; }

            // The device's path: what the finder matches devices on
            public string Path { get { return path; } }

            // The device, opened on first use
            private UsbDevice Open() { return device ?? (device = UsbDevice.Open(path)); }

            // Sets a pipe's timeout
            public void SetPipeTimeout(byte pipe, int timeoutMs) { Open().SetPipeTimeout(pipe, timeoutMs); }

            // Sends a control request
            public void ControlTransfer(bool toHost, byte request, ushort value, ushort index, byte[] data) { Open().ControlTransfer(toHost, request, value, index, data); }

            // Writes data to a bulk pipe
            public void WriteBulk(byte pipe, byte[] data) { Open().WriteBulk(pipe, data); }

            // Name in the device list
            public override string ToString() { return System.IO.Path.GetFileName(Path); }
        }

        // Finds the connected devices
        public class DeviceFinder<T> where T : Device
        {
            /// <summary>
            /// A BindingList, so bound controls see each add and remove; it is changed in place and
            /// never replaced.
            /// </summary>
            private readonly BindingList<T> devices = new BindingList<T>();

            // The one list of devices
            public BindingList<T> GetDevices() { return devices; }

            // Refreshes the list in place: keeps the devices still present, drops gone ones, adds new ones
            public void Refresh(int vendorId, int productId)
            {
                string[] paths = UsbDevice.List(vendorId, productId);
                // Iterates backwards so RemoveAt does not shift items still to be visited.
                for (int i = devices.Count - 1; i >= 0; i--)
                    if (!paths.Contains(devices[i].Path))
                        devices.RemoveAt(i);
                // Only paths not already listed get a new Device, so surviving devices keep their
                // objects and the uploader's selection stays valid.
                foreach (string path in paths)
                    if (!devices.Any(d => d.Path == path))
                        devices.Add((T)new Device(path));
            }
        }
    }
}
