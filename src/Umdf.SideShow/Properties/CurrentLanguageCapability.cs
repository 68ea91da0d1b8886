/*
 * Declares the current-language capability as a string, tagged with the device-capability format
 * and property index 9.
 */
using Umdf.ComInterop;

namespace Umdf.SideShow.Properties
{
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 9)]
    public class CurrentLanguageCapability : DeviceCapability<string>
    {
        public CurrentLanguageCapability(string value) :
            base(value)
        {
        }
    }
}
