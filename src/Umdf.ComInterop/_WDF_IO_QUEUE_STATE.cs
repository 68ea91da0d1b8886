/*
 * Enum declaring no named members; any value is an unnamed integer.
 */
namespace Umdf.ComInterop
{
    public enum _WDF_IO_QUEUE_STATE
    {
    }
}
