using System;
using System.IO;

namespace Umdf.SideShow.Events
{
    /// <summary>
    /// This class is the main representation of a SideShow event
    /// </summary>
    public abstract class SideShowEvent : SideShowObject
    {
        Guid _id;

        protected SideShowEvent()
        {
            // The id comes from the concrete type's EventIdAttribute. A subclass without one fails
            // construction with ArgumentException.
            _id = GetEventId(this.GetType());
        }

        /// <summary>
        /// The ID of the event
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }

        internal void CreateEventData(Stream s)
        {
            WriteEventData(s);
        }

        /// <summary>
        /// Writes the event contents.
        /// </summary>
        /// <param name="s">The stream to which the data is written.</param>
        protected abstract void WriteEventData(Stream s);

        internal static Guid GetEventId(Type type)
        {
            if (type.IsDefined(typeof(EventIdAttribute), true))
            {
                // Inherited attributes count, so one placed on a base class also identifies its
                // subclasses. The first one found is used.
                EventIdAttribute attribute = ((EventIdAttribute)type.GetCustomAttributes(typeof(EventIdAttribute), true)[0]);
                return attribute.Value;
            }
            else
                throw new ArgumentException(
                    "The type " + type.FullName + " does not contain a EventIdAttribute to identify the SideShow event id.");
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);
            // Reading replaces the id set by the constructor. It takes 16 bytes in the order
            // SerializeObject wrote them.
            _id = new Guid(reader.ReadBytes(16));
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);
            writer.Write(_id.ToByteArray());
        }
    }
}
