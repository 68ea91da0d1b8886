/*
 * Defines an event-type enum with one value, WdfEventBroadcast as 1; zero has no name.
 */
namespace Umdf.ComInterop
{
    public enum _WDF_EVENT_TYPE
    {
        WdfEventBroadcast = 1
    }
}
