namespace Umdf.ComInterop
{
    public enum _WDF_TRI_STATE
    {
        WdfUseDefault,
        WdfFalse,
        WdfTrue,
    }
}
