using Umdf.ComInterop;

namespace Umdf.SideShow.Properties
{
    /// <summary>
    /// Represents the ID of the Smart Display device.
    /// </summary>
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 1)]
    public class DeviceIdCapability : DeviceCapability<string>
    {
        /// <summary>
        /// The property id comes from the PropertyId attribute on this class, not from the value.
        /// </summary>
        public DeviceIdCapability(string value) : base(value) { }
    }

}
