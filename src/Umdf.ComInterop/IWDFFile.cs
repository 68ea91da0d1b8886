/*
 * Declares the managed view of a native COM file interface. It redeclares the five object-level
 * members before its own two so that the vtable slots line up.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Umdf.ComInterop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("CC8FE04B-FE8B-4245-AFD6-C31BC830C791")]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IWDFFile : IWDFObject
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteWdfObject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AssignContext(
            [MarshalAs(UnmanagedType.Interface), In] IObjectCleanup pCleanupCallback,
            [In] IntPtr pContext);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveContext(out IntPtr ppvContext);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void AcquireLock();

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void ReleaseLock();

        /// <summary>
        /// Give the StringBuilder a Capacity of at least the value in pdwFileNameLengthInChars,
        /// because the marshaler sizes the native buffer from Capacity and copies the text back
        /// after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveFileName(
            [MarshalAs(UnmanagedType.LPWStr)][Out] System.Text.StringBuilder pFileName,
            [In][Out] ref uint pdwFileNameLengthInChars);

        /// <summary>
        /// The device comes back wrapped as IWDFDevice. Because of PreserveSig, no exception is
        /// raised even if the call fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void GetDevice([MarshalAs(UnmanagedType.Interface)] out IWDFDevice ppWdfDevice);
    }
}
