/*
 * Three-valued setting where WdfFalse is 0, WdfTrue is 1 and WdfUseDefault is 2.
 */
namespace Umdf.ComInterop
{
    public enum _WDF_TRI_STATE
    {
        WdfUseDefault = 2,
        WdfFalse = 0,
        WdfTrue = 1,
    }
}
