/*
 * A text-only content item with the fixed glance id; it is saved to disk as a .txt file and
 * streamed as its base fields followed by one length-prefixed string.
 */
using System.IO;
using Umdf.ComInterop;

namespace Umdf.SideShow.Contents
{
    public class GlanceContent : Content
    {
        private string _text;

        /// <summary>
        /// Used when content is rebuilt from a stream by type name; every field comes from
        /// DeserializeObject.
        /// </summary>
        public GlanceContent(BinaryReader reader)
        {
            DeserializeObject(reader);
        }

        public GlanceContent(string text) :
            base(SideShowConstants.CONTENT_ID_GLANCE)
        {
            _text = text;
        }

        public string Text
        {
            get
            {
                return _text;
            }
        }

        public override void Save(string dir)
        {
            string path = Path.Combine(dir, Id.ToString() + ".txt");
            File.WriteAllText(path, _text);
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);
            writer.Write(_text);
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);
            _text = reader.ReadString();
        }
    }
}
