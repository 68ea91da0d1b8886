/*
 * Image fit modes that XmlSerializer writes and reads as native, width, screen and auto, so the
 * XML carries these codes, not the member names.
 */
using System.Xml.Serialization;

namespace Umdf.SideShow.Scf.ObjectModel
{
    public enum ScfImageFit
    {
        [XmlEnum("native")]
        Native,
        [XmlEnum("width")]
        Width,
        [XmlEnum("screen")]
        Screen,
        [XmlEnum("auto")]
        Auto
    }
}
