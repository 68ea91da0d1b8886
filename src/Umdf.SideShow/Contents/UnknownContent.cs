/*
 * Keeps content of an unrecognised format as opaque bytes, saved as a .dat file and streamed as
 * the base fields, an int32 length and the raw bytes.
 */
using System.IO;

namespace Umdf.SideShow.Contents
{
    public class UnknownContent : Content
    {
        private byte[] _data;

        public UnknownContent(BinaryReader reader)
        {
            DeserializeObject(reader);
        }

        public UnknownContent(uint id, byte[] data) :
            base(id)
        {
            _data = data;
        }

        public byte[] Data
        {
            get
            {
                return _data;
            }
        }

        public override void Save(string dir)
        {
            string path = Path.Combine(dir, Id.ToString() + ".dat");
            File.WriteAllBytes(path, _data);
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);
            // ReadBytes returns fewer bytes than length when the stream ends early, so a short
            // payload gives a shorter array rather than an exception.
            int length = reader.ReadInt32();
            _data = reader.ReadBytes(length);
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);
            writer.Write(_data.Length);
            writer.Write(_data);
        }
    }
}
