using System;
using System.Net.Sockets;
using System.IO;

namespace Umdf.SideShow.PocketPC
{
    /// <summary>
    /// Base class for sending and receiving messages between a SideShow Host and Server on a Pocket PC device.
    /// </summary>
    public abstract class PocketPCChannelBase : IDisposable
    {
        /// <summary>
        /// One read takes at most this many bytes. Larger messages arrive over several reads.
        /// </summary>
        const int BufferSize = 4096;
        byte[] _buffer = new byte[BufferSize];
        TcpClient _client;
        NetworkStream _ns;
        /// <summary>
        /// This lock serializes Send and Close, so messages are never interleaved and a close waits
        /// for a write in progress.
        /// </summary>
        object _sendLock = new object();

        /// <summary>
        /// Both events are raised on the thread running the read callback, not on the caller's
        /// thread.
        /// </summary>
        public event EventHandler<DataReceivedEventArgs> DataReceived;
        public event EventHandler Closed;

        /// <summary>
        /// Initializes a new instance of the <see cref="PocketPCChannelBase"/> class.
        /// </summary>
        protected PocketPCChannelBase()
        {
            // Until Open is called, Connected is false and Send drops its data.
            _client = new TcpClient();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PocketPCChannelBase"/> class.
        /// </summary>
        /// <param name="client">The client.</param>
        protected PocketPCChannelBase(TcpClient client)
        {
            _client = client;
            _ns = _client.GetStream();

            // Reading starts here, before any derived constructor body has run.
            _ns.BeginRead(_buffer, 0, BufferSize, new AsyncCallback(ReadCallback), null);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="PocketPCChannelBase"/> is reclaimed by garbage collection.
        /// </summary>
        ~PocketPCChannelBase()
        {
            this.Dispose();
        }

        /// <summary>
        /// Gets a value indicating whether the underlying Socket for a TcpClient is connected to a remote host.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if connected; otherwise, <c>false</c>.
        /// </value>
        public bool Connected { get { return _client != null && _client.Connected; } }

        /// <summary>
        /// Connects to a remote TCP host using the specified IP address and port number.
        /// </summary>
        /// <param name="host">The IP address of the host to which you intend to send data.</param>
        /// <param name="port">The port number of the remote host to which you intend to send data.</param>
        public void Open(System.Net.IPAddress host, int port)
        {
            _client.Connect(host, port);
            _ns = _client.GetStream();

            _ns.BeginRead(_buffer, 0, BufferSize, new AsyncCallback(ReadCallback), null);
        }
        /// <summary>
        /// Closes the TCP connection.
        /// </summary>
        public void Close()
        {
            // Taking the send lock makes Close wait for a Send that is in progress.
            lock (_sendLock)
            {
                _client.Close();
            }
        }

        /// <summary>
        /// Sends data to a remote host.
        /// </summary>
        /// <param name="buf">A buffer that contains the data to be transmitted. </param>
        public void Send(byte[] buf)
        {
            lock (_sendLock)
            {
                // If the host is connected, ...
                if (_client.Connected)
                {
                    // .. Send it data.
                    try
                    {
                        _ns.Write(buf, 0, buf.Length);
                    }
                    catch (IOException) // if the connection was lost, the reading ends it.
                    {
                    }
                }
            }
        }

        private void ReadCallback(IAsyncResult result)
        {
            // If we're done reading, ...
            if (result.IsCompleted)
            {
                try
                {
                    // ... get how much data we have read.
                    int readCount = _ns.EndRead(result);
                    // After a remote close, reading is not restarted. Closed is raised once from
                    // here.
                    if (readCount == 0) // The remote host closed the connection.
                    {
                        Close();
                        OnClosed();
                        return;
                    }
                    using (MemoryStream stream = new MemoryStream())
                    {
                        // Write the data we have read into the memory stream.
                        stream.Write(_buffer, 0, readCount);
                        // If we filled the buffer, more to read... so keep reading till we're done.
                        if (readCount == BufferSize)
                        {
                            while (_ns.DataAvailable)
                            {
                                readCount = _ns.Read(_buffer, 0, BufferSize);
                                stream.Write(_buffer, 0, readCount);
                            }
                        }

                        // Handlers run on this callback's thread. Reading resumes only after they
                        // return.
                        OnDataReceived(stream.ToArray());

                        // Restart the reading process
                        _ns.BeginRead(_buffer, 0, BufferSize, new AsyncCallback(ReadCallback), null);
                    }
                }
                catch (IOException) // if the connection was lost.
                {
                    // A lost connection is handled the same way as a remote close.
                    Close();
                    OnClosed();
                }
                catch (ObjectDisposedException) // if the connection was closed here.
                {
                }
            }
        }

        protected virtual void OnClosed()
        {
            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when data is received - event notification.
        /// </summary>
        /// <param name="data">The data.</param>
        protected virtual void OnDataReceived(byte[] data)
        {
            if (DataReceived != null)
            {
                DataReceived(this, new DataReceivedEventArgs(data));
            }
        }

        /// <summary>
        /// Closes the TCP connection.
        /// </summary>
        public void Dispose()
        {
            this.Close();
            // Close has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }
    }
}
