using System;

namespace Umdf.SideShow.Properties
{
    /// <summary>
    /// Attribute used to help SideShow drivers know the format ID and PID of the capability that are sending to client devices. The <see cref="PropertyIdAttribute"/> attribute is declared on a case-by-case basis for derived classes of the <see cref="DeviceCapability&lt;typeparamref name=&quot;R&quot;&gt;"/> class. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class PropertyIdAttribute : Attribute
    {
        private Guid _formatId;
        private int _pid;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyIdAttribute"/> class.
        /// </summary>
        /// <param name="formatId">The format ID, as a string in GUID format, of the <see cref="PropertyIdAttribute"/> to be created.</param>
        /// <param name="pid">The PID of the <see cref="PropertyIdAttribute"/> to be created.</param>
        public PropertyIdAttribute(string formatId, int pid)
        {
            // new Guid(string) throws on null or malformed text; because attributes are built when
            // read by reflection, a bad formatId fails then, not at compile time.
            _formatId = new Guid(formatId);
            // The PID is stored unchecked; zero and negative values are accepted.
            _pid = pid;
        }

        /// <summary>
        /// Gets the format ID of the <see cref="PropertyIdAttribute"/>.
        /// </summary>
        public Guid FormatId
        {
            get { return _formatId; }
        }

        /// <summary>
        /// Gets the PID of the <see cref="PropertyIdAttribute"/>.
        /// </summary>
        public int Pid
        {
            get { return _pid; }
        }
    }
}
