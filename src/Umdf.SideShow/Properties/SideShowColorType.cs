/*
 * Display color kinds, valued Color 0, Greyscale 1 and BlackAndWhite 2 in declaration order.
 */
namespace Umdf.SideShow.Properties
{
    public enum SideShowColorType
    {
        Color,
        Greyscale,
        BlackAndWhite
    }
}
