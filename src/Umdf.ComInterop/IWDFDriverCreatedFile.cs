/*
 * Declares the managed view of a native COM file interface that adds a Close method to the file
 * interface. Its slots follow IUnknown in this order: the five object-level members, then the two
 * file members, then Close. That is why every inherited member is declared again here.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Umdf.ComInterop
{
    [ComImport]
    [Guid("B7615D26-494B-47A6-B4CF-0271BCC3DA4B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IWDFDriverCreatedFile : IWDFFile, IWDFObject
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

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveFileName(
            [MarshalAs(UnmanagedType.LPWStr), Out] System.Text.StringBuilder pFileName,
            [In][Out] ref uint pdwFileNameLengthInChars);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void GetDevice([MarshalAs(UnmanagedType.Interface)] out IWDFDevice ppWdfDevice);

        /// <summary>
        /// Close sits last because it is the only slot this interface adds. As a PreserveSig void
        /// method, it drops any native status.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void Close();
    }
}
