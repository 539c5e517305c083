using System;
using System.ComponentModel;

namespace Audio
{
    /// <summary>
    /// Keeps track of the connected devices and sends data
    /// to the selected one on a background worker.
    /// </summary>
    internal partial class DeviceUploader
    {
        private enum TransferMode { Send, Preview }
        /// <summary>
        /// Sent with each block report: TotalBytes is the payload length, Offset the start of the
        /// block just written.
        /// </summary>
        public struct ProgressInfo { public int TotalBytes; public int Offset; }
        private struct UploadJob { public TransferMode Mode; public byte[] Payload; }

        const Device.Filter DeviceFilter = Device.Filter.Present;

        /// <summary>
        /// Vendor and product ids, in decimal, that the device list is filtered on.
        /// </summary>
        const int VendorId = 1155;
        const int ProductId = 41633;

        // Private variables
        private BindingList<Device> devices;                    // all connected devices
        private Device selectedDevice;                          // selected device
        private readonly DeviceFinder<Device> deviceFinder;     // helper to find device(s)
        private readonly BackgroundWorker worker;               // background worker for transfers
        private ProgressChangedEventHandler progressChanged;
        private RunWorkerCompletedEventHandler workCompleted;

        public BindingList<Device> GetDevices() { return devices; }
        private void SetDevices(BindingList<Device> value) { devices = value; }

        private Device GetSelectedDevice() { return selectedDevice; }
        private void SetSelectedDevice(Device value) { selectedDevice = value; }

        public void AddProgressChanged(ProgressChangedEventHandler handler) { progressChanged += handler; }
        public void RemoveProgressChanged(ProgressChangedEventHandler handler) { progressChanged -= handler; }

        public void AddWorkCompleted(RunWorkerCompletedEventHandler handler) { workCompleted += handler; }
        public void RemoveWorkCompleted(RunWorkerCompletedEventHandler handler) { workCompleted -= handler; }

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceUploader()
        {
            // Helper to build BindingList of devices
            deviceFinder = new DeviceFinder<Device>();
            // Shares the finder's list instance, so each Refresh shows up in GetDevices() without
            // reassignment.
            SetDevices(deviceFinder.GetDevices());

            // Backgroundworker to handle long running task
            worker = new BackgroundWorker();
            // ReportProgress throws unless this is true.
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            // These run on the thread that called RunWorkerAsync, so UI listeners can touch
            // controls.
            worker.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnWorkCompleted);
            worker.DoWork += new DoWorkEventHandler(OnDoWork);

            // Check up on connected devices
            Refresh();
        }

        // Refresh list and keep the device previously selected if it is still connected
        public void Refresh()
        {
            // Search for all devices
            deviceFinder.Refresh(VendorId, ProductId);

            // Drop the selection if that device is gone
            if ((GetSelectedDevice() != null) && !(deviceFinder.GetDevices().Contains(GetSelectedDevice())))
                SetSelectedDevice(null);
        }

        public void SelectDevice(Device device) { SetSelectedDevice(device); }

        // Upload data to the device
        public void StartUpload(byte[] data)
        {
            UploadJob job;
            job.Mode = TransferMode.Send;
            job.Payload = data;
            // RunWorkerAsync throws while a job is still running; only one upload runs at a time.
            worker.RunWorkerAsync(job);
        }

        // Run a preview job
        public void StartPreview(byte[] data)
        {
            UploadJob job;
            job.Mode = TransferMode.Preview;
            job.Payload = data;
            worker.RunWorkerAsync(job);
        }

        /// <summary>
        /// Send the job's data to the selected device.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            UploadJob job = (UploadJob)e.Argument;
            worker.ReportProgress(0);
            // With no device selected the job ends with Result false after reporting 0.
            if ((GetSelectedDevice() == null))
            {
                e.Result = false;
                return;
            }
            try
            {
                switch (job.Mode)
                {
                    case TransferMode.Send:
                        // Bulk writes on pipe 1 give up after 5000 ms, which then throws into the
                        // catch below.
                        GetSelectedDevice().SetPipeTimeout(1, 5000);

                        // Control request 2 is sent before the blocks and request 3 after them;
                        // the blocks go between.
                        GetSelectedDevice().ControlTransfer(false, 2, 0, 0, null);

                        // Send the payload in fixed-size blocks, the last one holding the rest
                        const int blockSize = 8192;
                        // Ceiling division. Example: 20000 bytes give 3 blocks of 8192, 8192 and
                        // 3616. An empty payload gives 0 blocks, so only requests 2 and 3 are
                        // sent.
                        int blockCount = (job.Payload.Length + blockSize - 1) / blockSize;
                        for (int block = 0; block < blockCount; block++)
                        {
                            // Only the last block can be shorter than blockSize.
                            byte[] buffer = new byte[Math.Min(blockSize, job.Payload.Length - block * blockSize)];
                            Array.Copy(job.Payload, block * blockSize, buffer, 0, buffer.Length);
                            GetSelectedDevice().WriteBulk(1, buffer);

                            ProgressInfo info = new ProgressInfo();
                            info.TotalBytes = job.Payload.Length;
                            info.Offset = block * blockSize;

                            // Percent within the loop runs 0..99 (block 2 of 3 gives 66); 100 is
                            // reported only after request 3 succeeds.
                            worker.ReportProgress(100 * block / blockCount, info);
                        }

                        GetSelectedDevice().ControlTransfer(false, 3, 0, 0, null);
                        break;
                }
            }
            catch
            {
                // Any transfer exception ends the job with Result false rather than an Error in
                // the completed event.
                e.Result = false;
                return;
            }
            worker.ReportProgress(100);
            e.Result = true;
        }

        /// <summary>
        /// Pass progress reported by the
        /// BackgroundWorker on to the listener.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Raised with the uploader as sender, not the worker.
            progressChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Pass the completion of the background task
        /// on to the listener.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            workCompleted?.Invoke(this, e);
        }
    }
}
