using System;
using Umdf.ComInterop;

namespace Umdf.SideShow.Properties
{
    /// <summary>
    /// Device Capability for the height of the screen of the device
    /// </summary>
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 4)]
    public class ScreenHeightCapability : DeviceCapability<UInt16>
    {
        /// <summary>
        /// Constructor which sets the value
        /// </summary>
        /// <param name="value">The new value</param>
        public ScreenHeightCapability(UInt16 value)
            : base(value)
        {
        }
    }
}
