/*
 * Declares the COM callback for device I/O control requests. It carries the queue, the request,
 * the control code, and the input and output buffer sizes in bytes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [Guid("C5411408-0F1E-4ED6-A412-36DD15EEE707")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IQueueCallbackDeviceIoControl
    {
        /// <summary>
        /// The two size parameters carry the ULONG_PTR alias in metadata but are declared as uint.
        /// The alias only annotates them and does not change how they are marshalled.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDeviceIoControl(
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFIoQueue pWdfQueue,
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFIoRequest pWdfRequest,
            [In] uint ControlCode,
            [In] [ComAliasName("PocketPCUMDFDriverLib.ULONG_PTR")] uint InputBufferSizeInBytes,
            [In] [ComAliasName("PocketPCUMDFDriverLib.ULONG_PTR")] uint OutputBufferSizeInBytes);
    }
}
