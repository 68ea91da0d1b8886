/*
 * Models a menu with a select action and an ordered list of child items, dividers and buttons. The
 * menu is built either from XML child nodes or from a binary stream. The binary form writes each
 * child's full type name before its fields, so reading can recreate the matching subclass without
 * a fixed list of types.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Umdf.SideShow.Scf.ObjectModel
{
    public class ScfMenu : ScfBodyElement
    {
        private MenuSelectAction _selectAction;
        private List<ScfObject> _children;

        public MenuSelectAction SelectAction
        {
            get
            {
                return _selectAction;
            }
            set
            {
                _selectAction = value;
            }
        }

        public List<ScfObject> Children
        {
            get
            {
                // The list is created on first access. The XML path adds through this property,
                // while the binary path replaces the field directly.
                if (_children == null)
                    _children = new List<ScfObject>();

                return _children;
            }
        }

        protected internal override void DeserializeFromXml(XmlNode node)
        {
            base.DeserializeFromXml(node);
            _selectAction = GetAttribute<MenuSelectAction>(node, "selectaction");

            foreach (XmlNode childNode in node.ChildNodes)
            {
                ScfObject o = null;

                // Child nodes with any other local name, including text and comment nodes, produce
                // no object and are skipped.
                switch (childNode.LocalName)
                {
                    case "item":
                        o = new ScfMenuItem();
                        break;
                    case "div":
                        o = new ScfDivider();
                        break;
                    case "btn":
                        o = new ScfButton();
                        break;
                }

                if (o != null)
                {
                    o.DeserializeFromXml(childNode);
                    // Appends after any children already present, so XML deserialization adds to
                    // the existing list instead of replacing it.
                    Children.Add(o);
                }
            }
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);
            writer.Write((int)_selectAction);

            writer.Write(Children.Count);

            foreach (ScfObject o in Children)
            {
                // The type name precedes each child's fields. DeserializeObject resolves it with
                // Type.GetType and then creates the child through its parameterless constructor.
                writer.Write(o.GetType().FullName);
                o.SerializeObject(writer);
            }
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);
            _selectAction = (MenuSelectAction)reader.ReadInt32();

            int length = reader.ReadInt32();

            // Unlike the XML path, this starts from a fresh list, so earlier children are
            // discarded.
            _children = new List<ScfObject>();

            for (int i = 0; i < length; i++)
            {
                string typeString = reader.ReadString();
                Type t = Type.GetType(typeString);
                ScfObject o = (ScfObject)Activator.CreateInstance(t);
                o.DeserializeObject(reader);
                _children.Add(o);
            }
        }
    }
}
