using System.Text;
using System.IO;
using System.Xml;
using Umdf.ComInterop;
using Umdf.SideShow.Scf.Contents;

namespace Umdf.SideShow.Contents
{
    class ContentFactory
    {
        public static Content Create(uint id, byte[] data)
        {
            if (id == SideShowConstants.CONTENT_ID_GLANCE)
            {
                // the initial Glance page is always content '0'
                string text = Encoding.UTF8.GetString(data);
                return new GlanceContent(text);
            }

            // Let's sniff here to see if this is SCF
            try
            {
                XmlDocument document = new XmlDocument();
                // A null resolver keeps Load from fetching DTDs or entities that the data refers
                // to.
                document.XmlResolver = null;
                using (MemoryStream ms = new MemoryStream(data))
                {
                    // Any data that parses as XML is taken as SCF. If Load or the ScfContent
                    // constructor throws, the data is tried as an image.
                    document.Load(ms);
                    return new ScfContent(id, document);
                }
            }
            catch { }

            // If we get here, this is not SCF. 
            // Try to create an image content - if we fail,
            // treat this as unknown content
            try
            {
                using (MemoryStream ms = new MemoryStream(data))
                {
                    // ImageContent copies the bitmap, so disposing the stream afterwards leaves
                    // the stored image intact.
                    System.Drawing.Image bmp = new System.Drawing.Bitmap(ms);
                    return new ImageContent(id, bmp);
                }
            }
            catch {}

            // Data that is neither XML nor a decodable image is kept as raw bytes.
            return new UnknownContent(id, data);
        }
    }
}
