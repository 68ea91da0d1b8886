/*
 * Root of an SCF object tree. It holds one body (a menu, dialog or content), built either from the
 * first child of an XML document's root or from a binary stream. In the stream the body is its
 * type name followed by its fields.
 */
using System;
using System.IO;
using System.Xml;

using Umdf.SideShow.Scf.ObjectModel;

#pragma warning disable 1591

namespace Umdf.SideShow.Scf.ObjectModel
{
    public class ScfDocument : ScfObject
    {
        private ScfBodyElement _body;

        public ScfBodyElement Body
        {
            get { return _body; }
            set { _body = value; }
        }

        public static ScfDocument Load(XmlDocument doc)
        {
            ScfDocument ret = new ScfDocument();
            ret.DeserializeFromXml(doc.DocumentElement);
            return ret;
        }

        protected internal override void DeserializeFromXml(XmlNode node)
        {
            base.DeserializeFromXml(node);

            // Only FirstChild is examined. A root with no children leaves the body as it was, and
            // a first child that is not menu, dialog or content, including a comment node, throws.
            if (node.FirstChild != null)
            {
                _body = null;
                switch (node.FirstChild.LocalName)
                {
                    case "menu": _body = new ScfMenu(); break;
                    case "dialog": _body = new ScfDialog(); break;
                    case "content": _body = new ScfContent(); break;
                    default: throw new Exception("Invalid body child element: " + node.FirstChild.LocalName);
                }

                _body.DeserializeFromXml(node.FirstChild);
            }
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);

            // Needs a body to be set; a document loaded from a childless root has none.
            writer.Write(_body.GetType().FullName);
            _body.SerializeObject(writer);
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            string typeName = reader.ReadString();
            Type t = Type.GetType(typeName);
            if (t == null || !typeof(ScfBodyElement).IsAssignableFrom(t))
            {
                throw new InvalidDataException("Unexpected body element type: " + typeName);
            }
            // The body type needs a public parameterless constructor for Activator to build it.
            _body = (ScfBodyElement)Activator.CreateInstance(t);
            _body.DeserializeObject(reader);
        }
    }
}
