using System;
using System.Collections.Generic;
using Umdf.ComInterop;
using System.Runtime.InteropServices;
using Umdf.SideShow.Events;
using Umdf.SideShow.Contents;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Principal;
using System.Drawing;

namespace Umdf.SideShow
{
    /// <summary>
    /// Basic Sideshow Driver
    /// </summary>
    [Guid("DFB08ACD-4D9C-4324-830E-83E95F216CFD")]
    [ComVisible(true)]
    public abstract class SideShowDriver : ISideShowDriver, ISideShowDriverInitialize
    {
        private string _name;
        private string _manufacturer;
        private string _version;
        private DateTime _time;
        private bool _userStateAvailable;
        private string _shortTimeFormat;
        private string _longTimeFormat;
        private string _shortDateFormat;
        private string _longDateFormat;
        private string _language;

        private List<SideShowApplication> _applications;
        private List<Guid> _supportedEndpoints;

        private bool _notificationsEnabled;

        /// <summary>
        /// Guards _applications and the content and notification calls made on its items. The
        /// scalar settings are assigned without it.
        /// </summary>
        private object _lockObject = new object();

        private IWDFNamedPropertyStore _propertyStore;
        private SecurityIdentifier _user;
        private ISideShowDevice _device;

        /// <summary>
        /// Basic Sideshow Driver Constructor
        /// </summary>
        protected SideShowDriver()
        {
            _applications = new List<SideShowApplication>();
            // The interactive-user SID is the default until OnSetCurrentUser supplies one.
            _user = new SecurityIdentifier(WellKnownSidType.InteractiveSid, null);

            // GetType() returns the concrete subclass, so the attributes read are those on the
            // derived driver. Inherit=false ignores attributes declared on base classes.
            InitializeMetaData();
        }

        /// <summary>
        /// Initialize Meta Data of the driver
        /// </summary>
        private void InitializeMetaData()
        {
            if (this.GetType().IsDefined(typeof(SideShowDeviceMetadataAttribute), false))
            {
                SideShowDeviceMetadataAttribute info = (SideShowDeviceMetadataAttribute)this.GetType().GetCustomAttributes(typeof(SideShowDeviceMetadataAttribute), false)[0];

                _name = info.Name;
                _manufacturer = info.Manufacturer;
                _version = info.Version;
            }
            else
            {
                // Fallback values used when the subclass has no SideShowDeviceMetadataAttribute.
                _name = "Unknown device";
                _manufacturer = "Unknown manufacturer";
                _version = "1.0";
            }

            _supportedEndpoints = new List<Guid>();
            // One endpoint per attribute instance, in the order reflection returns them. If
            // reading throws, the endpoints added before the exception are kept.
            if (this.GetType().IsDefined(typeof(SideShowSupportedEndpointAttribute), false))
            {
                try
                {
                    foreach (SideShowSupportedEndpointAttribute info in this.GetType().GetCustomAttributes(typeof(SideShowSupportedEndpointAttribute), false))
                        _supportedEndpoints.Add(info.EndpointId);
                }
                catch (Exception)
                {

                }
            }
        }

        #region Public Properties

        /// <summary>
        /// Name Property of Sideshow Driver
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Manufacturer Property of Sideshow Driver
        /// </summary>
        public string Manufacturer
        {
            get
            {
                return _manufacturer;
            }
        }

        /// <summary>
        /// Version Property of Sideshow Driver
        /// </summary>
        public string Version
        {
            get
            {
                return _version;
            }
        }

        /// <summary>
        /// Time Property of Sideshow Driver
        /// </summary>
        public DateTime Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
            }
        }

        /// <summary>
        /// ShortTimeFormat Property of Sideshow Driver
        /// </summary>
        public string ShortTimeFormat
        {
            get
            {
                return _shortTimeFormat;
            }
            set
            {
                _shortTimeFormat = value;
            }
        }

        /// <summary>
        /// LongTimeFormat Property of Sideshow Driver
        /// </summary>
        public string LongTimeFormat
        {
            get
            {
                return _longTimeFormat;
            }
            set
            {
                _longTimeFormat = value;
            }
        }

        /// <summary>
        /// ShortDateFormat Property of Sideshow Driver
        /// </summary>
        public string ShortDateFormat
        {
            get
            {
                return _shortDateFormat;
            }
            set
            {
                _shortDateFormat = value;
            }

        }


        /// <summary>
        /// LongDateFormat Property of Sideshow Driver
        /// </summary>
        public string LongDateFormat
        {
            get
            {
                return _longDateFormat;
            }
            set
            {
                _longDateFormat = value;
            }

        }

        /// <summary>
        /// Language Property of Sideshow Driver
        /// </summary>
        public string Language
        {
            get
            {
                return _language;
            }
            set
            {
                _language = value;
            }
        }

        /// <summary>
        /// UserStateAvailable Property of Sideshow Driver
        /// </summary>
        public bool UserStateAvailable
        {
            get
            {
                return _userStateAvailable;
            }

            set
            {
                _userStateAvailable = value;
            }
        }

        /// <summary>
        /// SupportedEndpoints Property of Sideshow Driver
        /// </summary>
        public List<Guid> SupportedEndpoints
        {
            get
            {
                // Returns a copy, so callers cannot change the set reported to the platform.
                return new List<Guid>(_supportedEndpoints);
            }
        }

        /// <summary>
        /// Applications Property of Sideshow Driver
        /// </summary>
        public IList<SideShowApplication> Applications
        {
            get
            {
                // Returns the live list, not a copy. OnSetApplicationOrder clears this instance
                // and swaps in a new one, so a reference held from before a reorder ends up empty.
                return _applications;
            }
        }

        #endregion

        #region Protected Methods

        protected virtual void OnAddApplication(SideShowApplication app)
        {
        }

        protected virtual void OnRemoveApplication(SideShowApplication app)
        {
        }

        protected virtual void OnAddContent(SideShowApplication application, SideShowEndpoint sideShowEndpoint, Content newContent)
        {
        }

        protected virtual void OnRemoveContent(SideShowApplication application, SideShowEndpoint sideShowEndpoint, Content removedContent)
        {
        }

        protected virtual bool Initialize()
        {
            return true;
        }

        protected virtual void Deinitialize()
        {
        }

        protected virtual void OnError(Guid applicationId, Guid endpointId, uint contentId)
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// Posts given event from side show driver to the device. Driver uses the event 
        /// to notify device of an external event
        /// </summary>
        /// <param name="e">The event to be posted</param>
        public void PostEvent(SideShowEvent e)
        {
            // Requires ISideShowDriverInitialize.Initialize to have run first, since that is where
            // _device is assigned.
            _device.PostEvent(e);
        }

        #endregion
        #region ISideShowDriver Members

        /// <summary>
        /// IWDF Callback OnGetDeviceName
        /// </summary>
        /// <param name="ppwszName">Output device name</param>
        void ISideShowDriver.OnGetDeviceName(out string ppwszName)
        {
            ppwszName = _name;
        }

        /// <summary>
        /// IWDF Callback OnGetDeviceManufacturer
        /// </summary>
        /// <param name="ppwszManufacturer">Output manufacturer</param>
        void ISideShowDriver.OnGetDeviceManufacturer(out string ppwszManufacturer)
        {
            ppwszManufacturer = _manufacturer;
        }

        /// <summary>
        /// IWDF Callback OnGetDeviceFirmwareVersion
        /// </summary>
        /// <param name="ppwszVersion">Output version</param>
        void ISideShowDriver.OnGetDeviceFirmwareVersion(out string ppwszVersion)
        {
            ppwszVersion = _version;
        }

        /// <summary>
        /// IWDF Callback OnSetTime
        /// </summary>
        /// <param name="FileTime">Input filetime</param>
        void ISideShowDriver.OnSetTime(System.Runtime.InteropServices.ComTypes.FILETIME FileTime)
        {
            // FILETIME splits a 64-bit count of 100-ns ticks into two 32-bit halves. The low half
            // goes through uint so a set top bit does not sign-extend. Example: high 1 and low
            // 0xFFFFFFFF give 4294967296 + 4294967295 = 8589934591; without the uint cast the
            // result is 4294967295.
            long filetime = ((long)FileTime.dwHighDateTime << 32) + (long)(uint)FileTime.dwLowDateTime;
            // FromFileTime converts to local time. It throws ArgumentOutOfRangeException for
            // negative or out-of-range values.
            _time = DateTime.FromFileTime(filetime);
        }

        /// <summary>
        /// IWDF Callback OnSetTimeZone
        /// </summary>
        /// <param name="pTimeZoneInformation">Input timezoneinformation</param>
        void ISideShowDriver.OnSetTimeZone(ref SideShowTimeZoneInformation pTimeZoneInformation)
        {
        }

        /// <summary>
        /// IWDF Callback OnSetCurrentUser
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        void ISideShowDriver.OnSetCurrentUser(IntPtr pUserSid)
        {
            _user = new SecurityIdentifier(pUserSid);
        }

        /// <summary>
        /// IWDF Callback OnGetCurrentUser
        /// </summary>
        /// <param name="ppUserSid">Output user sid</param>
        void ISideShowDriver.OnGetCurrentUser(out IntPtr ppUserSid)
        {
            if (_user != null)
            {
                // The SID is flattened into its binary form so it can be copied into native
                // memory.
                byte[] data = new byte[_user.BinaryLength];

                _user.GetBinaryForm(data, 0);

                // The CoTaskMem block passes to the caller, which frees it with CoTaskMemFree.
                ppUserSid = Marshal.AllocCoTaskMem(data.Length);

                Marshal.Copy(data, 0, ppUserSid, data.Length);
            }
            else
            {
                ppUserSid = IntPtr.Zero;
            }
        }

        /// <summary>
        /// IWDF Callback OnSetUserState
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="state">Input new userstate</param>
        void ISideShowDriver.OnSetUserState(IntPtr pUserSid, Umdf.ComInterop.UserState state)
        {
            // Any state other than Available counts as unavailable.
            _userStateAvailable = (state == Umdf.ComInterop.UserState.Available);
        }

        /// <summary>
        /// IWDF Callback OnSetShortDateFormat
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="pwszDateFormat">Input new dateformat</param>
        void ISideShowDriver.OnSetShortDateFormat(IntPtr pUserSid, string pwszDateFormat)
        {
            // pUserSid is not consulted here or in the other format and language setters; the
            // latest value applies whichever user sent it.
            _shortDateFormat = pwszDateFormat;
        }

        /// <summary>
        /// IWDF Callback OnSetLongDateFormat
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="pwszDateFormat">Input new dateformat</param>
        void ISideShowDriver.OnSetLongDateFormat(IntPtr pUserSid, string pwszDateFormat)
        {
            _longDateFormat = pwszDateFormat;
        }

        /// <summary>
        /// IWDF Callback OnSetShortTimeFormat
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="pwszTimeFormat">Input new timeformat</param>
        void ISideShowDriver.OnSetShortTimeFormat(IntPtr pUserSid, string pwszTimeFormat)
        {
            _shortTimeFormat = pwszTimeFormat;
        }

        /// <summary>
        /// IWDF Callback OnSetLongTimeFormat
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="pwszTimeFormat">Input new time format</param>
        void ISideShowDriver.OnSetLongTimeFormat(IntPtr pUserSid, string pwszTimeFormat)
        {
            _longTimeFormat = pwszTimeFormat;
        }


        /// <summary>
        /// IWDF Callback OnSetLanguage
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="pwszLanguage">Input new language</param>
        void ISideShowDriver.OnSetLanguage(IntPtr pUserSid, string pwszLanguage)
        {
            _language = pwszLanguage;
        }

        /// <summary>
        /// IWDF Callback OnGetDeviceEndpoints
        /// </summary>
        /// <param name="rgEndpoints">Output endpoints to be pasted</param>
        /// <param name="pcEndpoints">amount of endpoints to be pasted to the device</param>
        void ISideShowDriver.OnGetDeviceEndpoints(out IntPtr rgEndpoints, out uint pcEndpoints)
        {
            // The GUIDs are laid end to end in one CoTaskMem block owned by the caller. Each is
            // Marshal.SizeOf(Guid) = 16 bytes, so three endpoints take 48 bytes.
            Guid[] arrEndpoints = _supportedEndpoints.ToArray();
            rgEndpoints = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Guid)) * _supportedEndpoints.Count);
            IntPtr current = rgEndpoints;

            for (int i = 0; i < _supportedEndpoints.Count; i++)
            {
                Marshal.StructureToPtr(arrEndpoints[i], current, false);

                // Advances with Int64 arithmetic so the pointer is not truncated on 64-bit
                // processes.
                current = new IntPtr(current.ToInt64() + Marshal.SizeOf(typeof(Guid)));
            }

            pcEndpoints = (uint)_supportedEndpoints.Count;
        }

        /// <summary>
        /// IWDF Callback OnGetDeviceCapabilities
        /// </summary>
        /// <param name="pKey">Input property key</param>
        /// <param name="pvValue">Out capability</param>
        void ISideShowDriver.OnGetDeviceCapabilities(ref PropertyKey pKey, out PropVariant pvValue)
        {
            pvValue = new PropVariant();
            // Every capability key gets VT_NULL; the requested key is not examined.
            pvValue.vt = (short)VarEnum.VT_NULL;
        }

        /// <summary>
        /// IWDF Callback OnGetPreEnabledApplications
        /// </summary>
        /// <param name="ppApplicationIds">Output application ids that are pre-enabled</param>
        /// <param name="ppEndpointIds">Outputg endpoints ids for pre-enabled applications</param>
        /// <param name="pcApplications">Input amount of pre-enabled applications</param>
        void ISideShowDriver.OnGetPreEnabledApplications(out IntPtr ppApplicationIds, out IntPtr ppEndpointIds, out uint pcApplications)
        {
            // Reports no pre-enabled applications: null arrays with a count of zero.
            ppApplicationIds = IntPtr.Zero;
            ppEndpointIds = IntPtr.Zero;
            pcApplications = 0;
        }

        /// <summary>
        /// IWDF Callback OnSetApplicationOrder
        /// </summary>
        /// <param name="pApplicationIds">Input application ids of the new application order</param>
        /// <param name="cApplicationIds">Input amount of applications</param>
        void ISideShowDriver.OnSetApplicationOrder(System.Guid[] pApplicationIds, uint cApplicationIds)
        {
            lock (_lockObject)
            {
                // Builds the new order from the given ids. Ids with no matching application are
                // dropped, and applications not named are removed without OnRemoveApplication. A
                // repeated id adds the same application twice. The length comes from the array,
                // not cApplicationIds.
                List<SideShowApplication> applications = new List<SideShowApplication>(pApplicationIds.Length);

                foreach (Guid g in pApplicationIds)
                {
                    SideShowApplication app = _applications.Find((SideShowApplication a) => { return a.Id == g; });
                    if (app != null)
                    {
                        applications.Add(app);
                    }
                }

                // Clears the old list instance before replacing it, so earlier references obtained
                // through Applications become empty.
                _applications.Clear();
                _applications = applications;
            }
        }

        /// <summary>
        /// IWDF Callback OnGetApplicationOrder
        /// </summary>
        /// <param name="ppApplicationIds">Output current applications ids</param>
        /// <param name="pcApplicationIds">Output current amount of applications</param>
        void ISideShowDriver.OnGetApplicationOrder(out IntPtr ppApplicationIds, out uint pcApplicationIds)
        {
            lock (_lockObject)
            {
                // Same 16-bytes-per-GUID layout as the endpoint list. Both are done under the lock
                // so the count matches the data written.
                ppApplicationIds = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Guid)) * _applications.Count);
                IntPtr current = ppApplicationIds;

                for (int i = 0; i < _applications.Count; i++)
                {
                    Marshal.StructureToPtr(_applications[i].Id, current, false);

                    current = new IntPtr(current.ToInt64() + Marshal.SizeOf(typeof(Guid)));
                }

                pcApplicationIds = (uint)_applications.Count;
            }
        }

        /// <summary>
        /// IWDF Callback OnAddApplication
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="ApplicationId">Input application Id</param>
        /// <param name="EndPointId">Input endpoint Id</param>
        /// <param name="pcwszName">Input name of the application</param>
        /// <param name="dwCachePolicy">Input caching policy of the application</param>
        /// <param name="dwOnlineOnly">Deprecated, no longer used</param>
        /// <param name="pbLargeIcon">Array of bytes containing large icon</param>
        /// <param name="cbLargeIcon">Input length of large icon array</param>
        /// <param name="pbMediumIcon">Array of bytes containing medium icon</param>
        /// <param name="cbMediumIcon">Input length of medium icon array</param>
        /// <param name="pbSmallIcon">Array of bytes containing small icon</param>
        /// <param name="cbSmallIcon">Input length of small icon array</param>
        void ISideShowDriver.OnAddApplication(IntPtr pUserSid, ref Guid ApplicationId, ref Guid EndPointId, string pcwszName, uint dwCachePolicy, uint dwOnlineOnly, byte[] pbLargeIcon, uint cbLargeIcon, byte[] pbMediumIcon, uint cbMediumIcon, byte[] pbSmallIcon, uint cbSmallIcon)
        {
            lock (_lockObject)
            {
                // Copied into a local because a lambda cannot capture a ref parameter.
                Guid appId = ApplicationId;

                // Adding an id that is already present is ignored, and OnAddApplication is not
                // raised again.
                if (_applications.Exists((SideShowApplication a) => { return a.Id == appId; }))
                {
                    return;
                }

                Image smallIcon = null;
                Image mediumIcon = null;
                Image largeIcon = null;

                // A null array or zero length leaves the icon null. When data is present, the
                // array itself, not the cb value, decides how many bytes are read.
                if (pbSmallIcon != null && cbSmallIcon > 0)
                {
                    smallIcon = new Bitmap(new System.IO.MemoryStream(pbSmallIcon)); // GDI+ reads the stream for as long as the bitmap lives.
                }

                if (pbMediumIcon != null && cbMediumIcon > 0)
                {
                    mediumIcon = new Bitmap(new System.IO.MemoryStream(pbMediumIcon));
                }

                if (pbLargeIcon != null && cbLargeIcon > 0)
                {
                    largeIcon = new Bitmap(new System.IO.MemoryStream(pbLargeIcon));
                }

                // dwOnlineOnly is true only when it is exactly 1. EndPointId is not used here;
                // endpoints are reached later through application.Endpoints.
                SideShowApplication application = new SideShowApplication(this, ApplicationId, pcwszName, (CachePolicy)dwCachePolicy, dwOnlineOnly == 1, smallIcon, mediumIcon, largeIcon);
                _applications.Add(application);

                // Raised while _lockObject is held. An override that waits for another thread to
                // enter a driver callback will deadlock.
                OnAddApplication(application);
            }
        }

        /// <summary>
        /// IWDF Callback OnRemoveApplication
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="ApplicationId">Input application id of app to be removed</param>
        void ISideShowDriver.OnRemoveApplication(IntPtr pUserSid, ref Guid ApplicationId)
        {
            lock (_lockObject)
            {
                Guid appId = ApplicationId;
                // An unknown id is ignored and raises no callback.
                SideShowApplication application = _applications.Find((SideShowApplication app) => { return app.Id == appId; });

                if (application != null)
                {
                    _applications.Remove(application);
                    OnRemoveApplication(application);
                }
            }
        }

        /// <summary>
        /// IWDF Callback OnRemoveAllApplications
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        void ISideShowDriver.OnRemoveAllApplications(IntPtr pUserSid)
        {
            lock (_lockObject)
            {
                // Each override runs before the list is cleared. Changing the list through
                // Applications inside the override makes this enumeration throw.
                foreach (SideShowApplication application in _applications)
                {
                    OnRemoveApplication(application);
                }
                _applications.Clear();
            }
        }

        /// <summary>
        /// IWDF Callback OnAddContent
        /// </summary>
        /// <param name="pUserSid">Intput user sid</param>
        /// <param name="ApplicationId">Input application id where content should be added in</param>
        /// <param name="EndPointId">Input endpoint id where content should be added in</param>
        /// <param name="ContentId">Input content id</param>
        /// <param name="pData">Data of the content</param>
        /// <param name="cbData">Input Amount of data in content</param>
        void ISideShowDriver.OnAddContent(IntPtr pUserSid, ref Guid ApplicationId, ref Guid EndPointId, uint ContentId, IntPtr pData, uint cbData)
        {
            lock (_lockObject)
            {
                // Any exception, such as an unknown endpoint or unparsable content, goes to
                // OnError instead of back to the COM caller. An unknown application is ignored
                // silently and does not reach OnError.
                try
                {
                    Guid appId = ApplicationId;
                    SideShowApplication application = _applications.Find((SideShowApplication app) => { return app.Id == appId; });

                    if (application != null)
                    {
                        byte[] data = new byte[cbData];
                        Marshal.Copy(pData, data, 0, (int)cbData);

                        // ContentFactory decides the Content type from the id and raw bytes. A
                        // throw here is reported through OnError below.
                        Content content = ContentFactory.Create(ContentId, data);
                        application.Endpoints[EndPointId].AddContent(content);

                        OnAddContent(application, application.Endpoints[EndPointId], content);
                    }
                }
                catch (Exception)
                {
                    // Runs inside the lock with the original ids, so an OnError override is
                    // subject to the same deadlock rule as the other callbacks.
                    this.OnError(ApplicationId, EndPointId, ContentId);
                }
            }
        }

        /// <summary>
        /// IWDF Callback OnRemoveContent
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="ApplicationId">Input application id where content should be removed from</param>
        /// <param name="EndPointId">Input endpoint id where content should be removed from</param>
        /// <param name="ContentId">Input content id</param>
        void ISideShowDriver.OnRemoveContent(IntPtr pUserSid, ref Guid ApplicationId, ref Guid EndPointId, uint ContentId)
        {
            lock (_lockObject)
            {
                Guid appId = ApplicationId;
                SideShowApplication application = _applications.Find((SideShowApplication app) => { return app.Id == appId; });

                if (application != null)
                {
                    // The content is fetched before removal so OnRemoveContent can still receive
                    // it. Unlike OnAddContent, exceptions here propagate to the caller.
                    Content content = application.Endpoints[EndPointId].GetContent(ContentId);
                    application.Endpoints[EndPointId].RemoveContent(ContentId);

                    OnRemoveContent(application, application.Endpoints[EndPointId], content);
                }
            }
        }

        /// <summary>
        /// IWDF Callback OnRemoveAllContent
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="ApplicationId">Intput applcation id where content should be removed from</param>
        /// <param name="EndPointId">Intput endpoint id where content should be removed from</param>
        void ISideShowDriver.OnRemoveAllContent(IntPtr pUserSid, ref Guid ApplicationId, ref Guid EndPointId)
        {
            lock (_lockObject)
            {
                Guid appId = ApplicationId;
                SideShowApplication application = _applications.Find((SideShowApplication app) => { return app.Id == appId; });

                if (application != null)
                {
                    // No OnRemoveContent callback is raised for bulk removal.
                    application.Endpoints[EndPointId].RemoveAllContent();
                }
            }
        }

        /// <summary>
        /// IWDF Callback OnAddNotification
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="ApplicationId">Input application id to add notification to</param>
        /// <param name="NotificationId">Input notification id</param>
        /// <param name="ftExpiration">Input date and time of expiration of notification</param>
        /// <param name="pcwszTitle">Input title of notification</param>
        /// <param name="pcwszMessage">Input message of notification</param>
        /// <param name="pbImage">Input data of image of notification</param>
        /// <param name="cbImage">Input size of image of notification</param>
        void ISideShowDriver.OnAddNotification(IntPtr pUserSid, ref Guid ApplicationId, uint NotificationId, System.Runtime.InteropServices.ComTypes.FILETIME ftExpiration, string pcwszTitle, string pcwszMessage, byte[] pbImage, uint cbImage)
        {
            // The flag starts false, so notifications are dropped until OnSetNotificationsEnabled
            // passes 1. Removals are dropped too while disabled, so notifications added earlier
            // remain.
            if (!_notificationsEnabled)
            {
                return;
            }

            lock (_lockObject)
            {
                Guid appId = ApplicationId;
                SideShowApplication application = _applications.Find(
                    (SideShowApplication app) => { return app.Id == appId; });

                if (application != null)
                {
                    Image image = null;

                    if (pbImage != null && cbImage > 0)
                    {
                        image = new Bitmap(new System.IO.MemoryStream(pbImage));
                    }

                    // Same FILETIME recombination as OnSetTime, including the uint cast on the low
                    // half.
                    long t = ((long)ftExpiration.dwHighDateTime << 32) + (long)(uint)ftExpiration.dwLowDateTime;

                    DateTime dt = DateTime.FromFileTime(t);

                    // The uint id is cast to int, so 0x80000000 becomes -2147483648.
                    // OnRemoveNotification applies the same cast, so the ids still match.
                    application.AddNotification(new SideShowNotification((int)NotificationId, dt, pcwszTitle, pcwszMessage, image));
                }
            }
        }

        /// <summary>
        /// IWDF Callback OnRemoveNotification
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="ApplicationId">Input application id where notification should be removed from</param>
        /// <param name="NotificationId">Input notification id to be removed</param>
        void ISideShowDriver.OnRemoveNotification(IntPtr pUserSid, ref Guid ApplicationId, uint NotificationId)
        {
            if (!_notificationsEnabled)
            {
                return;
            }

            lock (_lockObject)
            {
                Guid appId = ApplicationId;
                SideShowApplication application = _applications.Find((SideShowApplication app) => { return app.Id == appId; });

                if (application != null)
                {
                    application.RemoveNotification((int)NotificationId);
                }
            }
        }

        /// <summary>
        /// IWDF Callback OnRemoveAllNotifications
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="ApplicationId">Input application id where notification should be removed from</param>
        void ISideShowDriver.OnRemoveAllNotifications(IntPtr pUserSid, ref Guid ApplicationId)
        {
            if (!_notificationsEnabled)
            {
                return;
            }

            lock (_lockObject)
            {
                Guid appId = ApplicationId;
                SideShowApplication application = _applications.Find((SideShowApplication app) => { return app.Id == appId; });

                if (application != null)
                {
                    application.RemoveAllNotifications();
                }
            }
        }

        /// <summary>
        /// IWDF Callback OnSetNotificationsEnabled
        /// </summary>
        /// <param name="pUserSid">Input user sid</param>
        /// <param name="fIsEnabled">Input enable notifications</param>
        void ISideShowDriver.OnSetNotificationsEnabled(IntPtr pUserSid, int fIsEnabled)
        {
            // Only exactly 1 enables notifications; any other value, including -1, disables them.
            _notificationsEnabled = fIsEnabled == 1;
        }

        /// <summary>
        /// IWDF Callback OnProcessWpdMessage
        /// </summary>
        /// <param name="pPortableDeviceValuesParams">Input Values</param>
        /// <param name="pPortableDeviceValuesResults">Input results</param>
        void ISideShowDriver.OnProcessWpdMessage(object pPortableDeviceValuesParams, object pPortableDeviceValuesResults)
        {
        }

        #endregion

        #region ISideShowDriverInitialize Members

        bool ISideShowDriverInitialize.Initialize(ISideShowDevice device, IWDFNamedPropertyStore pStore)
        {
            // Stored before the store check, so _device is set even when initialization fails.
            _device = device;

            if (pStore != null)
            {
                _propertyStore = pStore;
            }
            else
            {
                // A null store goes to Marshal.ThrowExceptionForHR, which throws for a failure
                // HRESULT and so skips the overridable Initialize.
                Marshal.ThrowExceptionForHR(ComHResults.E_INVALIDARG);
            }
            // The subclass's result is what the framework receives as the outcome of
            // initialization.
            return Initialize();
        }

        void ISideShowDriverInitialize.Deinitialize()
        {
            Deinitialize();
        }

        #endregion

    }
}
