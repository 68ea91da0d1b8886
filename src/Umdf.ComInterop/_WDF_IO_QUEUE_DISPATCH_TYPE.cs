/*
 * Defines a dispatch-type enum with one value, WdfIoQueueDispatchSequential as 1; zero has no
 * name.
 */
namespace Umdf.ComInterop
{
    public enum _WDF_IO_QUEUE_DISPATCH_TYPE
    {
        WdfIoQueueDispatchSequential = 1
    }
}
