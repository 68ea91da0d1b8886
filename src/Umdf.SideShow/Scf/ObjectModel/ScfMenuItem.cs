/*
 * One menu entry: ids for itself, its target, its image and its context menu, default and enabled
 * flags, and display text. It is filled from XML attributes and child nodes, or from a fixed
 * binary field order shared by SerializeObject and DeserializeObject.
 */
using System.IO;
using System.Xml;

#pragma warning disable 1591

namespace Umdf.SideShow.Scf.ObjectModel
{
    public class ScfMenuItem : ScfObject
    {
        private uint _id;
        /// <summary>
        /// Enabled starts as true, and XML loading passes true as the fallback for the enable
        /// attribute.
        /// </summary>
        private bool _enabled = true;
        private uint _targetId;
        private bool _isDefault;
        private uint _contextMenuId;
        private string _text = string.Empty;
        private uint _imageId;

        public uint Id { get { return _id; } set { _id = value; } }
        public uint TargetId { get { return _targetId; } set { _targetId = value; } }
        public uint ImageId { get { return _imageId; } set { _imageId = value; } }
        public bool IsDefault { get { return _isDefault; } set { _isDefault = value; } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; } }
        public uint ContextMenuId { get { return _contextMenuId; } set { _contextMenuId = value; } }
        public string Text { get { return _text; } set { _text = value; } }

        protected internal override void DeserializeFromXml(XmlNode node)
        {
            base.DeserializeFromXml(node);

            _id = GetAttribute<uint>(node, "id");
            _targetId = GetAttribute<uint>(node, "target");
            _isDefault = GetAttribute<bool>(node, "def");
            _enabled = GetAttribute<bool>(node, "enable", true);
            _contextMenuId = GetAttribute<uint>(node, "menuid");
            _imageId = GetAttribute<uint>(node, "imgid");
            // Text is rebuilt from scratch: each Text node is appended as it is and each br
            // element adds a CRLF, so "Open<br/>File" becomes "Open\r\nFile". Other child elements
            // add nothing.
            _text = string.Empty;

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Text)
                {
                    _text += child.Value;
                }
                else if (child.LocalName == "br")
                {
                    _text += "\r\n";
                }
            }
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);

            // Order: id, target, default flag, enabled flag, menu id, image id, text. BinaryWriter
            // writes each boolean as one byte.
            writer.Write(_id);
            writer.Write(_targetId);
            writer.Write(_isDefault);
            writer.Write(_enabled);
            writer.Write(_contextMenuId);
            writer.Write(_imageId);
            writer.Write(Text);
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            _id = reader.ReadUInt32();
            _targetId = reader.ReadUInt32();
            _isDefault = reader.ReadBoolean();
            _enabled = reader.ReadBoolean();
            _contextMenuId = reader.ReadUInt32();
            _imageId = reader.ReadUInt32();
            // The length-prefixed string is the last field, so anything after it belongs to the
            // next object in the stream.
            _text = reader.ReadString();
        }
    }
}
