/*
 * Alignment values that XmlSerializer writes and reads as l, r and c.
 */
using System.Xml.Serialization;

namespace Umdf.SideShow.Scf.ObjectModel
{
    public enum ScfAlignment
    {
        [XmlEnum("l")]
        Left,
        [XmlEnum("r")]
        Right,
        [XmlEnum("c")]
        Center
    }
}
