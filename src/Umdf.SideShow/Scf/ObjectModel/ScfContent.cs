/*
 * Models a content page: a background image id, a fit mode, a context menu id and an ordered list
 * of text, break, image and button children. It is filled either from XML, where unrecognised
 * child elements are skipped, or from the binary stream that SerializeObject produces. In that
 * stream each child is prefixed by its type name and then writes its own fields.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

using Umdf.SideShow.Scf.ObjectModel;

#pragma warning disable 1591

namespace Umdf.SideShow.Scf.ObjectModel
{
    public class ScfContent : ScfBodyElement
    {
        private uint _backgroundImageId;
        private ContentBackgroundFitMode _backgroundFitMode;
        private uint _contextMenuId;
        private List<ScfObject> _children;

        public uint BackgroundImageId
        {
            get { return _backgroundImageId; }
            set { _backgroundImageId = value; }
        }

        public ContentBackgroundFitMode BackgroundFitMode
        {
            get { return _backgroundFitMode; }
            set { _backgroundFitMode = value; }
        }

        public uint ContextMenuId
        {
            get { return _contextMenuId; }
            set { _contextMenuId = value; }
        }

        /// <summary>
        /// The list is created on first access, so Children is never null and an empty page still
        /// writes a count of zero.
        /// </summary>
        public List<ScfObject> Children
        {
            get { if (_children == null) { _children = new List<ScfObject>(); } return _children; }
        }

        protected internal override void DeserializeFromXml(XmlNode node)
        {
            base.DeserializeFromXml(node);
            _backgroundImageId = GetAttribute<uint>(node, "bg");
            _backgroundFitMode = GetAttribute<ContentBackgroundFitMode>(node, "bgfit");
            _contextMenuId = GetAttribute<uint>(node, "menuid");

            // Only txt, br, img and btn children are kept, in document order. Text nodes, comments
            // and other elements fall through with o still null.
            foreach (XmlNode child in node.ChildNodes)
            {
                ScfObject o = null;
                switch (child.LocalName)
                {
                    case "txt": o = new ScfText(); break;
                    case "br": o = new ScfBreak(); break;
                    case "img": o = new ScfImage(); break;
                    case "btn": o = new ScfButton(); break;
                }

                if (o != null)
                {
                    o.DeserializeFromXml(child);
                    Children.Add(o);
                }
            }
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);

            // Binary layout: fit mode as int32, background id, menu id, child count, then each
            // child's full type name and fields. DeserializeObject reads in this same order.
            writer.Write((int)_backgroundFitMode);
            writer.Write(_backgroundImageId);
            writer.Write(_contextMenuId);
            writer.Write(Children.Count);

            foreach (ScfObject child in Children)
            {
                writer.Write(child.GetType().FullName);
                child.SerializeObject(writer);
            }
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            _backgroundFitMode = (ContentBackgroundFitMode)reader.ReadInt32();
            _backgroundImageId = reader.ReadUInt32();
            _contextMenuId = reader.ReadUInt32();

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string typeName = reader.ReadString();
                // FullName is not assembly-qualified, so Type.GetType resolves only types from the
                // calling assembly or mscorlib. The check then admits only ScfObject subclasses,
                // which are created through their parameterless constructor.
                Type t = Type.GetType(typeName);
                if (t == null || !typeof(ScfObject).IsAssignableFrom(t))
                {
                    throw new InvalidDataException("Unexpected object type: " + typeName);
                }

                ScfObject o = (ScfObject)Activator.CreateInstance(t);
                o.DeserializeObject(reader);
                // Children are appended to the existing list, so this expects a freshly created
                // instance.
                Children.Add(o);
            }
        }
    }
}
