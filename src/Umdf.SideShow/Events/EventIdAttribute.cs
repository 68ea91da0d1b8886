using System;
using System.Runtime.InteropServices;

namespace Umdf.SideShow.Events
{
    /// <summary>
    /// This class is placed on each class that represents 
    /// a SideShow event to enable the identification of those classes as such.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class EventIdAttribute : System.Attribute
    {
        /// <summary>
        /// Inherited = true, so a subclass without its own EventId reports its base class's id.
        /// </summary>
        Guid _value;

        public EventIdAttribute(string eventId)
        {
            // A malformed GUID string throws when the attribute is instantiated through
            // reflection.
            _value = new Guid(eventId);
        }

        /// <summary>
        /// The ID of the event
        /// </summary>
        public Guid Value
        {
            get { return _value; }
        }

    }
}
