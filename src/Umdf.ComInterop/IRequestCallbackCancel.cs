/*
 * Declares the COM callback invoked to cancel an I/O request, receiving only the request being
 * cancelled.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [Guid("4E9F1A77-4587-4235-81C4-E6D24545A656")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IRequestCallbackCancel
    {
        /// <summary>
        /// The request arrives as a runtime-callable wrapper over the native interface pointer.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCancel([In] [MarshalAs(UnmanagedType.Interface)] IWDFIoRequest pWdfRequest);
    }
}
