/*
 * Declares the client-area width capability as a ushort, tagged with the device-capability format
 * and property index 15.
 */
using Umdf.ComInterop;

namespace Umdf.SideShow.Properties
{
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 15)]
    public class ClientAreaWidthCapability : DeviceCapability<ushort>
    {
        public ClientAreaWidthCapability(ushort value) :
            base(value)
        {
        }
    }
}
