/*
 * Enum with no named members, keying WdfDeviceInitialize's throwing capability calls.
 */
namespace Umdf.ComInterop
{
    public enum _WDF_PNP_CAPABILITY
    {
    }
}
