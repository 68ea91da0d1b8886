using Umdf.ComInterop;

namespace Umdf.SideShow.Properties
{
    /// <summary>
    /// Identifies the themes that the client supports. This value is read-only.
    /// </summary>
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 10)]
    public class SupportedThemesCapability : DeviceCapability<string>
    {
        /// <summary>
        /// The value is fixed at construction, and Property exposes no setter, which matches the
        /// read-only note.
        /// </summary>
        public SupportedThemesCapability(string value)
            : base(value)
        {
        }
    }
}
