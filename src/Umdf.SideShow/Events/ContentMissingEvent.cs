using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Umdf.SideShow.Events
{
    /// <summary>
    /// This event must be lodged by a content supplier when it receives a GetContent while the
    /// content is not present
    /// </summary>
    [Guid("5007FBA8-D313-439f-BEA2-A50201D3E9A8")]
    [EventId("5007FBA8-D313-439f-BEA2-A50201D3E9A8")]
    public class ContentMissingEvent : SideShowEvent
    {
        private Guid _applicationId;
        private Guid _endpointId;
        private int _contentId;

        /// <summary>
        /// Fills the fields from the reader. It must be positioned at data written by
        /// SerializeObject.
        /// </summary>
        public ContentMissingEvent(BinaryReader reader)
        {
            DeserializeObject(reader);
        }
        
        /// <summary>
        /// Constructs a new instance of ContentMissingEvent class.
        /// </summary>
        /// <param name="applicationId">The GUID of the sideshow application that a piece of content is supposed to target</param>
        /// <param name="endpointId">The GUID of the endpoint where the application is running.</param>
        /// <param name="contentId">The id of the content that was requested but not found</param>
        public ContentMissingEvent(Guid applicationId, Guid endpointId, int contentId)
        {
            _applicationId = applicationId;
            _endpointId = endpointId;
            _contentId = contentId;
        }

        /// <summary>
        /// The GUID of the sideshow application that a piece of content is bound to.
        /// </summary>
        public Guid ApplicationId
        {
            get { return _applicationId; }
        }

        /// <summary>
        /// Gets the GUID of the endpoint where the application is running.
        /// </summary>
        public Guid EndpointId
        {
            get { return _endpointId; }
        }

        /// <summary>
        /// Gets the id of the content that was requested but not found.
        /// </summary>
        public int ContentId
        {
            get { return _contentId; }
        }

        protected override void WriteEventData(Stream s)
        {
            // Writes SIDESHOW_CONTENT_EVENT_DATA: first a size of 4 + 16 + 16 + 4 = 40 bytes,
            // which counts the size field itself, then the fields in struct order. The writer
            // stays undisposed so the stream remains open.
            BinaryWriter writer = new BinaryWriter(s);

	        //typedef struct _SIDESHOW_CONTENT_EVENT_DATA {
	        //    ULONG                   EventDataSize;
	        //    GUID                    ApplicationId;
	        //    GUID                    EndpointId;
	        //    ULONG                   ContentId;
	        //} SIDESHOW_CONTENT_EVENT_DATA, *PSIDESHOW_CONTENT_EVENT_DATA;

            writer.Write((uint)sizeof(uint) + 16 + 16 + sizeof(uint));
            writer.Write(_applicationId.ToByteArray());
            writer.Write(_endpointId.ToByteArray());
            // Sent as a ULONG; a negative id keeps its bit pattern.
            writer.Write((uint)_contentId);            
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            _applicationId = new Guid(reader.ReadBytes(16));
            _endpointId = new Guid(reader.ReadBytes(16));
            // Read as Int32 to match SerializeObject, which writes the int. The order of the three
            // fields must match too.
            _contentId = reader.ReadInt32();
        }


        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);

            writer.Write(_applicationId.ToByteArray());
            writer.Write(_endpointId.ToByteArray());
            writer.Write(_contentId);
        }

    }
}
