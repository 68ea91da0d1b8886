using Umdf.SideShow.Scf.Events;
using System;
using System.IO;

namespace Umdf.SideShow.Events
{
    /// <summary>
    /// Represents a SideShow SCF event that is sent to the client.
    /// </summary>
    // SCF events have the following struct in them prepended to them when they are 
    // sent to the client:
    //typedef struct _SIDESHOW_APPLICATION_EVENT_DATA {
    //    ULONG                   EventDataSize;
    //    GUID                    ApplicationId;
    //    GUID                    EndpointId;
    //    ULONG                   EventId;
    //    ULONG                   EventSpecificDataSize;
    // [     ULONG EventSpecificData[ANYSIZE_ARRAY] ]
    //} SIDESHOW_APPLICATION_EVENT_DATA, *PSIDESHOW_APPLICATION_EVENT_DATA;
    [EventId("4CB572FA-1D3B-49b3-A17A-2E6BFF052854")]
    public abstract class ApplicationEvent : SideShowEvent
    {
        /// <summary>
        /// Header size in bytes: three ULONGs (EventDataSize, EventId, EventSpecificDataSize) plus
        /// two 16-byte GUIDs, 12 + 32 = 44.
        /// </summary>
        protected const uint ApplicationEventSize = sizeof(uint) * 3 + 16 + 16;

        Guid _applicationId;
        Guid _endpointId;
        uint _eventId;

        protected ApplicationEvent() { }

        /// <summary>
        /// The int id is cast to uint, keeping its bit pattern, so -1 is stored as 0xFFFFFFFF.
        /// EventId casts it back unchanged.
        /// </summary>
        public ApplicationEvent(Guid applicationId, Guid endpointId, int eventId) :
            this(applicationId, endpointId, (uint)eventId)
        {
        }

        internal ApplicationEvent(Guid applicationId, Guid endpointId, uint eventId)
        {
            _applicationId = applicationId;
            _endpointId = endpointId;
            _eventId = eventId;
        }

        /// <summary>
        /// APPLICATION EVENTS ONLY:
        /// Gets the Guid of the Sideshow application that  is the target of the event. 
        /// </summary>
        public Guid ApplicationId
        {
            get { return _applicationId; }
        }


        /// <summary>
        /// APPLICATION EVENTS ONLY:
        /// Gets the Guid of the Sideshow endpoint where the application is running.  
        /// </summary>
        public Guid EndpointId
        {
            get { return _endpointId; }
        }


        /// <summary>
        /// APPLICATION EVENTS ONLY:
        /// For custom events, gets the ID specified at the time of creation.
        /// </summary>
        public int EventId
        {
            get { return (int)_eventId; }
        }

        /// <summary>
        /// Byte count of the event-specific data that subclasses write after this header. It must
        /// equal what they actually write, since it is sent in both size fields.
        /// </summary>
        protected abstract int EventDataSize { get; }

        /// <summary>
        /// See SideShowEvent
        /// </summary>
        protected override void WriteEventData(Stream s)
        {
            // The writer is not disposed, because that would close the stream that subclasses keep
            // writing to after this header.
            BinaryWriter writer = new BinaryWriter(s);

            uint eventSpecificDataSize = (uint)EventDataSize;

            // EventDataSize covers the whole struct, including itself. For example, 12 bytes of
            // navigation data gives 12 + 44 = 56.
            writer.Write(eventSpecificDataSize + ApplicationEventSize);

            writer.Write(_applicationId.ToByteArray());
            writer.Write(_endpointId.ToByteArray());
            writer.Write(_eventId);
            writer.Write(eventSpecificDataSize);
        }

        /// <summary>
        /// Only the id fields are read here, in the order SerializeObject writes them. The size
        /// fields exist only in the event data sent to the client.
        /// </summary>
        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            _applicationId = new Guid(reader.ReadBytes(16));
            _endpointId = new Guid(reader.ReadBytes(16));
            _eventId = reader.ReadUInt32();
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);

            writer.Write(_applicationId.ToByteArray());
            writer.Write(_endpointId.ToByteArray());
            writer.Write(_eventId);
        }
    }

}
