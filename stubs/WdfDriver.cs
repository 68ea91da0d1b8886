// Stand-in for the UMDF host's driver object (IWDFDriver), which Windows' UMDF
// host hands to the driver entry. CreateDevice keeps the device's callback
// object and hands out a WdfDevice; the members no code calls throw.
using System;

namespace Umdf.ComInterop
{
    /// <summary>
    /// Plain stand-in for the UMDF driver object.
    /// </summary>
    public class WdfDriver : IWDFDriver
    {
        private WdfDevice _device;
        private object _deviceCallback;

        /// <summary>
        /// Gets the device that CreateDevice handed out, or null.
        /// </summary>
        public WdfDevice Device
        {
            get { return _device; }
        }

        /// <summary>
        /// Gets the callback object that the driver gave CreateDevice, or null.
        /// </summary>
        public object DeviceCallback
        {
            get { return _deviceCallback; }
        }

        /// <summary>
        /// Keeps the device's callback object and hands out a new device.
        /// </summary>
        public void CreateDevice(IWDFDeviceInitialize pDeviceInit, object pCallbackInterface, out IWDFDevice ppDevice)
        {
            _deviceCallback = pCallbackInterface;
            _device = new WdfDevice();
            ppDevice = _device;
        }

        /// <summary>Not supported by the stand-in.</summary>
        public void DeleteWdfObject() { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void AssignContext(IObjectCleanup pCleanupCallback, IntPtr pContext) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void RetrieveContext(out IntPtr ppvContext) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void AcquireLock() { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void ReleaseLock() { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void CreateWdfObject(object pCallbackInterface, IWDFObject pParentObject, out IWDFObject ppWdfObject) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void CreatePreallocatedWdfMemory(ref byte pBuff, uint BufferSize, object pCallbackInterface, IWDFObject pParentObject, out IWDFMemory ppWdfMemory) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void CreateWdfMemory(uint BufferSize, object pCallbackInterface, IWDFObject pParentObject, out IWDFMemory ppWdfMemory) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public int IsVersionAvailable(ref UMDF_VERSION_DATA pMinimumVersion) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void RetrieveVersionString(string pVersion, ref uint pdwVersionLength) { throw new NotSupportedException(); }
    }
}
