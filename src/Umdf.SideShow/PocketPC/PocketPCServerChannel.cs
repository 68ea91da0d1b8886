/*
 * Serves one connected TCP client by turning driver calls into binary messages and incoming bytes
 * into SideShow events. Every outgoing message starts with a 16-byte GUID tag from
 * ChannelMessages, followed by its arguments written with BinaryWriter. The finished buffer goes
 * through the base Send, which writes under a lock and drops IOException. Incoming bytes come from
 * the base read loop through the OnDataReceived override. It acts only on PostEvent messages and
 * hands each rebuilt event to the callback.
 */
using System;
using System.IO;
using Umdf.SideShow.Events;
using Umdf.SideShow.Contents;
using System.Net.Sockets;

namespace Umdf.SideShow.PocketPC
{
    /// <summary>
    /// Manages communication between a SideShow Host and Server on a Pocket PC device.
    /// </summary>
    class PocketPCServerChannel : PocketPCChannelBase, IPocketPCChannel
    {
        /// <summary>
        /// Receives every event rebuilt from the client's PostEvent messages; set once in the
        /// constructor.
        /// </summary>
        ICallbackChannel _callback;

        /// <summary>
        /// Initializes a new instance of the <see cref="PocketPCServerChannel"/> class.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="callback">The callback.</param>
        public PocketPCServerChannel(TcpClient client, ICallbackChannel callback)
            : base(client)
        {
            _callback = callback;
        }

        /// <summary>
        /// Replaces the base handler without calling it, so the DataReceived event is never raised
        /// for this channel. Each call gets one batch of bytes gathered by the base read loop.
        /// </summary>
        protected override void OnDataReceived(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // Each pass reads one message, starting with its tag, until the batch is used
                    // up.
                    while (stream.Position < stream.Length)
                    {
                        // A Guid serializes to 16 bytes, so this reads exactly one tag.
                        Guid message = new Guid(reader.ReadBytes(ChannelMessages.Initialize.ToByteArray().Length));
                        if (message == ChannelMessages.PostEvent)
                        {
                            // The sender writes the event's type name as a length-prefixed
                            // BinaryWriter string, followed by the event's own payload.
                            string typeName = reader.ReadString();
                            Type eventType = Type.GetType(typeName);
                            // Names that do not resolve, or types that do not derive from
                            // SideShowEvent, are skipped without creating anything.
                            if (eventType != null && typeof(SideShowEvent).IsAssignableFrom(eventType))
                            {
                                // Calls the type's constructor that takes a BinaryReader, as
                                // ApplicationExitEvent has. That constructor reads the payload
                                // from the same reader, which moves the stream position on to the
                                // next message.
                                SideShowEvent evt = (SideShowEvent)Activator.CreateInstance(eventType, reader);
                                _callback.PostEvent(evt);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an application.
        /// </summary>
        /// <param name="app">The app.</param>
        public void AddApplication(SideShowApplication app)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // The application's own serialization follows the tag: its id, its name, three
                    // length-prefixed icon images, the cache policy, the online flag and its
                    // endpoints.
                    writer.Write(ChannelMessages.AddApplication.ToByteArray());
                    app.SerializeObject(writer);
                    Send(stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Adds content to an endpoint.
        /// </summary>
        /// <param name="applicationId">The application id.</param>
        /// <param name="sideShowEndpointId">The side show endpoint id.</param>
        /// <param name="newContent">Content of the new.</param>
        public void AddContent(Guid applicationId, Guid sideShowEndpointId, Content newContent)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(ChannelMessages.AddContent.ToByteArray());
                    writer.Write(applicationId.ToByteArray());
                    writer.Write(sideShowEndpointId.ToByteArray());
                    // The receiver needs the full type name to pick which Content subclass to
                    // create before reading its fields.
                    writer.Write(newContent.GetType().FullName);
                    newContent.SerializeObject(writer);
                    Send(stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Removes an application.
        /// </summary>
        /// <param name="appId">The app id.</param>
        public void RemoveApplication(Guid appId)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(ChannelMessages.RemoveApplication.ToByteArray());
                    writer.Write(appId.ToByteArray());
                    Send(stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Removes content from an endpoint.
        /// </summary>
        /// <param name="applicationId">The application id.</param>
        /// <param name="sideShowEndpointId">The side show endpoint id.</param>
        /// <param name="removedContentId">The removed content id.</param>
        public void RemoveContent(Guid applicationId, Guid sideShowEndpointId, uint removedContentId)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(ChannelMessages.RemoveContent.ToByteArray());
                    writer.Write(applicationId.ToByteArray());
                    writer.Write(sideShowEndpointId.ToByteArray());
                    // A uint takes 4 bytes here, with no length prefix.
                    writer.Write(removedContentId);
                    Send(stream.ToArray());
                }
            }
        }

        /// <summary>
        /// The message is only the 16-byte tag, with no payload.
        /// </summary>
        public void Initialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(ChannelMessages.Initialize.ToByteArray());
                    Send(stream.ToArray());
                }
            }
        }

        public void Deinitialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(ChannelMessages.Deinitialize.ToByteArray());
                    Send(stream.ToArray());
                }
            }
        }
    }
}
