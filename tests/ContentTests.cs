/*
 * Checks that each content class writes itself into a folder as one file named after its content
 * id, and supplies PngBytes for the other tests' icons and images. Each test instance gets its own
 * temporary folder, made in the constructor and deleted with everything in it by Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using Umdf.SideShow.Contents;
using Xunit;

namespace Umdf.SideShow.Tests
{
    /// <summary>
    /// Content.Save writes each kind of content into a folder.
    /// </summary>
    public class ContentTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ContentTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Encodes a PNG of the given size with its top-left pixel set to red, so callers can check
        /// the width and height after decoding.
        /// </summary>
        public static byte[] PngBytes(int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.SetPixel(0, 0, Color.Red);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        [Fact]
        public void EachKindOfContentIsSavedUnderItsId()
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(ScfDocumentTests.DialogPage);
            byte[] data = new byte[] { 1, 2, 3, 0, 255 };

            // Glance text goes to 0.txt, SCF to id.xml, images to id.png and unknown data to
            // id.dat. The 0 and 255 bytes show the data is written unchanged.
            new GlanceContent("Three new mails").Save(_dir);
            new Umdf.SideShow.Scf.Contents.ScfContent(5, xml).Save(_dir);
            new ImageContent(6, Image.FromStream(new MemoryStream(PngBytes(4, 3)))).Save(_dir);
            new UnknownContent(7, data).Save(_dir);

            Assert.Equal("Three new mails", File.ReadAllText(Path.Combine(_dir, "0.txt")));
            XmlDocument saved = new XmlDocument();
            saved.Load(Path.Combine(_dir, "5.xml"));
            Assert.Equal(xml.OuterXml, saved.OuterXml);
            using (Image image = Image.FromFile(Path.Combine(_dir, "6.png")))
            {
                Assert.Equal(4, image.Width);
                Assert.Equal(ImageFormat.Png.Guid, image.RawFormat.Guid);
            }
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(_dir, "7.dat")));
        }
    }
}
