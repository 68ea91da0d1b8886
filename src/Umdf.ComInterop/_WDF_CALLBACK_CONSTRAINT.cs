/*
 * Defines a callback-constraint enum with one value, WdfDeviceLevel as 1; zero has no name.
 */
namespace Umdf.ComInterop
{
    public enum _WDF_CALLBACK_CONSTRAINT
    {
        WdfDeviceLevel = 1
    }
}
