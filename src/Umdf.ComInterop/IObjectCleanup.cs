/*
 * Declares a COM callback that receives the IWDFObject being cleaned up, marshalled as a COM
 * interface wrapper.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    /// <summary>
    /// The Guid is the interface ID matched during QueryInterface, so changing it breaks lookup by
    /// native callers.
    /// </summary>
    [ComImport]
    [Guid("244ABE3A-ABBC-43B1-A877-F00077550E6A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IObjectCleanup
    {
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCleanup([In] [MarshalAs(UnmanagedType.Interface)] IWDFObject pWdfObject);
    }
}
