/*
 * Button codes numbered from 1, so 0 matches no member, and Back stands apart at 0xFF00.
 */
namespace Umdf.SideShow.Scf
{
    public enum ScfButton
    {
        Menu = 1,
        Select = 2,
        Up = 3,
        Down = 4,
        Left = 5,
        Right = 6,
        Play = 7,
        Pause = 8,
        FastForward = 9,
        Rewind = 10,
        Stop = 11,
        Back = 0xFF00
    }
}
