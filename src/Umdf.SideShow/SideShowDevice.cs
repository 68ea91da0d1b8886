using System;
using System.Security;
using System.Runtime.InteropServices;
using Umdf.SideShow.Events;
using System.IO;
using Umdf.SideShow.Properties;
using System.Runtime.CompilerServices;
using Umdf.ComInterop;

namespace Umdf.SideShow
{
    // Expose methods and properties to COM. We need an IPnpCallbackHardware interface 
    // to respond to the hardware PNP messages and a "Bridge" interface to responds to 
    // SideShow device commands
    [Guid("85FBFFB7-444E-4b04-A7EA-98B1C9780BE0")]
    [ComVisible(true)] 
    public abstract class SideShowDevice<T> : IPnpCallbackHardware, ISideShowDevice
        where T:ISideShowDriver, new()
    {
        IWDFDevice _device;
        ISideShowDriver _driver;
        ISideShowClassExtension _classExtension;

        /// <summary>
        /// T is created here, so each device instance has its own driver object.
        /// </summary>
        protected SideShowDevice()
        {
            _driver = new T();
        }

        /// <summary>
        /// Called before the device is opened
        /// </summary>
        /// <param name="pDeviceInit"></param>
        public void Initialize(IWDFDeviceInitialize pDeviceInit) 
        {
            // Following the windows driver sample, set the locking constraints for method callbacks
            // and the power policies.
            pDeviceInit.SetLockingConstraint(_WDF_CALLBACK_CONSTRAINT.WdfDeviceLevel);
            // 0 passes FALSE, so this device does not take power policy ownership.
            pDeviceInit.SetPowerPolicyOwnership(0);
        }

        /// <summary>
        /// Called to prepare the device for use. After this returns, the other 
        /// methods will begin to be called.
        /// </summary>
        /// <param name="pWdfDevice"></param>
        public void OnPrepareHardware(IWDFDevice pWdfDevice) 
        {
            _device = pWdfDevice;

            // Either one being missing stops preparation; E_UNEXPECTED goes back to the framework
            // as a COM error.
            if (_device == null || _driver == null)
                Marshal.ThrowExceptionForHR(ComHResults.E_UNEXPECTED);

            IWDFNamedPropertyStore propertyStore;
            _WDF_PROPERTY_STORE_DISPOSITION disposition;
            string name = null;
            
            try
            {
                // The driver must implement ISideShowDriverInitialize, or this cast throws
                // InvalidCastException.
                ISideShowDriverInitialize driverInitialize = (ISideShowDriverInitialize)_driver;

                // We need a property store for Initialization, Dispose, GUID, wait timeout,
                // and display Icon Resource
                _device.RetrieveDevicePropertyStore(name,
                    _WDF_PROPERTY_STORE_RETRIEVE_FLAGS.WdfPropertyStoreCreateIfMissing, out propertyStore,
                    out disposition);

                // Initialize the driver
                Enabled = driverInitialize.Initialize(this, propertyStore);

                // The class extension is created only once and kept across prepare calls;
                // InitializeClassExtension uses the same check.
                if (_classExtension == null)
                    _classExtension = new SideShowClassExtension();

                // The class extension's Initialize takes raw IUnknown pointers for the device and
                // the driver.
                IntPtr pDevice = Marshal.GetIUnknownForObject(_device);
                IntPtr pDriver = Marshal.GetIUnknownForObject(_driver);

                _classExtension.Initialize(pDevice, pDriver);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Called when we're releasing the hardware
        /// </summary>
        /// <param name="pWdfDevice"></param>
        public void OnReleaseHardware(IWDFDevice pWdfDevice) 
        {
            // Order: the driver is told first, then the shutdown hook runs, then the class
            // extension is uninitialized.
            if(_driver != null)
                ((ISideShowDriverInitialize)_driver).Deinitialize();  // Notify driver of shutdown
            DriverShutdown();
            // _classExtension is kept after Uninitialize, so a later prepare reuses the same
            // object.
            if (_classExtension != null)
                _classExtension.Uninitialize(pWdfDevice);
        }

        /// <summary>
        /// Called to force the reinitialition of the class extension after a power event
        /// </summary>
        public void InitializeClassExtension()
        {
            if (_classExtension == null)
                _classExtension = new SideShowClassExtension();
        }

        /// <summary>
        /// We are using the Class Extension we don't actually need to do any work here
        /// </summary>
        /// <param name="pQueue"></param>
        /// <param name="pRequest"></param>
        /// <param name="controlCode"></param>
        /// <param name="inputBufferSizeInBytes"></param>
        /// <param name="outputBufferSizeInBytes"></param>
        public void ProcessIoControl(
                IWDFIoQueue pQueue,
                IWDFIoRequest pRequest,
                uint controlCode,
                uint inputBufferSizeInBytes,
                uint outputBufferSizeInBytes,
                out uint pcbWritten
        ) {
            // All the handling should be in the driver, but if we get called directly,
            // forward the request to the class extension.
            if (_classExtension == null)
                Marshal.ThrowExceptionForHR(ComHResults.E_UNEXPECTED);
            
            // Reached only after OnPrepareHardware or InitializeClassExtension has set the class
            // extension; otherwise the call above throws.
            _classExtension.OnProcessIoControl(pQueue, pRequest, controlCode, inputBufferSizeInBytes, outputBufferSizeInBytes, out pcbWritten);
        }


        void DriverInitialization()
        {
        }

        void DriverShutdown()
        {
        }

        /// <summary>
        /// Posts the specified event to the device class extension.
        /// </summary>
        /// <param name="e"></param>
        public void PostEvent(SideShowEvent e)
        {
            using (MemoryStream s = new MemoryStream())
            {
                int eventSize;
                // The event writes itself into the stream, and the stream's length becomes the
                // posted size.
                e.CreateEventData(s);

                eventSize = (int)s.Length;
                // Copied to unmanaged memory because PostEvent takes a pointer and a byte count.
                // The memory is freed right after the post.
                IntPtr pEvent = Marshal.AllocCoTaskMem(eventSize);

                // Rewinds, because writing left the position at the end of the stream.
                s.Position = 0;
                byte[] data = new byte[eventSize];
                s.Read(data, 0, eventSize);

                Marshal.Copy(data, 0, pEvent, eventSize);

                Guid n = e.Id;
                // Broadcast under the event's Guid.
                _device.PostEvent(ref n, _WDF_EVENT_TYPE.WdfEventBroadcast,
                        pEvent, (uint)eventSize);
                Marshal.FreeCoTaskMem(pEvent);
            }
        }

        /// <summary>
        /// Gets or sets the enabled state of the device based on the WDM_PNPSTATE_DISABLED pnp state.
        /// </summary>
        public bool Enabled
        {
            // Enabled unless the disabled state is WdfTrue; both WdfFalse and WdfUseDefault count
            // as enabled.
            get { return !(_device.GetPnpState(_WDF_PNP_STATE.WdfPnpStateDisabled) == _WDF_TRI_STATE.WdfTrue); }
            set
            {
                // Enabling returns the state to the default rather than forcing false. The same
                // value also sets whether the device is hidden in the UI.
                _WDF_TRI_STATE disabled = value ? _WDF_TRI_STATE.WdfUseDefault : _WDF_TRI_STATE.WdfTrue;
                _device.SetPnpState(_WDF_PNP_STATE.WdfPnpStateDisabled, disabled);
                _device.SetPnpState(_WDF_PNP_STATE.WdfPnpStateDontDisplayInUI, disabled);
            }
        }

    }
}
