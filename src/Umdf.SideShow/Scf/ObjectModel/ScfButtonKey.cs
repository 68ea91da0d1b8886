/*
 * Button keys that XmlSerializer writes and reads as lowercase names, and any text outside these
 * five makes deserialization fail.
 */
using System.Xml.Serialization;

namespace Umdf.SideShow.Scf.ObjectModel
{
    public enum ScfButtonKey
    {
        [XmlEnum("enter")]
        Enter,
        [XmlEnum("back")]
        Back,
        [XmlEnum("home")]
        Home,
        [XmlEnum("left")]
        Left,
        [XmlEnum("right")]
        Right
    }
}
