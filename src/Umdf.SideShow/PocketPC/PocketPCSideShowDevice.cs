/*
 * Binds the generic SideShow device to the PocketPC driver type.
 */
using Umdf.ComInterop;

namespace Umdf.SideShow.PocketPC
{
    public class PocketPCSideShowDevice :
        SideShowDevice<PocketPCSideShowDriver>
    {
    }
}
