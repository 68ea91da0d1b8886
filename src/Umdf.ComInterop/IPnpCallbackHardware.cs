/*
 * Declares a COM callback pair that receives the device interface when hardware is prepared and
 * when it is released. The two methods occupy consecutive vtable slots in declaration order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [Guid("51433BD3-C7C1-4BD8-B4C1-AB1E034626CC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IPnpCallbackHardware
    {
        /// <summary>
        /// Without PreserveSig, the void return stands for an HRESULT, so a failure on either side
        /// crosses the boundary as an exception or a failing result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnPrepareHardware([In] [MarshalAs(UnmanagedType.Interface)] IWDFDevice pWdfDevice);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnReleaseHardware([In] [MarshalAs(UnmanagedType.Interface)] IWDFDevice pWdfDevice);
    }
}
