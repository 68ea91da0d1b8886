/*
 * Imports an existing IUnknown-based COM interface by its GUID; its one method takes an IWDFFile
 * object in.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("C28FD731-F3F1-4573-97DC-620F72D013A6")]
    public interface IFileCallbackClose
    {
        /// <summary>
        /// PreserveSig keeps the raw signature, so a failing HRESULT raises no exception here.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnCloseFile([In, MarshalAs(UnmanagedType.Interface)] IWDFFile pWdfFileObject);
    }
}
