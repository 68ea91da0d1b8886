/*
 * Declares the COM callback interface, under its fixed IID, through which the native UMDF host
 * hands a managed driver its IWDFDriver at initialization, at device add (with an
 * IWDFDeviceInitialize) and at deinitialization.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    [Guid("1BEC7499-8881-4F2B-B01C-A1A907304AFC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDriverEntry
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnInitialize([In, MarshalAs(UnmanagedType.Interface)] IWDFDriver pWdfDriver);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDeviceAdd([In, MarshalAs(UnmanagedType.Interface)] IWDFDriver pWdfDriver,
                         [In, MarshalAs(UnmanagedType.Interface)] IWDFDeviceInitialize pWdfDeviceInit);

        /// <summary>
        /// PreserveSig stops the runtime from turning a failing native HRESULT into an exception
        /// for this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnDeinitialize([In, MarshalAs(UnmanagedType.Interface)] IWDFDriver pWdfDriver);
    }
}
