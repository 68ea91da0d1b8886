/*
 * Defines a PnP-state enum with two values, 1 and 2; zero has no name.
 */
namespace Umdf.ComInterop
{
    public enum _WDF_PNP_STATE
    {
        WdfPnpStateDisabled = 1,
        WdfPnpStateDontDisplayInUI = 2
    }
}
