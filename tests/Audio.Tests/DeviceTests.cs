/*
 * Tests DeviceUploader against devices that are folders in a fresh temp directory named by
 * WINUSBDEV_DIR. Plug creates a folder with an id file. The tests expect the uploader to list
 * matching folders, to write uploaded images to pipe1.bin and to write control lines to
 * control.txt. The constructor sets the variable, and Dispose restores the previous value and
 * deletes everything. Upload wraps the asynchronous upload in a blocking wait, so each test can
 * check the result and the files in sequence.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Audio.Tests
{
    // DeviceUploader against the WinUsbDev stand-in: each test plugs devices into its own WINUSBDEV_DIR
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the value from
        /// before the test overrides it.
        /// </summary>
        private readonly string saved = Environment.GetEnvironmentVariable("WINUSBDEV_DIR");
        /// <summary>
        /// A new GUID per instance gives every test its own device directory.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "winusbdev-" + Guid.NewGuid().ToString("N"));

        public DeviceTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("WINUSBDEV_DIR", dir);
        }

        public void Dispose()
        {
            // Restores the captured value. If it was null, the variable is removed again.
            Environment.SetEnvironmentVariable("WINUSBDEV_DIR", saved);
            // The recursive delete also removes the files written by uploads.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Returns the device folder's path. The id file's text decides whether the uploader lists
        /// the folder.
        /// </summary>
        private string Plug(string name, string id = "1155 41633")
        {
            string device = Path.Combine(dir, name);
            Directory.CreateDirectory(device);
            File.WriteAllText(Path.Combine(device, "id"), id);
            return device;
        }

        // Runs an upload and waits for the work-completed handler
        private static bool Upload(DeviceUploader uploader, byte[] image)
        {
            bool result = false;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // The handler records the worker's boolean result and releases the wait.
                RunWorkerCompletedEventHandler completed = (s, e) => { result = (bool)e.Result; done.Set(); };
                uploader.AddProgressChanged((s, e) => { });  // kept: progress may still arrive after completion
                uploader.AddWorkCompleted(completed);
                uploader.StartUpload(image);
                // Fails the test if no completion arrives within 20 seconds.
                Assert.True(done.WaitOne(20000));
                // Removing the handler stops a later Upload on the same uploader from calling this
                // one and setting an event that is already disposed.
                uploader.RemoveWorkCompleted(completed);
            }
            return result;
        }

        [Fact]
        public void Upload_WritesImageToTheSelectedDevice()
        {
            string card = Plug("card");
            // A folder with a different id is not listed, so GetDevices must return only "card".
            Plug("other", "1155 41634");
            byte[] image = new byte[512 * 1024];
            // Fills the 512 KiB image from an empty CurveData.
            Assert.True(BankWriter.WriteBank(new CurveData(), image, true));

            DeviceUploader uploader = new DeviceUploader();
            Assert.Single(uploader.GetDevices());
            uploader.SelectDevice(uploader.GetDevices()[0]);

            Assert.True(Upload(uploader, image));
            Assert.Equal(image, File.ReadAllBytes(Path.Combine(card, "pipe1.bin")));
            Assert.Equal(new[] { "out 2 0 0", "out 3 0 0" }, File.ReadAllLines(Path.Combine(card, "control.txt")));

            byte[] file = new byte[10000];   // an image file shorter than a card
            new Random(1).NextBytes(file);
            Assert.True(Upload(uploader, file));
            // A second upload adds to pipe1.bin instead of replacing it: the file now holds the
            // first image followed by the 10000 random bytes.
            Assert.Equal(image.Concat(file), File.ReadAllBytes(Path.Combine(card, "pipe1.bin")));
        }

        [Fact]
        public void Upload_FailsWithoutADevice()
        {
            string card = Plug("card");
            DeviceUploader uploader = new DeviceUploader();
            // No device was selected, so the upload must report false.
            Assert.False(Upload(uploader, new byte[512 * 1024]));

            // selected, then unplugged before the upload
            uploader.SelectDevice(uploader.GetDevices()[0]);
            // Removing the folder after selection makes the next upload fail.
            Directory.Delete(card, true);
            Assert.False(Upload(uploader, new byte[512 * 1024]));
        }

        [Fact]
        public void Refresh_DropsUnpluggedDevices_KeepsTheOthers()
        {
            string first = Plug("a");
            Plug("b");
            DeviceUploader uploader = new DeviceUploader();
            BindingList<DeviceUploader.Device> devices = uploader.GetDevices();
            Assert.Equal(2, devices.Count);
            DeviceUploader.Device kept = devices[1];

            Directory.Delete(first, true);
            Plug("c");
            // Refresh must keep the same BindingList and the same Device object for "b", drop "a"
            // and append "c" after it.
            uploader.Refresh();

            Assert.Same(devices, uploader.GetDevices());
            Assert.Equal(new[] { "b", "c" }, new[] { devices[0].ToString(), devices[1].ToString() });
            Assert.Same(kept, devices[0]);
        }
    }
}
