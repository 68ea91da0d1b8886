/*
 * Compile-time constant for the SCF XML namespace, which callers copy into their own code when
 * they are compiled.
 */
namespace Umdf.SideShow.Scf
{
    public static class ScfConstants
    {
        public const string ScfNamespace = "http://schemas.microsoft.com/sideshow/2006/scf";
    }
}
