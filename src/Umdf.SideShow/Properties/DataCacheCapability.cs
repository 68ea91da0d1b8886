using System;

namespace Umdf.SideShow.Properties
{
    /// <summary>
    /// Capability setting whether content should be cached on the device
    /// </summary>
    [PropertyId("8ABC88A8-857B-4ad7-A35A-B5942F492B99", 7)]
    public class DataCacheCapability : DeviceCapability<Boolean>
    {
        /// <summary>
        /// Constructor which sets the value
        /// </summary>
        /// <param name="value">The new value</param>
        public DataCacheCapability(bool value)
            : base(value)
        {
            ;
        }
    }
}
