// Stand-in for Windows' SideShow class extension, the COM object that the
// SideShow platform talks to and that calls the driver's ISideShowDriver
// methods. It can't be had outside Windows: this one keeps the device and the
// driver it is handed and makes itself known to the device's stand-in
// (WdfDevice), so that what plays Windows' part can reach the driver.
using System;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    /// <summary>
    /// Plain stand-in for the SideShow class extension.
    /// </summary>
    public class SideShowClassExtension : ISideShowClassExtension
    {
        private IntPtr _deviceUnknown;
        private IntPtr _driverUnknown;
        private IWDFDevice _device;
        private ISideShowDriver _driver;

        /// <summary>
        /// Gets the driver handed in by Initialize, or null.
        /// </summary>
        public ISideShowDriver Driver
        {
            get { return _driver; }
        }

        /// <summary>
        /// Keeps the device and the driver that the IUnknown pointers stand for.
        /// </summary>
        public void Initialize(IntPtr pWdfDeviceUnknown, IntPtr pSideShowDriverUnknown)
        {
            _deviceUnknown = pWdfDeviceUnknown;
            _driverUnknown = pSideShowDriverUnknown;
            _device = (IWDFDevice)Marshal.GetObjectForIUnknown(pWdfDeviceUnknown);
            _driver = (ISideShowDriver)Marshal.GetObjectForIUnknown(pSideShowDriverUnknown);
            WdfDevice host = _device as WdfDevice;
            if (host != null)
            {
                host.ClassExtension = this;
            }
        }

        /// <summary>
        /// Lets go of the device and the driver.
        /// </summary>
        public void Uninitialize(object pWdfDeviceUnknown)
        {
            if (_deviceUnknown != IntPtr.Zero)
            {
                Marshal.Release(_deviceUnknown);
                Marshal.Release(_driverUnknown);
            }
            WdfDevice host = _device as WdfDevice;
            if (host != null)
            {
                host.ClassExtension = null;
            }
            _deviceUnknown = IntPtr.Zero;
            _driverUnknown = IntPtr.Zero;
            _device = null;
            _driver = null;
        }

        /// <summary>
        /// Takes a WPD request; the stand-in writes nothing.
        /// </summary>
        public void OnProcessIoControl(IWDFIoQueue pWdfQueue, IWDFIoRequest pWdfRequest, uint ControlCode,
            uint InputBufferSizeInBytes, uint OutputBufferSizeInBytes, out uint pcbWritten)
        {
            pcbWritten = 0;
        }
    }
}
