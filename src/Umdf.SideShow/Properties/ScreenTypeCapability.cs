/*
 * Declares the screen-type capability as a SideShowScreenType value, tagged with the
 * device-capability format and property index 2.
 */
using Umdf.ComInterop;

namespace Umdf.SideShow.Properties
{
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 2)]
    public class ScreenTypeCapability : DeviceCapability<SideShowScreenType>
    {
        public ScreenTypeCapability(SideShowScreenType value) :
            base(value)
        {
        }
    }
}
