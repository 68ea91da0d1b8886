// Stand-in for the UMDF host's device object (IWDFDevice). It keeps the I/O
// queue's callback object, hands out a property store, keeps each PnP state,
// and keeps each event that the driver posts to Windows (its GUID and a copy
// of its data) and raises EventPosted for it. Windows' SideShow class
// extension finds the device here. The members no code calls throw.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    /// <summary>
    /// An event that the driver posted to Windows.
    /// </summary>
    public class PostedEventArgs : EventArgs
    {
        private Guid _eventId;
        private byte[] _data;

        /// <summary>
        /// Initializes a new instance of the <see cref="PostedEventArgs"/> class.
        /// </summary>
        public PostedEventArgs(Guid eventId, byte[] data)
        {
            _eventId = eventId;
            _data = data;
        }

        /// <summary>
        /// Gets the GUID of the event.
        /// </summary>
        public Guid EventId
        {
            get { return _eventId; }
        }

        /// <summary>
        /// Gets the event's data.
        /// </summary>
        public byte[] Data
        {
            get { return _data; }
        }
    }

    /// <summary>
    /// Plain stand-in for the UMDF device object.
    /// </summary>
    public class WdfDevice : IWDFDevice
    {
        private class PropertyStore : IWDFNamedPropertyStore
        {
        }

        private object _queueCallback;
        private SideShowClassExtension _classExtension;
        private Dictionary<_WDF_PNP_STATE, _WDF_TRI_STATE> _pnpStates = new Dictionary<_WDF_PNP_STATE, _WDF_TRI_STATE>();
        private List<PostedEventArgs> _postedEvents = new List<PostedEventArgs>();

        /// <summary>
        /// Raised for each event that the driver posts.
        /// </summary>
        public event EventHandler<PostedEventArgs> EventPosted;

        /// <summary>
        /// Gets the callback object of the I/O queue that the driver created.
        /// </summary>
        public object QueueCallback
        {
            get { return _queueCallback; }
        }

        /// <summary>
        /// Gets or sets the SideShow class extension that serves this device.
        /// </summary>
        public SideShowClassExtension ClassExtension
        {
            get { return _classExtension; }
            set { _classExtension = value; }
        }

        /// <summary>
        /// Gets the events posted so far, oldest first.
        /// </summary>
        public PostedEventArgs[] PostedEvents
        {
            get
            {
                lock (_postedEvents)
                {
                    return _postedEvents.ToArray();
                }
            }
        }

        /// <summary>
        /// Keeps the queue's callback object.
        /// </summary>
        public void CreateIoQueue(object pCallbackInterface, int bDefaultQueue, _WDF_IO_QUEUE_DISPATCH_TYPE DispatchType,
            int bPowerManaged, int bAllowZeroLengthRequests, out IWDFIoQueue ppIoQueue)
        {
            // The queue handed back is always null, unlike UMDF, which returns the queue it
            // created.
            _queueCallback = pCallbackInterface;
            ppIoQueue = null;
        }

        /// <summary>
        /// Hands out a property store.
        /// </summary>
        public void RetrieveDevicePropertyStore(string pcwszServiceName, _WDF_PROPERTY_STORE_RETRIEVE_FLAGS Flags,
            out IWDFNamedPropertyStore ppPropStore, out _WDF_PROPERTY_STORE_DISPOSITION pDisposition)
        {
            // Hands out a new store with no properties on every call and ignores the name and
            // flags. UMDF opens the device's own store instead.
            ppPropStore = new PropertyStore();
            pDisposition = default(_WDF_PROPERTY_STORE_DISPOSITION);
        }

        /// <summary>
        /// Keeps a PnP state.
        /// </summary>
        public void SetPnpState(_WDF_PNP_STATE State, _WDF_TRI_STATE Value)
        {
            _pnpStates[State] = Value;
        }

        /// <summary>
        /// Gives back a PnP state; one never set is WdfUseDefault.
        /// </summary>
        public _WDF_TRI_STATE GetPnpState(_WDF_PNP_STATE State)
        {
            _WDF_TRI_STATE value;
            return _pnpStates.TryGetValue(State, out value) ? value : _WDF_TRI_STATE.WdfUseDefault;
        }

        /// <summary>
        /// Keeps the event with a copy of its data and raises EventPosted.
        /// </summary>
        public void PostEvent(ref Guid EventGuid, _WDF_EVENT_TYPE EventType, IntPtr pbData, uint cbDataSize)
        {
            byte[] data = new byte[cbDataSize];
            Marshal.Copy(pbData, data, 0, (int)cbDataSize);
            PostedEventArgs posted = new PostedEventArgs(EventGuid, data);
            lock (_postedEvents)
            {
                _postedEvents.Add(posted);
            }
            if (EventPosted != null)
            {
                EventPosted(this, posted);
            }
        }

        /// <summary>Not supported by the stand-in.</summary>
        public void DeleteWdfObject() { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void AssignContext(IObjectCleanup pCleanupCallback, IntPtr pContext) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void RetrieveContext(out IntPtr ppvContext) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void AcquireLock() { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void ReleaseLock() { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void GetDriver(out IWDFDriver ppWdfDriver) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void RetrieveDeviceInstanceId(System.Text.StringBuilder Buffer, ref uint pdwSizeInChars) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void GetDefaultIoTarget(out IWDFIoTarget ppWdfIoTarget) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void CreateWdfFile(string pcwszFileName, out IWDFDriverCreatedFile ppFile) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void GetDefaultIoQueue(out IWDFIoQueue ppWdfIoQueue) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void CreateDeviceInterface(ref Guid pDeviceInterfaceGuid, string pReferenceString) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void AssignDeviceInterfaceState(ref Guid pDeviceInterfaceGuid, string pReferenceString, int Enable) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void RetrieveDeviceName(System.Text.StringBuilder pDeviceName, ref uint pdwDeviceNameLength) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void ConfigureRequestDispatching(IWDFIoQueue pQueue, _WDF_REQUEST_TYPE RequestType, int Forward) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void CommitPnpState() { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void CreateRequest(object pCallbackInterface, IWDFObject pParentObject, out IWDFIoRequest ppRequest) { throw new NotSupportedException(); }
        /// <summary>Not supported by the stand-in.</summary>
        public void CreateSymbolicLink(string pSymbolicLink) { throw new NotSupportedException(); }
    }
}
