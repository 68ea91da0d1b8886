namespace Umdf.SideShow.Properties
{
    /// <summary>
    /// Identifies the themes that the client supports. This value is read-only.
    /// </summary>
    [PropertyId("8ABC88A8-857B-4ad7-A35A-B5942F492B99", 10)]
    public class SupportedThemesCapability : DeviceCapability<string>
    {
        public SupportedThemesCapability(string value)
            : base(value)
        {
        }
    }
}
