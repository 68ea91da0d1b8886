/*
 * Channel contract for adding and removing applications and content, keyed by application and
 * endpoint GUIDs, with content removed by its uint id alone, plus initialize and deinitialize
 * calls.
 */
using System;

using Umdf.SideShow.Contents;

namespace Umdf.SideShow.PocketPC
{
    public interface IPocketPCChannel
    {
        void AddApplication(SideShowApplication app);
        void AddContent(Guid applicationId, Guid sideShowEndpointId, Content newContent);
        void RemoveApplication(Guid appId);
        void RemoveContent(Guid applicationId, Guid sideShowEndpointId, uint removedContentId);
        void Initialize();
        void Deinitialize();
    }
}
