using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Umdf.SideShow
{
    /// <summary>
    /// Information about a particular SideShow application.
    /// </summary>
    public class SideShowApplication : SideShowObject
    {
        private Guid _id;
        private string _name;
        private Image _largeIcon;
        private Image _mediumIcon;
        private Image _smallIcon;
        private CachePolicy _cachePolicy;
        private bool _onlineOnly;
        private List<SideShowNotification> _notifications;
        SideShowDriver _driver;

        /// <summary>
        /// Keyed by endpoint id. It is filled once, either from the driver's supported endpoints or
        /// from the stream.
        /// </summary>
        private Dictionary<Guid, SideShowEndpoint> _endpoints;

        /// <summary>
        /// Reconstructs a <see cref="SideShowApplication"/> from a <see cref="BinaryReader"/> stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public SideShowApplication(BinaryReader reader)
        {
            // Notifications are not part of the serialized data, so a restored application starts
            // with none.
            DeserializeObject(reader);
            _notifications = new List<SideShowNotification>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SideShowApplication"/> class.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <param name="id">The application id.</param>
        /// <param name="name">The application's name.</param>
        /// <param name="cachePolicy">The cache policy.</param>
        /// <param name="onlineOnly">if set to <c>true</c> [online only].</param>
        /// <param name="smallIcon">The small icon.</param>
        /// <param name="mediumIcon">The medium icon.</param>
        /// <param name="largeIcon">The large icon.</param>
        public SideShowApplication(SideShowDriver driver, Guid id, string name, CachePolicy cachePolicy, bool onlineOnly, Image smallIcon, Image mediumIcon, Image largeIcon)
        {
            _driver = driver;

            _id = id;
            _name = name;
            _cachePolicy = cachePolicy;
            _onlineOnly = onlineOnly;
            _smallIcon = smallIcon;
            _mediumIcon = mediumIcon;
            _largeIcon = largeIcon;
            _endpoints = new Dictionary<Guid, SideShowEndpoint>();
            // One endpoint per id the driver supports. A duplicate id makes Add throw.
            foreach (Guid endpointId in driver.SupportedEndpoints)
            {
                _endpoints.Add(endpointId, new SideShowEndpoint(endpointId));
            }
            _notifications = new List<SideShowNotification>();
        }

        /// <summary>
        /// Gets the ID of this application.
        /// </summary>
        public Guid Id { get { return _id; } }
        /// <summary>
        /// Gets the name of this application.
        /// </summary>
        public string Name { get { return _name; } }

        /// <summary>
        /// Gets the large icon associated with this application.
        /// </summary>
        public Image LargeIcon { get { return _largeIcon; } }
        /// <summary>
        /// Gets the medium icon associated with this application.
        /// </summary>
        public Image MediumIcon { get { return _mediumIcon; } }
        /// <summary>
        /// Gets the small icon associated with this application.
        /// </summary>
        public Image SmallIcon { get { return _smallIcon; } }

        /// <summary>
        /// Gets the cache policy of this application.
        /// </summary>
        public CachePolicy CachePolicy { get { return _cachePolicy; } }
        /// <summary>
        /// Gets a value that indicates whether content for this application is locally cached.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this application is online only; otherwise, <c>false</c>.
        /// </value>
        public bool OnlineOnly { get { return _onlineOnly; } }

        /// <summary>
        /// Gets a <see cref="IDictionary&lt;TKey, TValue&gt;"/> with key as endpoint id and value as <see cref="SideShowEndpoint"/> 
        /// belonging to this application.
        /// </summary>
        public IDictionary<Guid, SideShowEndpoint> Endpoints
        {
            get { return _endpoints; }
        }

        /// <summary>
        /// Add a notification to this application.
        /// </summary>
        /// <param name="notification">The notification.</param>
        public void AddNotification(SideShowNotification notification)
        {
            _notifications.Add(notification);
        }
        /// <summary>
        /// Removes a notification from this application.
        /// </summary>
        /// <param name="notificationId">The notification id.</param>
        public void RemoveNotification(int notificationId)
        {
            // Removes every notification with this id, and does nothing if none match.
            _notifications.RemoveAll(delegate(SideShowNotification n) { return n.Id == notificationId; });
        }
        /// <summary>
        /// Removes all notifications from this application.
        /// </summary>
        public void RemoveAllNotifications()
        {
            _notifications.Clear();
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);

            // 16 raw bytes, read back with new Guid(ReadBytes(16)).
            writer.Write(_id.ToByteArray());
            writer.Write(_name);

            using (MemoryStream largeIconStream = new MemoryStream())
            {
                // Each icon is written as an int length and then the image bytes, in the icon's
                // own raw format. A null icon makes the Bitmap constructor throw.
                using (Bitmap largeIcon = new Bitmap(_largeIcon))
                    largeIcon.Save(largeIconStream, _largeIcon.RawFormat);
                byte[] buffer = largeIconStream.ToArray();
                writer.Write(buffer.Length);
                writer.Write(buffer);
            }
            using (MemoryStream mediumIconStream = new MemoryStream())
            {
                using (Bitmap mediumIcon = new Bitmap(_mediumIcon))
                    mediumIcon.Save(mediumIconStream, _mediumIcon.RawFormat);
                byte[] buffer = mediumIconStream.ToArray();
                writer.Write(buffer.Length);
                writer.Write(buffer);
            }
            using (MemoryStream smallIconStream = new MemoryStream())
            {
                using (Bitmap smallIcon = new Bitmap(_smallIcon))
                    smallIcon.Save(smallIconStream, _smallIcon.RawFormat);
                byte[] buffer = smallIconStream.ToArray();
                writer.Write(buffer.Length);
                writer.Write(buffer);
            }

            // Stored as an int and cast back to CachePolicy on read.
            writer.Write((int)_cachePolicy);
            writer.Write(_onlineOnly);
            // Write the number of endpoints we have
            writer.Write(_endpoints.Count);
            // Keys are not written; each endpoint's Id restores its key on read.
            foreach (KeyValuePair<Guid, SideShowEndpoint> endpoint in _endpoints)
            {
                endpoint.Value.SerializeObject(writer);
            }
        }

        /// <summary>
        /// Reads in exactly the order SerializeObject writes: id, name, large, medium and small
        /// icons, cache policy, online flag, endpoints.
        /// </summary>
        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            _id = new Guid(reader.ReadBytes(16));
            _name = reader.ReadString();

            // Load large icon
            int numBytes = reader.ReadInt32();
            // Length prefix for the icon bytes. ReadBytes returns fewer bytes if the stream ends
            // early.
            byte[] buffer = reader.ReadBytes(numBytes);
            _largeIcon = new Bitmap(new MemoryStream(buffer)); // GDI+ reads the stream for as long as the bitmap lives.
            // Load medium icon
            numBytes = reader.ReadInt32();
            buffer = reader.ReadBytes(numBytes);
            // These streams stay open for the same reason as the large icon's.
            _mediumIcon = new Bitmap(new MemoryStream(buffer));
            // Load small icon
            numBytes = reader.ReadInt32();
            buffer = reader.ReadBytes(numBytes);
            _smallIcon = new Bitmap(new MemoryStream(buffer));

            _cachePolicy = (CachePolicy)reader.ReadInt32();
            _onlineOnly = reader.ReadBoolean();

            // How many endpoints are we expecting
            int endpointCount = reader.ReadInt32();
            // Duplicate endpoint ids in the stream make Add throw.
            _endpoints = new Dictionary<Guid, SideShowEndpoint>();
            for (int i = 0; i < endpointCount; ++i)
            {
                SideShowEndpoint endpoint = new SideShowEndpoint(reader);
                _endpoints.Add(endpoint.Id, endpoint);
            }
        }
    }
}
