/*
 * Imports an existing IUnknown-based COM interface by its GUID; its one method takes an IWDFFile
 * object in.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("35C5F79C-6D81-4819-AA64-D6A8939D94D6")]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IFileCallbackCleanup
    {
        /// <summary>
        /// PreserveSig keeps the raw signature, so a failing HRESULT raises no exception here.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnCleanupFile([In, MarshalAs(UnmanagedType.Interface)] IWDFFile pWdfFileObject);
    }
}
