namespace Umdf.SideShow.Scf.ObjectModel
{
    /// <summary>
    /// Represents a simple divider element that separates two objects.
    /// </summary>
    public class ScfDivider : ScfObject
    {
    }
}
