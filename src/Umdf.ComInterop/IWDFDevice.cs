/*
 * Declares the managed view of a native COM device interface, so managed code can call into it
 * through a runtime callable wrapper. Each member maps to one vtable slot in declaration order, so
 * the order of members here is a binary contract and not a style choice. Methods marked
 * PreserveSig either return the native result directly or drop it. The other methods turn a
 * failing HRESULT into a COMException. Objects it hands back, such as queues, files, requests and
 * property stores, come out as further interfaces from this namespace.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Umdf.ComInterop
{
    /// <summary>
    /// Casting a wrapper to this type makes the runtime call QueryInterface with the Guid below.
    /// InterfaceIsIUnknown means the declared slots begin right after the three IUnknown methods.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("D657FE45-460A-49C3-8219-766AE8032A80")]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IWDFDevice : IWDFObject
    {
        /// <summary>
        /// The five object-level members are repeated ahead of the device members because a .NET
        /// COM interface does not inherit its base interface's vtable slots. Dropping or reordering
        /// any of them would shift every later call to the wrong native function.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteWdfObject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AssignContext(
            [MarshalAs(UnmanagedType.Interface), In] IObjectCleanup pCleanupCallback,
            [In] IntPtr pContext);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveContext(out IntPtr ppvContext);

        /// <summary>
        /// With PreserveSig and a void return, any status the native call reports is dropped and no
        /// exception is raised; the same holds for ReleaseLock below.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void AcquireLock();

        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void ReleaseLock();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveDevicePropertyStore(
            [In] string pcwszServiceName,
            [In] _WDF_PROPERTY_STORE_RETRIEVE_FLAGS Flags,
            [MarshalAs(UnmanagedType.Interface)] out IWDFNamedPropertyStore ppPropStore,
            out _WDF_PROPERTY_STORE_DISPOSITION pDisposition);

        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void GetDriver([MarshalAs(UnmanagedType.Interface)] out IWDFDriver ppWdfDriver);

        /// <summary>
        /// The runtime sizes the native buffer from the StringBuilder's Capacity, so Capacity must
        /// be at least the count passed in pdwSizeInChars, for example 256 and 256. The count is
        /// passed by reference so native code can write a value back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveDeviceInstanceId(
            [MarshalAs(UnmanagedType.LPWStr)][Out] System.Text.StringBuilder Buffer,
            [In][Out] ref uint pdwSizeInChars);

        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void GetDefaultIoTarget(
            [MarshalAs(UnmanagedType.Interface)] out IWDFIoTarget ppWdfIoTarget);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateWdfFile(
            [MarshalAs(UnmanagedType.LPWStr), In] string pcwszFileName,
            [MarshalAs(UnmanagedType.Interface)] out IWDFDriverCreatedFile ppFile);

        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void GetDefaultIoQueue(
            [MarshalAs(UnmanagedType.Interface)] out IWDFIoQueue ppWdfIoQueue);

        /// <summary>
        /// The callback is passed as its IUnknown, so native code reaches any other interface
        /// through QueryInterface on the wrapper the runtime builds. The three int arguments are
        /// marshaled as raw 32-bit values, with no bool conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateIoQueue(
            [MarshalAs(UnmanagedType.IUnknown), In] object pCallbackInterface,
            [In] int bDefaultQueue,
            [In] _WDF_IO_QUEUE_DISPATCH_TYPE DispatchType,
            [In] int bPowerManaged,
            [In] int bAllowZeroLengthRequests,
            [MarshalAs(UnmanagedType.Interface)] out IWDFIoQueue ppIoQueue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateDeviceInterface([In] ref Guid pDeviceInterfaceGuid,
            [MarshalAs(UnmanagedType.LPWStr), In] string pReferenceString);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AssignDeviceInterfaceState(
            [In] ref Guid pDeviceInterfaceGuid,
            [MarshalAs(UnmanagedType.LPWStr), In] string pReferenceString,
            [In] int Enable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveDeviceName(
            [MarshalAs(UnmanagedType.LPWStr), Out] System.Text.StringBuilder pDeviceName,
            [In][Out] ref uint pdwDeviceNameLength);

        /// <summary>
        /// pbData is a raw address that the runtime neither pins nor copies, and cbDataSize must
        /// give its length in bytes. That memory has to stay valid for the whole call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void PostEvent(
            [In] ref Guid EventGuid,
            [In] _WDF_EVENT_TYPE EventType,
            [In] IntPtr pbData,
            [In] uint cbDataSize);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConfigureRequestDispatching(
            [MarshalAs(UnmanagedType.Interface), In] IWDFIoQueue pQueue,
            [In] _WDF_REQUEST_TYPE RequestType,
            [In] int Forward);

        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void SetPnpState([In] _WDF_PNP_STATE State, [In] _WDF_TRI_STATE Value);

        /// <summary>
        /// PreserveSig makes the native return value itself the tri-state result, instead of an
        /// HRESULT.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        _WDF_TRI_STATE GetPnpState([In] _WDF_PNP_STATE State);

        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void CommitPnpState();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateRequest(
            [MarshalAs(UnmanagedType.IUnknown), In] object pCallbackInterface,
            [MarshalAs(UnmanagedType.Interface), In] IWDFObject pParentObject,
            [MarshalAs(UnmanagedType.Interface)] out IWDFIoRequest ppRequest);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateSymbolicLink([MarshalAs(UnmanagedType.LPWStr), In] string pSymbolicLink);
    }
}
