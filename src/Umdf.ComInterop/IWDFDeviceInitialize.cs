/*
 * Declares the managed view of a native COM interface used to set device options. It derives from
 * no other interface here, so its slots start straight after IUnknown.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("74CC381C-0871-43C1-878B-3F7C9D16933D")]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IWDFDeviceInitialize
    {
        /// <summary>
        /// Most setters here carry PreserveSig with a void return, so a failing native status is
        /// lost silently. Only the two Retrieve methods raise a COMException.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig]
        void SetFilter();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig]
        void SetLockingConstraint([In] _WDF_CALLBACK_CONSTRAINT LockType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveDevicePropertyStore(
            [In] ref ushort pcwszServiceName,
            [In] _WDF_PROPERTY_STORE_RETRIEVE_FLAGS Flags,
            [MarshalAs(UnmanagedType.Interface)] out IWDFNamedPropertyStore ppPropStore,
            out _WDF_PROPERTY_STORE_DISPOSITION pDisposition);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig]
        void SetPowerPolicyOwnership([In] int fTrue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig]
        void AutoForwardCreateCleanupClose([In] _WDF_TRI_STATE State);

        /// <summary>
        /// Set the StringBuilder's Capacity to at least pdwSizeInChars, because the marshaler
        /// allocates the native buffer from Capacity and copies the text back after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveDeviceInstanceId(
            [MarshalAs(UnmanagedType.LPWStr), Out] System.Text.StringBuilder Buffer,
            [In][Out] ref uint pdwSizeInChars);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig]
        void SetPnpCapability([In] _WDF_PNP_CAPABILITY Capability, [In] _WDF_TRI_STATE Value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig]
        _WDF_TRI_STATE GetPnpCapability([In] _WDF_PNP_CAPABILITY Capability);
    }
}
