/*
 * Declares the COM callback told of a queue state change, receiving the queue and its new state as
 * a _WDF_IO_QUEUE_STATE value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [Guid("E7ECE381-7CB1-468A-BC43-ABD5948FFC75")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IQueueCallbackStateChange
    {
        /// <summary>
        /// QueueState is passed by value as the enum's underlying integer, so the managed enum
        /// values must match the native ones.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnStateChange(
            [In] [MarshalAs(UnmanagedType.Interface)] IWDFIoQueue pWdfQueue,
            [In] _WDF_IO_QUEUE_STATE QueueState);
    }
}
