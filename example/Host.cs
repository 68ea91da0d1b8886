using Umdf.ComInterop;
using Umdf.SideShow.PocketPC;

namespace Umdf.SideShow.Example
{
    /// <summary>
    /// Does the UMDF host's part: loads the driver through PocketPCDriverEntry,
    /// adds its device and starts it, with the stand-ins in stubs/.
    /// </summary>
    public class Host
    {
        private PocketPCDriverEntry _entry = new PocketPCDriverEntry();
        private WdfDriver _driver = new WdfDriver();
        private WdfDeviceInitialize _deviceInit = new WdfDeviceInitialize();

        /// <summary>
        /// Gets the device initialization object handed to the driver.
        /// </summary>
        public WdfDeviceInitialize DeviceInit
        {
            get { return _deviceInit; }
        }

        /// <summary>
        /// Gets the device that the driver created.
        /// </summary>
        public WdfDevice Device
        {
            get { return _driver.Device; }
        }

        /// <summary>
        /// Gets the device's callback object, the driver's SideShowDevice.
        /// </summary>
        public PocketPCSideShowDevice SideShowDevice
        {
            get { return (PocketPCSideShowDevice)_driver.DeviceCallback; }
        }

        /// <summary>
        /// Gets the driver as Windows SideShow reaches it, through the class extension.
        /// </summary>
        public ISideShowDriver SideShowDriver
        {
            get { return _driver.Device.ClassExtension.Driver; }
        }

        /// <summary>
        /// Loads the driver, adds the device and prepares its hardware.
        /// </summary>
        public void Start()
        {
            _entry.OnInitialize(_driver);
            _entry.OnDeviceAdd(_driver, _deviceInit);
            SideShowDevice.OnPrepareHardware(_driver.Device);
        }

        /// <summary>
        /// Releases the device's hardware and unloads the driver.
        /// </summary>
        public void Stop()
        {
            SideShowDevice.OnReleaseHardware(_driver.Device);
            _entry.OnDeinitialize(_driver);
        }
    }
}
