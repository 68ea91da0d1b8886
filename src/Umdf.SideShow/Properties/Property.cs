/*
 * Base class for a typed property value whose format GUID and property id come from a
 * PropertyIdAttribute on the concrete subclass. The attribute is read once in the constructor, and
 * the value cannot be changed afterwards.
 */
using System;

namespace Umdf.SideShow.Properties
{
    public abstract class Property<T>
    {
        protected Property(T value)
        {
            // Looks at the runtime type, so a subclass with no attribute of its own and none
            // inherited throws ArgumentException during construction.
            _formatId = GetPropertyId(this.GetType(), out _pid);
            _value = value;
        }

        public Guid FormatId
        {
            get { return _formatId; }
        }

        public int Pid
        {
            get { return _pid; }
        }

        public T Value
        {
            get { return _value; }
        }
        
        T _value;
        Guid _formatId;
        int _pid;

        internal static Guid GetPropertyId(Type type, out int pid)
        {
            if (type.IsDefined(typeof(PropertyIdAttribute), true))
            {
                // If several attributes are found, only the first one returned is used.
                PropertyIdAttribute attribute = ((PropertyIdAttribute)type.GetCustomAttributes(typeof(PropertyIdAttribute), true)[0]);
                pid = attribute.Pid;
                return attribute.FormatId;
            }
            else
                throw new ArgumentException(
                    "The type " + type.FullName + " does not contain a PropertyIdAttribute to identify the SideShow endpoint.");
        }

    }
}
