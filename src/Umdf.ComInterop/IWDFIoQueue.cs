/*
 * Declares the managed view of a native COM I/O queue interface covering dispatch setup, state
 * queries, request retrieval, and stopping, draining or purging the queue. Its slots follow
 * IUnknown as the five object-level members and then the queue members, in this exact order. Stop,
 * Drain and Purge each take a state-change callback object, while their Synchronously counterparts
 * take none.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("AE1162B9-8B11-4714-993D-93DC48CC9E8A")]
    [TypeLibType(TypeLibTypeFlags.FRestricted)]
    public interface IWDFIoQueue : IWDFObject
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

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void GetDevice([MarshalAs(UnmanagedType.Interface)] out IWDFDevice ppWdfDevice);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConfigureRequestDispatching(
            [In] _WDF_REQUEST_TYPE RequestType,
            [In] int Forward);

        /// <summary>
        /// The queue state is the native return value, and the two counts arrive through out
        /// parameters as unsigned 32-bit values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        _WDF_IO_QUEUE_STATE GetState(out uint pulNumOfRequestsInQueue, out uint pulNumOfRequestsInDriver);

        /// <summary>
        /// Without PreserveSig, a failing HRESULT makes this call throw a COMException instead of
        /// returning a request.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveNextRequest([MarshalAs(UnmanagedType.Interface)] out IWDFIoRequest ppRequest);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrieveNextRequestByFileObject(
            [MarshalAs(UnmanagedType.Interface), In] IWDFFile pFile,
            [MarshalAs(UnmanagedType.Interface)] out IWDFIoRequest ppRequest);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void Start();

        /// <summary>
        /// pStopComplete is passed as a COM interface, so the managed object must implement
        /// IQueueCallbackStateChange, and the runtime exposes it through a COM callable wrapper.
        /// The same holds for Drain and Purge.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void Stop([MarshalAs(UnmanagedType.Interface), In] IQueueCallbackStateChange pStopComplete);

        /// <summary>
        /// Like the other state changes here, this method is PreserveSig with a void return, so no
        /// failure reaches managed code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void StopSynchronously();

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void Drain([MarshalAs(UnmanagedType.Interface), In] IQueueCallbackStateChange pDrainComplete);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void DrainSynchronously();

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void Purge([MarshalAs(UnmanagedType.Interface), In] IQueueCallbackStateChange pPurgeComplete);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [PreserveSig]
        void PurgeSynchronously();
    }
}
