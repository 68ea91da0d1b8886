/*
 * Menu select actions that XmlSerializer writes and reads as target or menuid.
 */
using System.Xml.Serialization;

namespace Umdf.SideShow.Scf.ObjectModel
{
    public enum MenuSelectAction
    {
        [XmlEnum("target")]
        Target,
        [XmlEnum("menuid")]
        MenuId
    }
}
