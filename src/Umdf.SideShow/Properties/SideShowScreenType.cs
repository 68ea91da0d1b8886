/*
 * Screen kinds, valued Bitmap 0 and Text 1 in declaration order.
 */
namespace Umdf.SideShow.Properties
{
    public enum SideShowScreenType
    {
        Bitmap,
        Text
    }
}
