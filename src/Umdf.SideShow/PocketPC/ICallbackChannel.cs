/*
 * Channel contract with a single method for posting a SideShowEvent.
 */
using Umdf.SideShow.Events;

namespace Umdf.SideShow.PocketPC
{
    public interface ICallbackChannel
    {
        void PostEvent(SideShowEvent e);
    }
}
