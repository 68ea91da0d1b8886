/*
 * Decodes command buffers from the other side of the channel and replays each command on an
 * IPocketPCChannel. It also encodes SideShow events for the return trip through the base class's
 * Send. A buffer is a run of commands, each a 16-byte GUID from ChannelMessages followed by that
 * command's payload, so every branch must consume exactly what the sender wrote.
 */
using System;
using System.IO;

using Umdf.SideShow.Contents;
using Umdf.SideShow.Events;

namespace Umdf.SideShow.PocketPC
{
    public class PocketPCClientChannel : PocketPCChannelBase, ICallbackChannel
    {
        private IPocketPCChannel _channel;

        public PocketPCClientChannel(IPocketPCChannel channel)
        {
            _channel = channel;

        }

        protected override void OnDataReceived(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            using (BinaryReader reader = new BinaryReader(ms))
            {
                // One buffer may carry several commands; the loop ends once the reader reaches the
                // end of the buffer.
                while (ms.Position < ms.Length)
                {
                    // A command GUID that matches no branch consumes only its 16 bytes, and the
                    // next read starts right after it.
                    Guid command = new Guid(reader.ReadBytes(16));
                    if (command == ChannelMessages.AddApplication)
                    {
                        SideShowApplication app = new SideShowApplication(reader);
                        _channel.AddApplication(app);
                    }
                    else if (command == ChannelMessages.RemoveApplication)
                    {
                        Guid appId = new Guid(reader.ReadBytes(16));
                        _channel.RemoveApplication(appId);
                    }
                    else if (command == ChannelMessages.AddContent)
                    {
                        Guid appId = new Guid(reader.ReadBytes(16));
                        Guid endpointId = new Guid(reader.ReadBytes(16));
                        string typeName = reader.ReadString();
                        // The type name comes from the stream and must resolve to a Content
                        // subclass. That type is then built through its BinaryReader constructor
                        // and reads its own payload.
                        Type t = Type.GetType(typeName);
                        if (t == null || !typeof(Content).IsAssignableFrom(t))
                        {
                            throw new InvalidDataException("Unexpected content type: " + typeName);
                        }

                        Content c = (Content)Activator.CreateInstance(t, new object[] { reader });
                        _channel.AddContent(appId, endpointId, c);
                    }
                    else if (command == ChannelMessages.RemoveContent)
                    {
                        Guid appId = new Guid(reader.ReadBytes(16));
                        Guid endpointId = new Guid(reader.ReadBytes(16));
                        // RemoveContent carries the app id, the endpoint id and a uint32 content
                        // id; Initialize and Deinitialize carry no payload.
                        uint contentId = reader.ReadUInt32();
                        _channel.RemoveContent(appId, endpointId, contentId);
                    }
                    else if (command == ChannelMessages.Initialize)
                    {
                        _channel.Initialize();
                    }
                    else if (command == ChannelMessages.Deinitialize)
                    {
                        _channel.Deinitialize();
                    }
                }
            }
        }

        public void PostEvent(SideShowEvent e)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                // Layout: the PostEvent GUID, the event's full type name, then the event's own
                // fields, all sent as one buffer.
                writer.Write(ChannelMessages.PostEvent.ToByteArray());
                writer.Write(e.GetType().FullName);
                e.SerializeObject(writer);
                Send(ms.ToArray());
            }
        }
    }
}
