/*
 * Client-side manager that owns a PocketPCClientChannel and receives its callbacks through the
 * IPocketPCChannel members. Those callbacks add and remove applications, and add and remove
 * content on an application's endpoint, all in one lazily created collection. Changes to that
 * collection are raised again as this object's ListChanged event. Events go back to the other side
 * through the same channel: any event via ICallbackChannel, plus the exit and enter events
 * produced when CurrentApplication changes. Connect opens the channel to a host and port, and
 * Close closes it.
 */
using System;
using System.Collections.Generic;
using Umdf.SideShow.Contents;
using Umdf.SideShow.Events;
using System.Net;

namespace Umdf.SideShow.PocketPC
{
    /// <summary>
    /// Helper class for Pocket PC implementation
    /// </summary>
    public class ClientApplicationManager : IPocketPCChannel, ICallbackChannel
    {
        SideShowApplicationCollection _applications;
        /// <summary>
        /// Application currently shown; only the CurrentApplication setter changes it, and each
        /// change posts events.
        /// </summary>
        SideShowApplication _currentApplication;

        PocketPCClientChannel _channel;
        /// <summary>
        /// Endpoint GUID put into every enter and exit event this manager creates.
        /// </summary>
        Guid _endpointId;

        public event EventHandler ListChanged;

        public ClientApplicationManager(Guid endpointId)
            : base()
        {
            // The channel is handed this instance, which implements both IPocketPCChannel and
            // ICallbackChannel.
            _channel = new PocketPCClientChannel(this);
            _endpointId = endpointId;
        }

        public void Connect(IPAddress host, int port)
        {
            _channel.Open(host, port);
        }

        public void Close()
        {
            _channel.Close();
        }

        public SideShowApplicationCollection Applications
        {
            get
            {
                // Created on first use and subscribed to OnListChanged once, so every channel
                // callback works on the same collection and raises ListChanged.
                if (_applications == null)
                {
                    _applications = new SideShowApplicationCollection();
                    _applications.ListChanged += new EventHandler(OnListChanged);
                }
                return _applications;
            }
        }

        void OnListChanged(object sender, EventArgs e)
        {
            if (ListChanged != null)
                ListChanged(this, e);
        }

        /// <summary>
        /// Gets the current application.
        /// </summary>
        public SideShowApplication CurrentApplication
        {
            get
            {
                return _currentApplication;
            }
            set
            {
                // Assigning the same application again posts nothing. Otherwise the old
                // application gets an exit event before the new one gets an enter event, and a
                // null on either side skips that side's event.
                if (_currentApplication != value)
                {
                    if (_currentApplication != null)
                    {
                        ApplicationExitEvent exit = new ApplicationExitEvent(_currentApplication.Id, _endpointId);
                        _channel.PostEvent(exit);
                    }

                    _currentApplication = value;

                    if (_currentApplication != null)
                    {
                        ApplicationEnterEvent enter = new ApplicationEnterEvent(_currentApplication.Id, _endpointId);
                        _channel.PostEvent(enter);
                    }
                }
            }
        }

        #region IPocketPCChannel Members

        void IPocketPCChannel.AddApplication(SideShowApplication app)
        {
            this.Applications.Add(app);
        }

        void IPocketPCChannel.AddContent(Guid applicationId, Guid sideShowEndpointId, Content newContent)
        {
            // Content is routed by application GUID and then endpoint GUID, so the application
            // must have been added before its content arrives.
            this.Applications[applicationId].Endpoints[sideShowEndpointId].AddContent(newContent);
        }

        void IPocketPCChannel.RemoveApplication(Guid appId)
        {
            this.Applications.Remove(appId);
        }

        void IPocketPCChannel.RemoveContent(Guid applicationId, Guid sideShowEndpointId, uint removedContentId)
        {
            this.Applications[applicationId].Endpoints[sideShowEndpointId].RemoveContent(removedContentId);
        }

        /// <summary>
        /// Initialize and Deinitialize messages need no work on this side.
        /// </summary>
        void IPocketPCChannel.Initialize()
        {
        }

        void IPocketPCChannel.Deinitialize()
        {
        }

        #endregion


        #region ICallbackChannel Members

        void ICallbackChannel.PostEvent(SideShowEvent e)
        {
            _channel.PostEvent(e);
        }

        #endregion
    }


}
