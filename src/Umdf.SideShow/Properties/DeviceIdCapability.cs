namespace Umdf.SideShow.Properties
{
    /// <summary>
    /// Represents the ID of the Smart Display device.
    /// </summary>
    [PropertyId("8ABC88A8-857B-4ad7-A35A-B5942F492B99", 1)]
    public class DeviceIdCapability : DeviceCapability<string>
    {
        public DeviceIdCapability(string value) : base(value) { }
    }

}
