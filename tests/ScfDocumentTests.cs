/*
 * Parses three sample SCF pages (a content page, a menu and a dialog) into the object model and
 * checks their fields. It then sends each page through Serialize and Deserialize and requires the
 * same bytes back. The pages also serve as content for the driver, client and content tests. Load
 * wraps ScfDocument.Load for XML text, and Serialize gives an object's binary form.
 */
using System;
using System.IO;
using System.Xml;
using Umdf.SideShow.Scf.ObjectModel;
using Xunit;

namespace Umdf.SideShow.Tests
{
    /// <summary>
    /// SCF documents read from XML, and sent through the object model's serialization.
    /// </summary>
    public class ScfDocumentTests
    {
        /// <summary>
        /// Only this page declares the SCF namespace; the other two have a bare body, and both
        /// forms are read.
        /// </summary>
        public const string ContentPage =
            "<body xmlns='http://schemas.microsoft.com/sideshow/2006/scf'>" +
            "<content id='1' title='Home' bg='2' bgfit='t' menuid='3'>" +
            "<txt align='c' wrap='1' clr='FF0000'>Plain <em>bold <clr rgb='0000FF'>blue</clr></em>then <clr rgb='00FF00'>green</clr><br/>next</txt>" +
            "<img id='4' align='r' fit='screen' alt='picture'/>" +
            "<btn key='back' target='5'/>" +
            "<br/>" +
            "</content></body>";

        public const string MenuPage =
            "<body><menu id='2' title='Pick' selectaction='menuid'>" +
            "<item id='7' target='8' def='1' menuid='9' imgid='10'>First<br/>line</item>" +
            "<div/>" +
            "<item id='11' enable='0'>Off</item>" +
            "<btn key='home' target='1'/>" +
            "</menu></body>";

        public const string DialogPage =
            "<body><dialog id='3' title='Sure?' imgid='6'>" +
            "<txt>Delete it?</txt>" +
            "<btn key='enter' target='1'/><btn key='back' target='2'/>" +
            "</dialog></body>";

        public static ScfDocument Load(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return ScfDocument.Load(document);
        }

        [Fact]
        public void ContentPageIsReadIntoTheObjectModel()
        {
            // In ContentPage, bgfit 't' gives Tile, align 'c' gives Center and wrap '1' gives
            // true. The txt, img, btn and br elements become the four children, in order.
            ScfContent content = Assert.IsType<ScfContent>(Load(ContentPage).Body);

            Assert.Equal(1u, content.Id);
            Assert.Equal("Home", content.Title);
            Assert.Equal(2u, content.BackgroundImageId);
            Assert.Equal(ContentBackgroundFitMode.Tile, content.BackgroundFitMode);
            Assert.Equal(3u, content.ContextMenuId);
            Assert.Equal(4, content.Children.Count);

            ScfText text = Assert.IsType<ScfText>(content.Children[0]);
            Assert.Equal(ScfAlignment.Center, text.Alignment);
            Assert.True(text.Wrap);
            // Text is split into runs wherever formatting changes. "Plain " takes the txt colour,
            // and "bold " and "blue" are emphasized inside em. "then ", after em closes, is no
            // longer emphasized and goes back to red.
            Assert.Equal("Plain ", text.Text[0].Text);
            Assert.False(text.Text[0].Emphasized);
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), text.Text[0].Color.ToArgb());
            Assert.Equal("bold ", text.Text[1].Text);
            Assert.True(text.Text[1].Emphasized);
            Assert.Equal("blue", text.Text[2].Text);
            Assert.True(text.Text[2].Emphasized);
            Assert.Equal("then ", text.Text[3].Text);
            Assert.False(text.Text[3].Emphasized);
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), text.Text[3].Color.ToArgb());
            Assert.Equal("green", text.Text[4].Text);
            // 00FF00 is System.Drawing's Lime, not Green.
            Assert.Equal(System.Drawing.Color.Lime.ToArgb(), text.Text[4].Color.ToArgb());
            // The br inside txt becomes a run marked LineBreak, and "next" after it still has the
            // txt colour.
            Assert.Contains(text.Text, delegate(ScfTextData d) { return d.LineBreak; });
            ScfTextData last = text.Text[text.Text.Count - 1];
            Assert.Equal("next", last.Text);
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), last.Color.ToArgb());

            ScfImage image = Assert.IsType<ScfImage>(content.Children[1]);
            Assert.Equal(4u, image.Id);
            Assert.Equal(ScfAlignment.Right, image.Alignment);
            Assert.Equal(ScfImageFit.Screen, image.ImageFit);
            Assert.Equal("picture", image.AlternateText);

            ScfButton button = Assert.IsType<ScfButton>(content.Children[2]);
            Assert.Equal(ScfButtonKey.Back, button.Key);
            Assert.Equal(5u, button.TargetId);

            Assert.IsType<ScfBreak>(content.Children[3]);
        }

        [Fact]
        public void MenuIsReadIntoTheObjectModel()
        {
            // selectaction 'menuid' gives MenuId; the two items, the div and the btn become four
            // children.
            ScfMenu menu = Assert.IsType<ScfMenu>(Load(MenuPage).Body);

            Assert.Equal(2u, menu.Id);
            Assert.Equal("Pick", menu.Title);
            Assert.Equal(MenuSelectAction.MenuId, menu.SelectAction);
            Assert.Equal(4, menu.Children.Count);

            ScfMenuItem first = Assert.IsType<ScfMenuItem>(menu.Children[0]);
            Assert.Equal(7u, first.Id);
            Assert.Equal(8u, first.TargetId);
            Assert.True(first.IsDefault);
            Assert.True(first.Enabled);
            Assert.Equal(9u, first.ContextMenuId);
            Assert.Equal(10u, first.ImageId);
            // A br inside an item's text becomes a CRLF line break in its Text.
            Assert.Equal("First\r\nline", first.Text);

            Assert.IsType<ScfDivider>(menu.Children[1]);
            // enable='0' turns the item off, while the first item, which has no enable attribute,
            // is on.
            Assert.False(Assert.IsType<ScfMenuItem>(menu.Children[2]).Enabled);
            Assert.Equal(ScfButtonKey.Home, Assert.IsType<ScfButton>(menu.Children[3]).Key);
        }

        [Fact]
        public void DialogIsReadIntoTheObjectModel()
        {
            // A dialog keeps its txt as a single text entry and its buttons in document order.
            ScfDialog dialog = Assert.IsType<ScfDialog>(Load(DialogPage).Body);

            Assert.Equal(3u, dialog.Id);
            Assert.Equal("Sure?", dialog.Title);
            Assert.Equal(6u, dialog.ImageId);
            Assert.Equal("Delete it?", Assert.Single(dialog.Text).Text[0].Text);
            Assert.Equal(2, dialog.Buttons.Count);
            Assert.Equal(ScfButtonKey.Enter, dialog.Buttons[0].Key);
            Assert.Equal(2u, dialog.Buttons[1].TargetId);
        }

        /// <summary>
        /// Each page goes through Serialize, Deserialize and Serialize again. Deserialize must read
        /// the stream to its end, and the two serializations must match byte for byte.
        /// </summary>
        [Theory]
        [InlineData(ContentPage)]
        [InlineData(MenuPage)]
        [InlineData(DialogPage)]
        public void DocumentComesBackEqualThroughSerialization(string xml)
        {
            ScfDocument original = Load(xml);
            byte[] sent = Serialize(original);

            ScfDocument received = new ScfDocument();
            using (BinaryReader reader = new BinaryReader(new MemoryStream(sent)))
            {
                received.Deserialize(reader);
                Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
            }

            Assert.Equal(original.Body.GetType(), received.Body.GetType());
            Assert.Equal(original.Body.Title, received.Body.Title);
            Assert.Equal(sent, Serialize(received));
        }

        [Fact]
        public void OtherBodyElementIsRefused()
        {
            // Assert.Throws requires exactly Exception, not a subclass, and the message must name
            // the unknown element.
            Exception e = Assert.Throws<Exception>(delegate { Load("<body><page id='1'/></body>"); });
            Assert.Contains("page", e.Message);
        }

        /// <summary>
        /// The writer is disposed before ToArray so all of its output is in the stream; ToArray
        /// still works on a closed MemoryStream.
        /// </summary>
        static byte[] Serialize(SideShowObject o)
        {
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                o.Serialize(writer);
            }
            return stream.ToArray();
        }
    }
}
