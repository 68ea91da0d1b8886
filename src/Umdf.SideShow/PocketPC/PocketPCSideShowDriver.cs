using System;
using Umdf.SideShow.PocketPC;
using Umdf.SideShow.Events;
using Umdf.SideShow.Contents;
using System.Net.Sockets;
using System.Net;

namespace Umdf.SideShow.PocketPC
{
    /// <summary>
    /// PocketPC SideShowDriver
    /// </summary>
    [SideShowDeviceMetadata("PocketPC", "Example Developers", "1.0")]
    [SideShowSupportedEndpoint(SideShowEndpoint.ScfFormat)]
    public class PocketPCSideShowDriver : SideShowDriver, ICallbackChannel
    {
        /// <summary>
        /// This is the fixed port that Pocket PC clients connect to.
        /// </summary>
        private const int TCP_LISTEN_PORT = 14000;

        private TcpListener _listener;
        /// <summary>
        /// There is only one channel, because the accept is restarted only after the current
        /// connection closes.
        /// </summary>
        private PocketPCServerChannel _channel;

        /// <summary>
        /// SideShowDriver Initialize
        /// </summary>
        /// <returns>True if initialization succeeded</returns>
        protected override bool Initialize()
        {
            _listener = new TcpListener(IPAddress.Any, TCP_LISTEN_PORT);
            _listener.Start();

            // The accept is asynchronous, so Initialize returns without waiting for a client.
            _listener.BeginAcceptTcpClient(new AsyncCallback(this.AcceptTcpClientCallback), null);

            return true;
        }

        /// <summary>
        /// SideShowDriver Deinitialize
        /// </summary>
        protected override void Deinitialize()
        {
            // The client is told before the listener stops. Stopping makes a pending accept
            // callback end with ObjectDisposedException.
            base.Deinitialize();

            if (_channel != null)
                _channel.Deinitialize();

            _listener.Stop();
        }

        /// <summary>
        /// SideShowDriver OnAddApplication override
        /// </summary>
        /// <param name="app">Added application</param>
        protected override void OnAddApplication(SideShowApplication app)
        {
            base.OnAddApplication(app);

            // With no client connected nothing is sent. SendApplicationList sends the applications
            // when one connects.
            if (_channel != null)
                _channel.AddApplication(app);
        }

        /// <summary>
        /// SideShowDriver OnAddContent override
        /// </summary>
        /// <param name="application">Application where content is added from</param>
        /// <param name="sideShowEndpoint">Endpooint where content is added to</param>
        /// <param name="newContent">Added content</param>
        protected override void OnAddContent(SideShowApplication application, SideShowEndpoint sideShowEndpoint, Content newContent)
        {
            base.OnAddContent(application, sideShowEndpoint, newContent);

            if (_channel != null)
                _channel.AddContent(application.Id, sideShowEndpoint.Id, newContent);
        }

        /// <summary>
        /// SideShowDriver OnRemoveApplication override
        /// </summary>
        /// <param name="app">Removed application</param>
        protected override void OnRemoveApplication(SideShowApplication app)
        {
            base.OnRemoveApplication(app);

            if (_channel != null)
                _channel.RemoveApplication(app.Id);
        }

        /// <summary>
        /// SideShowDriver OnRemoveContent override
        /// </summary>
        /// <param name="application">Application where content is removed from</param>
        /// <param name="sideShowEndpoint">Endpoint where content is removed from</param>
        /// <param name="removedContent">Removed content</param>
        protected override void OnRemoveContent(SideShowApplication application, SideShowEndpoint sideShowEndpoint, Content removedContent)
        {
            base.OnRemoveContent(application, sideShowEndpoint, removedContent);

            if (_channel != null)
                _channel.RemoveContent(application.Id, sideShowEndpoint.Id, removedContent.Id);
        }

        /// <summary>
        /// Accept callback from socket connection
        /// </summary>
        /// <param name="result">Asynchronous result of tcp client connection accept</param>
        private void AcceptTcpClientCallback(IAsyncResult result)
        {
            if (result.IsCompleted)
            {
                try
                {
                    //occurs when application is connected
                    TcpClient client = _listener.EndAcceptTcpClient(result);

                    // Closed restarts the accept, so another client can connect after this one
                    // leaves.
                    _channel = new PocketPCServerChannel(client, this);
                    _channel.Closed += new EventHandler(this.ConnectionClosed);

                    // The Initialize message goes out before the applications that are already
                    // present.
                    _channel.Initialize();

                    this.SendApplicationList();
                }
                catch (ObjectDisposedException)
                {
                    //the listener was stopped
                }
                catch
                {
                    //ignore all other errors here, but without an open channel wait for the next connection
                    if (_channel == null || !_channel.Connected)
                        this.ConnectionClosed(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnError(Guid applicationId, Guid endpointId, uint contentId)
        {
            base.OnError(applicationId, endpointId, contentId);
        }

        /// <summary>
        /// Callback when connection is closed
        /// </summary>
        /// <param name="sender">Object sender</param>
        /// <param name="e">System eventargs</param>
        private void ConnectionClosed(object sender, EventArgs e)
        {
            //Allow new connections for this device
            if (_listener.Server.IsBound)
                _listener.BeginAcceptTcpClient(new AsyncCallback(this.AcceptTcpClientCallback), null);
        }

        /// <summary>
        /// Sends applications currently on device to the Full Framework Application
        /// </summary>
        private void SendApplicationList()
        {
            // This sends applications that were added before the client connected.
            foreach (SideShowApplication app in this.Applications)
                _channel.AddApplication(app);
        }
    }
}
