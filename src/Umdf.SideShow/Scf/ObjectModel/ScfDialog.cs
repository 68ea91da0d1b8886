/*
 * Models a dialog: an image id, a list of text items and a list of buttons. Loading from XML sorts
 * txt and btn children into the two lists and ignores everything else. The binary form writes the
 * image id, then the texts, then the buttons, each list as a count followed by type-name-prefixed
 * items.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

using Umdf.SideShow.Scf.ObjectModel;

#pragma warning disable 1591

namespace Umdf.SideShow.Scf.ObjectModel
{
    public class ScfDialog : ScfBodyElement
    {
        private uint _imageId;
        private List<ScfText> _text;
        private List<ScfButton> _buttons;

        public uint ImageId { get { return _imageId; } set { _imageId = value; } }
        /// <summary>
        /// Both lists are created on first access, so callers and the writers never see null, and
        /// an empty list writes a count of zero.
        /// </summary>
        public List<ScfText> Text { get { if (_text == null) { _text = new List<ScfText>(); } return _text; } }
        public List<ScfButton> Buttons { get { if (_buttons == null) { _buttons = new List<ScfButton>(); } return _buttons; } }

        protected internal override void DeserializeFromXml(XmlNode node)
        {
            base.DeserializeFromXml(node);
            
            _imageId = GetAttribute<uint>(node, "imgid");

            foreach (XmlNode child in node.ChildNodes)
            {
                // Texts and buttons may interleave in the XML, but each list keeps only the
                // relative order of its own kind.
                switch (child.LocalName)
                {
                    case "txt":
                        {
                            ScfText text = new ScfText();
                            text.DeserializeFromXml(child);
                            Text.Add(text);
                        }
                        break;

                    case "btn":
                        {
                            ScfButton button = new ScfButton();
                            button.DeserializeFromXml(child);
                            Buttons.Add(button);
                        }
                        break;
                }
            }
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);
            writer.Write(_imageId);

            // Texts must be written before buttons, because DeserializeObject reads the first
            // count as the text count.
            writer.Write(Text.Count);
            foreach (ScfText text in Text)
            {
                writer.Write(text.GetType().FullName);
                text.SerializeObject(writer);
            }

            writer.Write(Buttons.Count);
            foreach (ScfButton button in Buttons)
            {
                writer.Write(button.GetType().FullName);
                button.SerializeObject(writer);
            }
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            _imageId = reader.ReadUInt32();

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string typeName = reader.ReadString();
                Type t = Type.GetType(typeName);
                // Accepts ScfText or any subclass; a name that fails to resolve or names another
                // type stops the read with InvalidDataException.
                if (t == null || !typeof(ScfText).IsAssignableFrom(t))
                {
                    throw new InvalidDataException("Unexpected text type: " + typeName);
                }

                ScfText text = (ScfText)Activator.CreateInstance(t);
                text.DeserializeObject(reader);
                Text.Add(text);
            }

            // This count is read only after every text item has consumed its own fields, so the
            // stream position sits exactly on it.
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string typeName = reader.ReadString();
                Type t = Type.GetType(typeName);
                if (t == null || !typeof(ScfButton).IsAssignableFrom(t))
                {
                    throw new InvalidDataException("Unexpected button type: " + typeName);
                }

                // Each button reads its own fields through DeserializeObject, which leaves the
                // stream at the next type name.
                ScfButton button = (ScfButton)Activator.CreateInstance(t);
                button.DeserializeObject(reader);
                Buttons.Add(button);
            }
        }
    }
}
