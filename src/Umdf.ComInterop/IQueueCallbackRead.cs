/*
 * Declares the COM callback for read requests, giving the queue, the request and the number of
 * bytes the caller asked to read.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [Guid("C3072620-1DA6-48FB-B4FE-ED652B16AEB2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IQueueCallbackRead
    {
        /// <summary>
        /// Members follow IUnknown's three methods in the vtable, so OnRead occupies the
        /// interface's first own slot.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRead(
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFIoQueue pWdfQueue,
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFIoRequest pWdfRequest,
            [In] [ComAliasName("PocketPCUMDFDriverLib.ULONG_PTR")] uint NumOfBytesToRead);
    }
}
