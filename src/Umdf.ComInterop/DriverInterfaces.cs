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

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnDeinitialize([In, MarshalAs(UnmanagedType.Interface)] IWDFDriver pWdfDriver);
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("35C5F79C-6D81-4819-AA64-D6A8939D94D6")]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IFileCallbackCleanup
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnCleanupFile([In, MarshalAs(UnmanagedType.Interface)] IWDFFile pWdfFileObject);
    }

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("C28FD731-F3F1-4573-97DC-620F72D013A6")]
    public interface IFileCallbackClose
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnCloseFile([In, MarshalAs(UnmanagedType.Interface)] IWDFFile pWdfFileObject);
    }
}
