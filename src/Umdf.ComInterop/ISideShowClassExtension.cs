/*
 * Declares a COM interface with setup, teardown and I/O-control entry points. Initialize takes raw
 * IUnknown pointers, Uninitialize takes the device as a marshalled object, and OnProcessIoControl
 * reports bytes written through an out parameter.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [Guid("27E78451-41C1-47FD-A50D-4D3E97D35B30")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISideShowClassExtension
    {
        /// <summary>
        /// Both IUnknown pointers are raw IntPtr values, so the runtime does no AddRef or Release
        /// on them here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Initialize(
            [In] IntPtr pWdfDeviceUnknown,
            [In] IntPtr pSideShowDriverUnknown);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Uninitialize(
            [In] [MarshalAs(UnmanagedType.IUnknown)] object pWdfDeviceUnknown);

        /// <summary>
        /// Without PreserveSig, the void return stands for an HRESULT, and the implementation sets
        /// pcbWritten to the byte count it wrote. The queue and request parameters marshal as COM
        /// interfaces by default, without explicit MarshalAs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProcessIoControl(
            [In] IWDFIoQueue pWdfQueue,
            [In] IWDFIoRequest pWdfRequest,
            [In] uint ControlCode,
            [In] [ComAliasName("ExampleLib.ULONG_PTR")] uint InputBufferSizeInBytes,
            [In] [ComAliasName("ExampleLib.ULONG_PTR")] uint OutputBufferSizeInBytes,
            out uint pcbWritten);
    }
}
