using System.IO;

namespace Umdf.SideShow.Contents
{
    /// <summary>
    /// Defines the base class for contents
    /// </summary>
    public abstract class Content : SideShowObject
    {
        // ctor
        protected Content() { }
        protected Content(uint id) { this._id = id; }


        /// <summary>
        /// Each content type writes its own on-disk form into the given directory.
        /// </summary>
        public abstract void Save(string dir);

        /// <summary>
        /// Gets the id of the content.
        /// </summary>
        public uint Id { get { return _id; } }

        uint _id;

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);
            // The id is read after the base fields, mirroring SerializeObject. Any change in order
            // breaks round-tripping.
            _id = reader.ReadUInt32();
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);
            writer.Write(_id);
        }

    }
}
