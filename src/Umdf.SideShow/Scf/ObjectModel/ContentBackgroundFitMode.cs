/*
 * Background fit modes that XmlSerializer writes and reads as the one-letter codes s, t and c.
 */
using System.Xml.Serialization;

namespace Umdf.SideShow.Scf.ObjectModel
{
    public enum ContentBackgroundFitMode
    {
        [XmlEnum("s")]
        Scale,
        [XmlEnum("t")]
        Tile,
        [XmlEnum("c")]
        Center
    }
}
