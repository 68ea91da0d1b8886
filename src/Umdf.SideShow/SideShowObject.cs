using System.IO;

namespace Umdf.SideShow
{
    public abstract class SideShowObject
    {
        /// <summary>
        /// Write the object into a message
        /// </summary>
        /// <param name="writer">The writer on which data can be written.</param>
        public void Serialize(BinaryWriter writer)
        {
            // Serialize and Deserialize just forward to the virtual methods. Overrides call base
            // first and read fields in the same order they write them.
            SerializeObject(writer);
        }

        /// <summary>
        /// Read the object from a message
        /// </summary>
        /// <param name="reader">The reader on which data can be read.</param>
        public void Deserialize(BinaryReader reader)
        {
            DeserializeObject(reader);
        }

        /// <summary>
        /// The empty base writes nothing, so a type without overrides round-trips as zero bytes.
        /// </summary>
        protected internal virtual void SerializeObject(BinaryWriter writer)
        {
        }

        protected internal virtual void DeserializeObject(BinaryReader reader)
        {
        }
    }
}
