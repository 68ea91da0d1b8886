/*
 * SCF image element. It reads its id, alignment, fit and alternate text from XML attributes, and
 * writes and reads them in the binary form in one fixed order after the base data.
 */
using System;
using System.Xml;

namespace Umdf.SideShow.Scf.ObjectModel
{
    public class ScfImage : ScfObject
    {
        public uint Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public ScfAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        public ScfImageFit ImageFit
        {
            get { return _imageFit; }
            set { _imageFit = value; }
        }

        public string AlternateText
        {
            get { return _alternateText; }
            set { _alternateText = value; }
        }

        protected internal override void DeserializeFromXml(XmlNode node)
        {
            base.DeserializeFromXml(node);
            // If the id, align or fit attribute is missing, the field gets the zero value of its
            // type. A missing alt attribute gives an empty string.
            _id = GetAttribute<UInt32>(node, "id");
            _alignment = GetAttribute<ScfAlignment>(node, "align");
            _imageFit = GetAttribute<ScfImageFit>(node, "fit");
            _alternateText = GetAttribute<String>(node, "alt", String.Empty);
        }

        protected internal override void SerializeObject(System.IO.BinaryWriter writer)
        {
            base.SerializeObject(writer);
            writer.Write(_id);
            writer.Write((int)_alignment);
            writer.Write((int)_imageFit);
            // Null text is written as an empty string because BinaryWriter.Write(string) throws on
            // null.
            writer.Write(_alternateText == null ? String.Empty : _alternateText);
        }

        protected internal override void DeserializeObject(System.IO.BinaryReader reader)
        {
            base.DeserializeObject(reader);
            _id = reader.ReadUInt32();
            // Enums are stored as int and cast back without checking, so an undefined number
            // survives as is.
            _alignment = (ScfAlignment)reader.ReadInt32();
            _imageFit = (ScfImageFit)reader.ReadInt32();
            _alternateText = reader.ReadString();
        }

        uint _id;
        ScfAlignment _alignment;
        ScfImageFit _imageFit;
        string _alternateText = String.Empty;
    }
}
