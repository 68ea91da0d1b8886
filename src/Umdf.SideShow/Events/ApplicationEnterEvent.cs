using System;
using System.IO;

namespace Umdf.SideShow.Events
{
    /// <summary>
    /// Class containing information for an application enter event that is sent to the computer
    /// </summary>
    public class ApplicationEnterEvent : ApplicationEvent
    {
        public ApplicationEnterEvent(BinaryReader reader)
        {
            DeserializeObject(reader);
        }

        public ApplicationEnterEvent(Guid applicationId, Guid endpointId)
            : base(applicationId, endpointId, 0xFFFF0000)
        {

        }

        protected override int EventDataSize
        {
            get
            {
                return 0;
            }
        }
    }
}
