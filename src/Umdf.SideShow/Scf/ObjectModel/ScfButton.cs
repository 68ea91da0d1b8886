/*
 * Holds a button's key and target id. They are filled either from the key and target attributes of
 * a btn node, or from a binary stream laid out by SerializeObject.
 */
using System.Xml;
using System.IO;

namespace Umdf.SideShow.Scf.ObjectModel
{
    public class ScfButton : ScfObject
    {
        private ScfButtonKey _key;
        private uint _targetId;

        public ScfButtonKey Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        public uint TargetId
        {
            get
            {
                return _targetId;
            }
            set
            {
                _targetId = value;
            }
        }

        protected internal override void DeserializeFromXml(XmlNode node)
        {
            base.DeserializeFromXml(node);
            _key = GetAttribute<ScfButtonKey>(node, "key");
            _targetId = GetAttribute<uint>(node, "target");
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            // Base fields come first, then key and target. DeserializeObject reads in that same
            // order, so the two must change together.
            base.SerializeObject(writer);

            writer.Write((int)_key);
            writer.Write(_targetId);
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            // The key is written as a four-byte int and read back as a four-byte unsigned int, so
            // the same bytes are consumed and the target that follows stays aligned.
            _key = (ScfButtonKey)reader.ReadUInt32();
            _targetId = reader.ReadUInt32();
        }
    }
}
