/*
 * A line-break element with no data of its own, created for br.
 */
using Umdf.SideShow.Scf.ObjectModel;

#pragma warning disable 1591

namespace Umdf.SideShow.Scf.ObjectModel
{
    public class ScfBreak : ScfObject
    {
    }
}
