using System;
using System.Diagnostics.CodeAnalysis;
using Umdf.ComInterop;

namespace Umdf.SideShow
{
    /// <summary>
    /// Create a concreted SideShowDriver as a means to send data to Sideshow Clients.
    /// </summary>
    /// <typeparam name="T">Any class inheriting from SideShowDevice</typeparam>
    /// <typeparam name="R">Any class inheriting from SideShowDriver</typeparam>
    public class DriverEntry<T,R> : IDriverEntry
        where T : SideShowDevice<R>, new()
        where R : SideShowDriver, new()
    {
        /// <summary>
        /// Only the most recently added device is held. Another OnDeviceAdd replaces it.
        /// </summary>
        T _device;

        /// <summary>
        /// IDriverEntry members
        /// </summary>
        public void OnDeinitialize(IWDFDriver pWdfDriver)
        {
        }

        /// <summary>
        /// Device initialization
        /// </summary>
        /// <param name="pWdfDriver"></param>
        /// <param name="pWdfDeviceInit"></param>
        public void OnDeviceAdd(IWDFDriver pWdfDriver, IWDFDeviceInitialize pWdfDeviceInit)
        {
            // Create Device Object.
            _device = new T();
            _device.Initialize(pWdfDeviceInit);

            IWDFDevice wdfDevice;
            // _device is passed as the device's callback object, so framework calls for this
            // device reach it.
            pWdfDriver.CreateDevice(pWdfDeviceInit, _device, out wdfDevice);

            // Create Queue Object.
            SideShowQueue<T,R> queue = new SideShowQueue<T,R>(_device);

            IWDFIoQueue wdfQueue;
            // Sequential dispatch hands the queue one request at a time, so the device sees the
            // calls in order.
            wdfDevice.CreateIoQueue(queue,
                                        1,
                                        _WDF_IO_QUEUE_DISPATCH_TYPE.WdfIoQueueDispatchSequential,
                                        1,
                                        0,
                                        out wdfQueue);

        }
        /// <summary>
        /// Nothing is set up at load. All work happens per device in OnDeviceAdd.
        /// </summary>
        public void OnInitialize(IWDFDriver pWdfDriver)
        {
        }
    }
}
