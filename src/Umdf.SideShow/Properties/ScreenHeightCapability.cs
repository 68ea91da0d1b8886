using System;

namespace Umdf.SideShow.Properties
{
    /// <summary>
    /// Device Capability for the height of the screen of the device
    /// </summary>
    [PropertyId("8ABC88A8-857B-4ad7-A35A-B5942F492B99", 4)]
    public class ScreenHeightCapability : DeviceCapability<UInt16>
    {
        /// <summary>
        /// Constructor which sets the value
        /// </summary>
        /// <param name="value">The new value</param>
        public ScreenHeightCapability(UInt16 value)
            : base(value)
        {
            ;
        }
    }
}
