/*
 * Declares the managed view of a native COM driver interface that creates devices, generic objects
 * and memory objects and reports version data. The driver members follow the five redeclared
 * object-level members in a fixed vtable order and must not be reordered. Each Create method
 * passes its callback as IUnknown and returns the new native object through an out interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Umdf.ComInterop
{
    [ComImport]
    [Guid("AD368EBE-4139-43E3-A875-69B266A9139C")]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWDFDriver : IWDFObject
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteWdfObject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AssignContext([MarshalAs(UnmanagedType.Interface), In] IObjectCleanup pCleanupCallback, [In] IntPtr pContext);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveContext(out IntPtr ppvContext);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void AcquireLock();

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void ReleaseLock();

        /// <summary>
        /// pDeviceInit goes to native code as an interface pointer, and the new device comes back
        /// wrapped as IWDFDevice. A failing HRESULT becomes a COMException, and ppDevice is then
        /// not assigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateDevice([MarshalAs(UnmanagedType.Interface), In] IWDFDeviceInitialize pDeviceInit, [MarshalAs(UnmanagedType.IUnknown), In] object pCallbackInterface, [MarshalAs(UnmanagedType.Interface)] out IWDFDevice ppDevice);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateWdfObject([MarshalAs(UnmanagedType.IUnknown), In] object pCallbackInterface, [MarshalAs(UnmanagedType.Interface), In] IWDFObject pParentObject, [MarshalAs(UnmanagedType.Interface)] out IWDFObject ppWdfObject);

        /// <summary>
        /// pBuff is passed by reference, so native code receives the address of that byte, and
        /// BufferSize gives the byte count starting there.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreatePreallocatedWdfMemory([In] ref byte pBuff, [In][ComAliasName("Umdf.ComInterop.ULONG_PTR")] uint BufferSize, [MarshalAs(UnmanagedType.IUnknown), In] object pCallbackInterface, [MarshalAs(UnmanagedType.Interface), In] IWDFObject pParentObject, [MarshalAs(UnmanagedType.Interface)] out IWDFMemory ppWdfMemory);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateWdfMemory([In][ComAliasName("Umdf.ComInterop.ULONG_PTR")] uint BufferSize, [MarshalAs(UnmanagedType.IUnknown), In] object pCallbackInterface, [MarshalAs(UnmanagedType.Interface), In] IWDFObject pParentObject, [MarshalAs(UnmanagedType.Interface)] out IWDFMemory ppWdfMemory);

        /// <summary>
        /// PreserveSig returns the native int as it is instead of turning it into an exception, so
        /// the caller must interpret it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        int IsVersionAvailable([In] ref UMDF_VERSION_DATA pMinimumVersion);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveVersionString([MarshalAs(UnmanagedType.LPWStr), Out] string pVersion, [In][Out] ref uint pdwVersionLength);
    }
}
