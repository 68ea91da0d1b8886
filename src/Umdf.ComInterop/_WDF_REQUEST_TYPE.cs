/*
 * Request kinds numbered implicitly in declaration order, so WdfRequestUndefined is 0,
 * WdfRequestInternalIoctl is 9 and WdfRequestMaximum is 11.
 */
namespace Umdf.ComInterop
{
    public enum _WDF_REQUEST_TYPE
    {
        WdfRequestUndefined,
        WdfRequestCreate,
        WdfRequestCleanup,
        WdfRequestRead,
        WdfRequestWrite,
        WdfRequestDeviceIoControl,
        WdfRequestClose,
        WdfRequestUsb,
        WdfRequestOther,
        WdfRequestInternalIoctl,
        WdfRequestTypeNoFormat,
        WdfRequestMaximum
    }
}
