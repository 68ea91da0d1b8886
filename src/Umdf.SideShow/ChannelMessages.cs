/*
 * Fixed GUIDs that tag each kind of message in the protocol between the driver and the client. The
 * kinds are adding and removing applications and content, posting an event, and initializing and
 * deinitializing the channel. Both sides must use the same values for a message to be recognised.
 */
using System;

namespace Umdf.SideShow
{
    /// <summary>
    /// Class representing the simple messaging protocol used between
    /// the SideShow driver and the client.
    /// </summary>
    static class ChannelMessages
    {
        public static readonly Guid AddApplication = new Guid("5608862D-08E8-439a-AD9D-4FF53797A2F2");
        public static readonly Guid RemoveApplication = new Guid("D3B741B0-3DDE-43ad-A02D-9BFE23F2E5C7");

        public static readonly Guid AddContent = new Guid("27876E3F-F8FC-4449-806C-EA74569E487B");
        public static readonly Guid RemoveContent = new Guid("B3BAC826-F4B6-4f12-B3A1-4A36067A785F");

        public static readonly Guid PostEvent = new Guid("542403F5-D754-4ff1-A72D-B2F925E30844");

        public static readonly Guid Initialize = new Guid("958B339B-8C9C-4af3-BB4E-A3147E48F1F6");
        public static readonly Guid Deinitialize = new Guid("B9351468-022E-4e42-A7A8-FB86F4CDAECB");
    }
}
