/*
 * Content that keeps an SCF XML document in two forms: the raw XmlDocument and a parsed
 * ScfDocument. It is built either from an id and an already loaded document, or by reading a
 * binary stream. The binary form holds the base id, then the parsed document's own binary form,
 * then the raw XML text, and both directions use that order. Save writes the raw XML to a file
 * named after the id.
 */
using System.IO;
using System.Xml;
using Umdf.SideShow.Scf.Events;
using Umdf.SideShow.Scf.ObjectModel;

namespace Umdf.SideShow.Scf.Contents
{
    /// <summary>
    /// Defines a content that is an XML document
    /// </summary>
    public class ScfContent : Umdf.SideShow.Contents.Content
    {
        // Extensions to the content base class.
        public ScfContent() {}

        public ScfContent(BinaryReader reader)
        {
            DeserializeObject(reader);
        }

        public ScfContent(uint id, XmlDocument scfDoc)
            : base(id)
        {
            _rawXmlDoc = scfDoc;
            // Parsed eagerly, so a malformed SCF document fails here instead of at first access.
            _scfDocument = ScfDocument.Load(_rawXmlDoc);
        }


        /// <summary>
        /// Gets the SCF document of the content.
        /// </summary>
        public ScfDocument ScfDocument
        {
            get
            {
                // Parses the raw document only when no parsed copy exists yet.
                if (_scfDocument == null)
                {
                    _scfDocument = ScfDocument.Load(_rawXmlDoc);
                }

                return _scfDocument;
            }
        }

        public override void Save(string dir)
        {
            // Example: id 7 saved to folder dir gives dir/7.xml.
            string p = Path.Combine(dir, this.Id.ToString() + ".xml");

            _rawXmlDoc.Save(p);
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            _scfDocument = new ScfDocument();
            _scfDocument.DeserializeObject(reader);
            _rawXmlDoc = new XmlDocument();
            // Must read in the same order that SerializeObject writes: parsed document first, then
            // the XML string.
            _rawXmlDoc.LoadXml(reader.ReadString());
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);

            // Goes through the property rather than the field, so a document that has not been
            // parsed yet is parsed before it is written.
            ScfDocument.SerializeObject(writer);
            writer.Write(_rawXmlDoc.OuterXml);
        }

        // Data
        XmlDocument _rawXmlDoc;
        ScfDocument _scfDocument;
    }
}
