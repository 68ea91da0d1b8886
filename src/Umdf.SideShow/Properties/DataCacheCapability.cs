using System;
using Umdf.ComInterop;

namespace Umdf.SideShow.Properties
{
    /// <summary>
    /// Capability setting whether content should be cached on the device
    /// </summary>
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 7)]
    public class DataCacheCapability : DeviceCapability<Boolean>
    {
        /// <summary>
        /// Constructor which sets the value
        /// </summary>
        /// <param name="value">The new value</param>
        public DataCacheCapability(bool value)
            : base(value)
        {
        }
    }
}
