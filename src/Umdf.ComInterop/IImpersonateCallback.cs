/*
 * Declares a COM callback interface whose single method receives an opaque context pointer as a
 * raw IntPtr.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [Guid("99B01D17-9FBD-4AA6-B16D-82DAB6A4107F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IImpersonateCallback
    {
        /// <summary>
        /// PreserveSig keeps the void signature as written, so the runtime does not treat the
        /// return as an HRESULT.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnImpersonate([In] IntPtr Context);
    }
}
