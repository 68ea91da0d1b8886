/*
 * Declares the COM callback for a create-file request, handing over the queue, the request and the
 * file object as COM interface wrappers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [Guid("7D8899F0-8DA9-435F-983C-7E17D4356997")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IQueueCallbackCreate
    {
        /// <summary>
        /// Arguments are passed positionally through the vtable slot, so the parameter order must
        /// match the native method exactly.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCreateFile(
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFIoQueue pWdfQueue,
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFIoRequest pWdfRequest,
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFFile pWdfFileObject);
    }
}
