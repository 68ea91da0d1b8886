/*
 * Holds an image as content and remembers its encoding format. The format decides the file
 * extension when the image is saved. In a stream the image travels as the format GUID, an int32
 * byte length and the encoded bytes.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Umdf.SideShow;

namespace Umdf.SideShow.Contents
{
    public class ImageContent : Content
    {
        private Image _image;
        private ImageFormat _format;

        public ImageContent(BinaryReader reader)
        {
            DeserializeObject(reader);
        }

        public ImageContent(uint id, Image image) :
            base(id)
        {
            // The format is read from the source image because a Bitmap built from another image
            // reports an in-memory raw format, not the original encoding.
            _image = new Bitmap(image);
            _format = image.RawFormat;
        }

        public Image Image
        {
            get
            {
                return _image;
            }
        }

        public override void Save(string dir)
        {
            string extension = "png";

            // Takes the first extension of the encoder whose FormatID matches: "*.BMP;*.DIB;*.RLE"
            // gives "*.BMP", Substring(2) gives "BMP", and lowering gives "bmp". With no match,
            // "png" stays.
            foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
            {
                if (ici.FormatID == _format.Guid)
                {
                    string[] extensions = ici.FilenameExtension.Split(';');
                    extension = extensions[0].Substring(2).ToLower();
                }
            }

            string path = Path.Combine(dir, Id.ToString() + "." + extension);
            _image.Save(path, _format);
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            // Fields are read in the order SerializeObject writes them, so changing one side
            // breaks the other.
            _format = new ImageFormat(new Guid(reader.ReadBytes(16)));

            int length = reader.ReadInt32();
            byte[] image = reader.ReadBytes(length);

            _image = new Bitmap(new MemoryStream(image)); // GDI+ reads the stream for as long as the bitmap lives.
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);

            writer.Write(_format.Guid.ToByteArray());
            
            using (MemoryStream ms = new MemoryStream())
            {
                _image.Save(ms, _format);
                byte[] image = ms.ToArray();

                writer.Write(image.Length);
                writer.Write(image);
            }
        }
    }
}
