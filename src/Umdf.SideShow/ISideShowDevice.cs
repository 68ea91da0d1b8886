/*
 * Device contract with a readable and writable Enabled switch and a way to post events.
 */
using Umdf.SideShow.Events;

namespace Umdf.SideShow
{
    public interface ISideShowDevice
    {
        bool Enabled { get; set; }
        void PostEvent(SideShowEvent e);
    }
}
