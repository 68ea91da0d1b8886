/*
 * Declares the COM callback for request completion. It passes the request, the I/O target it was
 * sent to, its completion parameters and a context pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [Guid("8A7CC8CB-CEB2-46F6-9851-77BD347A15C2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IRequestCallbackRequestCompletion
    {
        /// <summary>
        /// pContext stays a raw IntPtr, so the interop layer neither marshals nor tracks what it
        /// points to.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCompletion(
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFIoRequest pWdfRequest,
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFIoTarget pIoTarget,
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFRequestCompletionParams pParams,
            [In] IntPtr pContext);
    }
}
