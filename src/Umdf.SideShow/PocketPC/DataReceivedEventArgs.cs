using System;
using Umdf.SideShow.Contents;

namespace Umdf.SideShow.PocketPC
{
    /// <summary>
    /// Event raised when data is received from the client.
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        private byte[] _buffer;

        public DataReceivedEventArgs(byte[] buffer)
        {
            // The array is kept by reference, so later changes by either side show through Buffer.
            _buffer = buffer;
        }
        /// <summary>
        /// Gets the buffer.
        /// </summary>
        /// <value>The buffer.</value>
        public byte[] Buffer { get { return _buffer; } }
    }
}
