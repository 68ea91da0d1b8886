/*
 * Declares the COM callback for write requests, giving the queue, the request and the number of
 * bytes the caller wants written.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [Guid("4888CBC5-3FA2-4EA3-89A3-C20ED6E04778")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IQueueCallbackWrite
    {
        /// <summary>
        /// The ULONG_PTR alias on the byte count is metadata only, so the value arrives as a uint,
        /// just as in OnRead.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnWrite(
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFIoQueue pWdfQueue,
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFIoRequest pWdfRequest,
            [In] [ComAliasName("PocketPCUMDFDriverLib.ULONG_PTR")] uint NumOfBytesToWrite);
    }
}
