using System;
using Umdf.SideShow.Contents;

namespace Umdf.SideShow
{
    /// <summary>
    /// Arguments for an event that changes the content on a SideShow device.
    /// </summary>
    public class ContentEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor, so handlers always see the content the event was raised
        /// with.
        /// </summary>
        Content _content;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentEventArgs"/> class.
        /// </summary>
        /// <param name="content">The content that the event is associated with.</param>
        public ContentEventArgs(Content content)
        {
            // Stored as given; a null content is not rejected here.
            _content = content;
        }

        /// <summary>
        /// Gets the content that the event is associated with.
        /// </summary>
        public Content Content
        {
            get { return _content; }
        }
    }
}
