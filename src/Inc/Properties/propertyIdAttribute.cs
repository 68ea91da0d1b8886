using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Umdf.SideShow.Properties
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class PropertyIdAttribute : System.Attribute
    {
        Guid _formatId;
        int _pid;

        public PropertyIdAttribute(string formatId, int pid)
        {
            _formatId = (Guid)(new GuidConverter()).ConvertFromInvariantString(formatId);
            _pid = pid;
        }

        /// <summary>
        /// The format id of the property
        /// </summary>
        public Guid FormatId
        {
            get { return _formatId; }
        }

        /// <summary>
        /// The id of the property
        /// </summary>
        public int Pid
        {
            get { return _pid; }
        }

    }
}
