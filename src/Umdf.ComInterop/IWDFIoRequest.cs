/*
 * Declares both completion calls; WdfIoRequest's Complete forwards to CompleteWithInformation with
 * zero information.
 */
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWDFIoRequest
    {
        void Complete([In] int CompletionStatus);

        void CompleteWithInformation([In] int CompletionStatus, [In] uint Information);
    }
}
