using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Globalization;

namespace Umdf.SideShow.Scf.ObjectModel
{
    /// <summary>
    /// Represents a block of body text in an SCF document.
    /// </summary>
    public class ScfText : ScfObject
    {
        ScfAlignment _alignment;
        bool _wrap;
        /// <summary>
        /// Hex RGB with no alpha, black by default. DeserializeFromXml parses it with int.Parse in
        /// hex style.
        /// </summary>
        string _color = "000000";
        List<ScfTextData> _text;

        /// <summary>
        /// Gets or sets a value that specifies the alignment of text.
        /// </summary>
        public ScfAlignment Alignment { get { return _alignment; } set { _alignment = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether to automatically wrap the text within the parent container.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if wrap; otherwise, <c>false</c>.
        /// </value>
        public bool Wrap { get { return _wrap; } set { _wrap = value; } }
        /// <summary>
        /// Gets the color of the text as hex rgb string.
        /// </summary>
        public string Color { get { return _color; } set { _color = value; } }
        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public List<ScfTextData> Text
        {
            // Created on first access, so callers and SerializeObject get an empty list rather
            // than null.
            get
            {
                if (_text == null)
                {
                    _text = new List<ScfTextData>();
                }

                return _text;
            }
        }

        /// <summary>
        /// Deserializes from the XML.
        /// </summary>
        /// <param name="node">The node.</param>
        protected internal override void DeserializeFromXml(XmlNode node)
        {
            base.DeserializeFromXml(node);

            // A missing attribute falls back to GetAttribute's default; for clr that default is
            // "000000".
            _alignment = GetAttribute<ScfAlignment>(node, "align");
            _wrap = GetAttribute<bool>(node, "wrap");
            _color = GetAttribute<string>(node, "clr", "000000");

            // Flattens mixed content into runs that share one color and emphasis. For example,
            // 'a<em>b</em>c' yields three runs: "a", "b" emphasized, and "c".
            _text = new List<ScfTextData>();
            XmlNode child = node.FirstChild;

            ScfTextData current = new ScfTextData();
            // Forces alpha to 255 because the hex holds only RGB, so "FF0000" becomes opaque red.
            current.Color = System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(int.Parse(Color, NumberStyles.HexNumber)));
            // The color to restore when a clr element closes. Only one level is remembered.
            Color parentColor = current.Color;

            // A node with no children still yields one empty run through the final Add.
            bool done = child == null;
            while (!done)
            {
                if (child.NodeType == XmlNodeType.Text) // If the node cannot contain child nodes.
                {
                    current.Text += child.Value; // Append text to current element.
                }
                else if (child.LocalName == "em") // Emphasis
                {
                    if (!current.Emphasized)
                    {
                        // An empty run is reused in place rather than stored, so emphasis never
                        // adds an empty run.
                        if (!String.IsNullOrEmpty(current.Text))
                        {
                            _text.Add(current);
                            current = new ScfTextData("", current.Color, true);// Flip the current element.
                        }

                        current.Emphasized = true;
                    }
                }
                else if (child.LocalName == "clr") // Color
                {
                    // Throws if a clr element has no rgb attribute or the value is not hex.
                    Color newColor = System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(int.Parse(child.Attributes["rgb"].Value, NumberStyles.HexNumber)));

                    if (current.Color != newColor) // Only flip the element if their colors are different.
                    {
                        // Overwritten on every change, so nested clr elements restore only to the
                        // color just outside the innermost one.
                        parentColor = current.Color;
                        // Terminate the current element.
                        if (!String.IsNullOrEmpty(current.Text))
                        {
                            _text.Add(current);
                            current = new ScfTextData("", newColor, current.Emphasized); // Flip the element.
                        }
                        current.Color = newColor;
                    }
                }
                else if (child.LocalName == "br") // Line Break
                {
                    // A break always stores the current run, even when empty, followed by a break
                    // marker run.
                    _text.Add(current);
                    _text.Add(new ScfTextData(true));
                    current = new ScfTextData("", current.Color, current.Emphasized);
                }

                // A depth-first walk without recursion: go to the first child, else the next
                // sibling, else climb.
                if (child.HasChildNodes)
                {
                    child = child.FirstChild;
                }
                else if (child.NextSibling != null) // Move to next sibling.
                {
                    child = child.NextSibling;
                }
                else if (child.ParentNode != node) // Move to the sibling of the nearest ancestor that has one.
                {
                    // Built before climbing, so each closing em or clr element can undo its effect
                    // on the next run only.
                    ScfTextData next = new ScfTextData("", current.Color, current.Emphasized);
                    do // Leave each element that ends here.
                    {
                        child = child.ParentNode;
                        if (child.LocalName == "em")
                        {
                            next.Emphasized = false;
                        }
                        else if (child.LocalName == "clr")
                        {
                            next.Color = parentColor;
                        }
                    }
                    while (child.NextSibling == null && child.ParentNode != node);
                    // The climb stopped at an ancestor that has a sibling; the finished run is
                    // stored and the walk resumes there.
                    if (child.NextSibling != null)
                    {
                        _text.Add(current);
                        current = next;
                        child = child.NextSibling;
                    }
                    else
                    {
                        // The climb reached a direct child of node with no sibling, so the whole
                        // content has been read.
                        done = true;
                    }
                }
                else
                {
                    done = true;
                }
            }
            // The last run is always stored, even when empty.
            _text.Add(current);
        }

        /// <summary>
        /// Serializes the object.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);

            // The field order must match DeserializeObject.
            writer.Write((int)_alignment);
            writer.Write(_wrap);
            writer.Write(_color);
            writer.Write(Text.Count);
            foreach (ScfTextData data in Text)
            {
                // The type name is written for each item so that ScfTextData subclasses come back
                // as the same type.
                writer.Write(data.GetType().FullName);
                data.SerializeObject(writer);
            }
        }
        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            _alignment = (ScfAlignment)reader.ReadInt32();
            _wrap = reader.ReadBoolean();
            _color = reader.ReadString();
            int textCount = reader.ReadInt32();
            _text = new List<ScfTextData>();
            for (int i = 0; i < textCount; ++i)
            {
                string typeName = reader.ReadString();
                // The name has no assembly part, so Type.GetType resolves it only in the calling
                // assembly or mscorlib.
                Type textDataType = Type.GetType(typeName);
                // Rejects names that do not resolve to ScfTextData or a subclass before anything
                // is created.
                if (textDataType == null || !typeof(ScfTextData).IsAssignableFrom(textDataType))
                {
                    throw new InvalidDataException("Unexpected text data type: " + typeName);
                }
                // Requires a public parameterless constructor on the data type.
                ScfTextData data = (ScfTextData)Activator.CreateInstance(textDataType);
                data.DeserializeObject(reader);
                _text.Add(data);
            }
        }
    }
}
