using System;
using System.Runtime.InteropServices;

namespace Umdf.SideShow
{
    /// <summary>
    /// This class is placed on each class that represents 
    /// a device that is a member of a class of SideShow device
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class SideShowSupportedEndpointAttribute :
        System.Attribute
    {
        /// <summary>
        /// AllowMultiple lets one class list several endpoints. With Inherited = false, subclasses
        /// must repeat them.
        /// </summary>
        Guid _endpointId;

        public SideShowSupportedEndpointAttribute(string endpointId)
        {
            // A malformed GUID string throws when the attribute is instantiated.
            _endpointId = new Guid(endpointId);
        }

        /// <summary>
        /// The ID of the endpoint
        /// </summary>
        public Guid EndpointId
        {
            get { return _endpointId; }
        }

    }
} 
