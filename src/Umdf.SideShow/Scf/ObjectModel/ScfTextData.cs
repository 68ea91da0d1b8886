/*
 * Holds one run of text with a color and an emphasis flag, or a line break. It writes itself to
 * and reads itself from a binary stream in a fixed field order.
 */
using System;
using System.Drawing;
using System.IO;

namespace Umdf.SideShow.Scf.ObjectModel
{
    public class ScfTextData : ScfObject
    {
        private bool _emphasized;
        private bool _lineBreak;

        /// <summary>
        /// These defaults give runs made by the parameterless or line-break constructor non-null
        /// text and a black color. BinaryWriter.Write rejects a null string.
        /// </summary>
        private String _text = String.Empty;
        private Color _color = Color.Black;

        public ScfTextData()
        {
        }

        public ScfTextData(String text, Color color, bool emphasized)
        {
            _text = text;
            _color = color;
            _emphasized = emphasized;
        }

        /// <summary>
        /// A line-break run keeps the empty text, black color and no emphasis.
        /// </summary>
        public ScfTextData(bool lineBreak)
        {
            _lineBreak = lineBreak;
        }

        public String Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }

        public bool Emphasized
        {
            get
            {
                return _emphasized;
            }
            set
            {
                _emphasized = value;
            }
        }

        public bool LineBreak
        {
            get
            {
                return _lineBreak;
            }
            set
            {
                _lineBreak = value;
            }
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);
            writer.Write(_text);
            // Color is stored as its 32-bit ARGB value. Color.Black is written as -16777216 and
            // read back as an unnamed color with the same ARGB, which is not equal to Color.Black
            // under Color equality.
            writer.Write(_color.ToArgb());
            writer.Write(_emphasized);
            writer.Write(_lineBreak);
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);
            // Fields are read in exactly the order SerializeObject writes them: text, ARGB,
            // emphasized, then line break.
            _text = reader.ReadString();
            _color = Color.FromArgb(reader.ReadInt32());
            _emphasized = reader.ReadBoolean();
            _lineBreak = reader.ReadBoolean();
        }
    }
}
