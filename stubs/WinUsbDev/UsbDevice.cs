// Stand-in for the WinUsbDev USB library and the device: the folder named by the environment variable
// WINUSBDEV_DIR holds one subfolder per plugged-in device (its file "id" holds "vendorId productId" in decimal);
// what is sent to a device is recorded in its folder: control requests as lines of control.txt, bulk data as pipeN.bin.
using System;
using System.IO;
using System.Linq;

namespace WinUsbDev
{
    public sealed class UsbDevice
    {
        private readonly string path;

        private UsbDevice(string path)
        {
            this.path = path;
        }

        // Paths of the plugged-in devices with these ids (none when WINUSBDEV_DIR is unset or missing)
        public static string[] List(int vendorId, int productId)
        {
            string dir = Environment.GetEnvironmentVariable("WINUSBDEV_DIR");
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
                return new string[0];
            return Directory.GetDirectories(dir).Where(d => HasId(d, vendorId, productId)).OrderBy(d => d, StringComparer.Ordinal).ToArray();
        }

        // Whether the device in this folder has these ids (false once it is unplugged)
        private static bool HasId(string dir, int vendorId, int productId)
        {
            try
            {
                string[] ids = File.ReadAllText(Path.Combine(dir, "id")).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                return ids.Length == 2 && ids[0] == vendorId.ToString() && ids[1] == productId.ToString();
            }
            catch (IOException)
            {
                return false;
            }
        }

        // Opens the device at a path given by List
        public static UsbDevice Open(string path)
        {
            UsbDevice device = new UsbDevice(path);
            device.Check();
            return device;
        }

        // Sets how long a transfer on a pipe may take (the stand-in's transfers never wait)
        public void SetPipeTimeout(byte pipe, int milliseconds)
        {
            Check();
        }

        // Sends a control request (recorded as "out|in request value index data-hex"); the stand-in answers an IN request with no data
        public void ControlTransfer(bool toHost, byte request, ushort value, ushort index, byte[] data)
        {
            Check();
            string bytes = data == null ? "" : " " + BitConverter.ToString(data);
            File.AppendAllText(Path.Combine(path, "control.txt"), (toHost ? "in " : "out ") + request + " " + value + " " + index + bytes + Environment.NewLine);
        }

        // Writes data to a bulk pipe (appended to pipeN.bin)
        public void WriteBulk(byte pipe, byte[] data)
        {
            Check();
            using (FileStream file = new FileStream(Path.Combine(path, "pipe" + pipe + ".bin"), FileMode.Append))
                file.Write(data, 0, data.Length);
        }

        // Throws when the device has been unplugged
        private void Check()
        {
            if (!Directory.Exists(path))
                throw new IOException("The device " + path + " is not connected.");
        }
    }
}
