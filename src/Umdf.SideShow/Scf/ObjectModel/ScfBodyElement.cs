using System.Xml;
using System.IO;

namespace Umdf.SideShow.Scf.ObjectModel
{
    /// <summary>
    /// Property structure for SCF elements that have ids, titles.
    /// </summary>
    public abstract class ScfBodyElement : ScfObject
    {
        uint _id;
        string _title = string.Empty;

        protected ScfBodyElement()
        {
        }

        /// <summary>
        /// Gets or sets the unique identifier that represents the object. 
        /// </summary>
        public uint Id { get { return _id; } set { _id = value; } }
        /// <summary>
        /// Gets or sets the identifying title that is associated with the object. 
        /// </summary>
        public string Title { get { return _title; } set { _title = value; } }

        protected internal override void DeserializeFromXml(XmlNode node)
        {
            base.DeserializeFromXml(node);

            _id = GetAttribute<uint>(node, "id");
            // Falling back to empty keeps Title non-null when the attribute is absent.
            _title = GetAttribute<string>(node, "title", string.Empty);
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);

            // Written after the base fields, id then title; DeserializeObject must read in this
            // same order or the stream falls out of step.
            writer.Write(_id);
            // BinaryWriter.Write(string) throws on null, so Title must be non-null here.
            writer.Write(_title);
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            _id = reader.ReadUInt32();
            _title = reader.ReadString();
        }
    }
}
