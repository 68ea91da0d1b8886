using System;
using System.IO;

namespace Umdf.SideShow.Events
{
    /// <summary>
    /// Event that is sent when an application exits.
    /// </summary>
    public class ApplicationExitEvent : ApplicationEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationExitEvent"/> class.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public ApplicationExitEvent(BinaryReader reader)
        {
            // All fields come from the stream, so the reader must be positioned at this event's
            // start.
            DeserializeObject(reader);
        }

        public ApplicationExitEvent(Guid applicationId, Guid endpointId)
            : base(applicationId, endpointId, 0xFFFF0001)
        {
        }

        /// <summary>
        /// The exit event carries no data of its own, so it adds zero bytes to the base payload.
        /// </summary>
        protected override int EventDataSize
        {
            get { return 0; }
        }
    }
}
