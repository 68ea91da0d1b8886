/*
 * Runs the driver in a test host and connects the Pocket PC client library to it over TCP on
 * loopback port 14000, checking that applications, content and events pass both ways. Each test
 * drives the driver through WindowsSideShow as Windows would, then reads what arrives on a
 * ClientApplicationManager or, in one test, on a bare PocketPCClientChannel. Network work shows up
 * later on other threads, so the tests poll with WaitFor and lock any list an event handler fills.
 * Dispose closes the client and stops the host unless the test already stopped it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using Umdf.ComInterop;
using Umdf.SideShow.Contents;
using Umdf.SideShow.Events;
using Umdf.SideShow.Example;
using Umdf.SideShow.PocketPC;
using Umdf.SideShow.Scf;
using Umdf.SideShow.Scf.Events;
using Xunit;

namespace Umdf.SideShow.Tests
{
    /// <summary>
    /// The driver under the stand-ins, and the Pocket PC's client library on loopback.
    /// </summary>
    [Collection(DriverCollection.Name)]
    public class ClientTests : IDisposable
    {
        static readonly Guid Scf = DriverTests.Scf;
        static readonly Guid Mail = DriverTests.Mail;
        static readonly Guid Calendar = DriverTests.Calendar;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts its own host once
        /// StartHost has seen port 14000 free.
        /// </summary>
        Host _host = DriverCollection.StartHost();
        bool _stopped;
        WindowsSideShow _windows;
        ClientApplicationManager _client = new ClientApplicationManager(Scf);

        /// <summary>
        /// Records what the driver sends, for a client channel without a ClientApplicationManager.
        /// </summary>
        class Recorder : IPocketPCChannel
        {
            /// <summary>
            /// Calls are kept as strings in arrival order. The driver's calls come in while the
            /// test thread polls Has, so both sides lock the list.
            /// </summary>
            public List<string> Calls = new List<string>();
            void Record(string call) { lock (Calls) { Calls.Add(call); } }
            public bool Has(string call) { lock (Calls) { return Calls.Contains(call); } }
            public void AddApplication(SideShowApplication app) { Record("AddApplication " + app.Name); }
            public void AddContent(Guid applicationId, Guid sideShowEndpointId, Content newContent) { Record("AddContent"); }
            public void RemoveApplication(Guid appId) { Record("RemoveApplication"); }
            public void RemoveContent(Guid applicationId, Guid sideShowEndpointId, uint removedContentId) { Record("RemoveContent"); }
            public void Initialize() { Record("Initialize"); }
            public void Deinitialize() { Record("Deinitialize"); }
        }

        public ClientTests()
        {
            _windows = new WindowsSideShow(_host.SideShowDriver);
        }

        public void Dispose()
        {
            _client.Close();
            if (!_stopped)
            {
                _host.Stop();
            }
        }

        /// <summary>
        /// Polls every 10 ms and returns as soon as the condition holds, even on the first check.
        /// It fails the test with "timed out" once 10 seconds pass; DriverTests uses it too.
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Mail must already be in the driver, or the wait times out. Returns Mail's SCF endpoint,
        /// from which the tests read the content the client received.
        /// </summary>
        SideShowEndpoint ConnectAndGetMail()
        {
            _client.Connect(IPAddress.Loopback, 14000);
            WaitFor(delegate { return _client.Applications.Contains(Mail); });
            return _client.Applications[Mail].Endpoints[Scf];
        }

        /// <summary>
        /// What the driver holds before the client connects is sent on connection: the
        /// application's name and 16-pixel icon and both content items.
        /// </summary>
        [Fact]
        public void ClientGetsTheApplicationsAlreadyHeldWithTheirContent()
        {
            _windows.AddApplication(Mail, "Mail", ContentTests.PngBytes(16, 16));
            _windows.AddContent(Mail, 0, Encoding.UTF8.GetBytes("3 new mails"));
            _windows.AddContent(Mail, 1, Encoding.UTF8.GetBytes(ScfDocumentTests.DialogPage));
            int listChanged = 0;
            _client.ListChanged += delegate { listChanged++; };

            SideShowEndpoint endpoint = ConnectAndGetMail();

            WaitFor(delegate { return listChanged == 1; });
            Assert.Equal("Mail", _client.Applications[Mail].Name);
            Assert.Equal(16, _client.Applications[Mail].SmallIcon.Width);
            _client.Applications[Mail].AddNotification(new SideShowNotification(1, DateTime.Now, "New mail", "From Ann", null));
            // Id 0 arrives as glance text and id 1 as parsed SCF, whose dialog title comes from
            // DialogPage.
            Assert.Equal("3 new mails", ((GlanceContent)endpoint.GetContent(0)).Text);
            Assert.Equal("Sure?", ((Umdf.SideShow.Scf.Contents.ScfContent)endpoint.GetContent(1)).ScfDocument.Body.Title);
        }

        /// <summary>
        /// After connecting, later driver changes are pushed to the client. Added and removed
        /// content raise the endpoint's events, and added, removed and cleared applications change
        /// the client's list.
        /// </summary>
        [Fact]
        public void ChangesInTheDriverReachTheClient()
        {
            _windows.AddApplication(Mail, "Mail", ContentTests.PngBytes(16, 16));
            SideShowEndpoint endpoint = ConnectAndGetMail();
            List<Content> added = new List<Content>();
            List<Content> removed = new List<Content>();
            // The handlers run on the client's receiving thread, so the lists are locked here and
            // in every read from the test.
            endpoint.ContentAdded += delegate(object sender, ContentEventArgs e) { lock (added) { added.Add(e.Content); } };
            endpoint.ContentRemoved += delegate(object sender, ContentEventArgs e) { lock (removed) { removed.Add(e.Content); } };

            _windows.AddContent(Mail, 2, ContentTests.PngBytes(32, 24));
            WaitFor(delegate { lock (added) { return added.Count == 1; } });
            Assert.Equal(24, ((ImageContent)added[0]).Image.Height);

            _windows.Execute("remove-content " + Mail + " 2");
            WaitFor(delegate { lock (removed) { return removed.Count == 1; } });
            Assert.Equal(2u, removed[0].Id);
            Assert.Null(endpoint.GetContent(2));

            _windows.AddApplication(Calendar, "Calendar", ContentTests.PngBytes(16, 16));
            WaitFor(delegate { return _client.Applications.Count == 2; });
            _windows.Execute("remove-application " + Mail);
            WaitFor(delegate { return !_client.Applications.Contains(Mail); });

            _windows.Execute("remove-all-applications");
            WaitFor(delegate { return _client.Applications.Count == 0; });
        }

        /// <summary>
        /// Five rounds of setting and clearing CurrentApplication must post exactly ten events to
        /// the device, in the order they were made.
        /// </summary>
        [Fact]
        public void ApplicationChangesReachTheDeviceInOrderNoneLost()
        {
            _windows.AddApplication(Mail, "Mail", ContentTests.PngBytes(16, 16));
            ConnectAndGetMail();
            SideShowApplication mail = _client.Applications[Mail];

            for (int i = 0; i < 5; i++)
            {
                _client.CurrentApplication = mail;
                _client.CurrentApplication = null;
            }

            // Waits for at least ten and then requires exactly ten, so an extra event fails the
            // test just as a lost one would.
            WaitFor(delegate { return _host.Device.PostedEvents.Length >= 10; });
            PostedEventArgs[] posted = _host.Device.PostedEvents;
            Assert.Equal(10, posted.Length);
            for (int i = 0; i < 10; i++)
            {
                // Even positions carry the data of setting an application (the same 0xFFFF0000 id
                // the enter event posts in DriverTests), odd ones of clearing it. For example,
                // posted[3] is the second clearing and must hold 0xFFFF0001.
                Assert.Equal(DriverTests.ApplicationEventData(i % 2 == 0 ? 0xFFFF0000 : 0xFFFF0001), posted[i].Data);
            }
        }

        /// <summary>
        /// Events posted on the client side travel to the driver and reach the device with the same
        /// bytes the driver posts for them directly in DriverTests.
        /// </summary>
        [Fact]
        public void ScfEventsFromTheClientReachTheDeviceWithTheirFields()
        {
            _windows.AddApplication(Mail, "Mail", ContentTests.PngBytes(16, 16));
            ConnectAndGetMail();
            ICallbackChannel client = _client;

            client.PostEvent(new ScfNavigationEvent(Mail, Scf, 1, 2, ScfButton.Select));
            client.PostEvent(new ScfMenuActionEvent(Mail, Scf, 2, 3, ScfButton.Right, 7));
            client.PostEvent(new ScfContextMenuEvent(Mail, Scf, 3, 4, 8, 9, 10));
            client.PostEvent(new ContentMissingEvent(Mail, Scf, 5));

            WaitFor(delegate { return _host.Device.PostedEvents.Length >= 4; });
            PostedEventArgs[] posted = _host.Device.PostedEvents;
            Assert.Equal(4, posted.Length);
            Assert.Equal(DriverTests.ApplicationEventId, posted[0].EventId);
            Assert.Equal(DriverTests.ApplicationEventData(1, 1, 2, (uint)ScfButton.Select), posted[0].Data);
            Assert.Equal(DriverTests.ApplicationEventData(2, 2, 3, (uint)ScfButton.Right, 7), posted[1].Data);
            Assert.Equal(DriverTests.ApplicationEventData(3, 3, 4, 8, 9, 10), posted[2].Data);
            Assert.Equal(new Guid("5007FBA8-D313-439f-BEA2-A50201D3E9A8"), posted[3].EventId);
            // The content-missing data holds a 4-byte size and two 16-byte ids before the content
            // id, so the id starts at byte 4 + 16 + 16 = 36.
            Assert.Equal(5u, BitConverter.ToUInt32(posted[3].Data, 36));
        }

        [Fact]
        public void ScfContentSavedOnTheClientIsTheXmlTheDriverWasGiven()
        {
            _windows.AddApplication(Mail, "Mail", ContentTests.PngBytes(16, 16));
            _windows.AddContent(Mail, 1, Encoding.UTF8.GetBytes(ScfDocumentTests.MenuPage));
            SideShowEndpoint endpoint = ConnectAndGetMail();
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);

            try
            {
                endpoint.GetContent(1).Save(dir);
                XmlDocument given = new XmlDocument();
                given.LoadXml(ScfDocumentTests.MenuPage);
                XmlDocument saved = new XmlDocument();
                saved.Load(Path.Combine(dir, "1.xml"));
                // Both documents are parsed before comparing, so only the XML has to match, not
                // the saved file's exact bytes.
                Assert.Equal(given.OuterXml, saved.OuterXml);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Runs the example program under mono as a separate process in client mode against the
        /// driver. It feeds commands on standard input, reads the output, and checks that the
        /// example saves content, posts events and exits with code 0.
        /// </summary>
        [Fact]
        public void ExampleClientShowsSavesPostsAndClosesWithoutHarm()
        {
            _windows.AddApplication(Mail, "Mail", ContentTests.PngBytes(16, 16));
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            ProcessStartInfo start = new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PocketPCExample.exe") + "\" client localhost 14000 \"" + dir + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            List<string> lines = new List<string>();
            Func<string, Func<bool>> printed = delegate(string line)
            {
                return delegate { lock (lines) { return lines.Contains(line); } };
            };

            using (Process client = Process.Start(start))
            {
                client.OutputDataReceived += delegate(object sender, System.Diagnostics.DataReceivedEventArgs e)
                {
                    lock (lines) { lines.Add(e.Data); }
                };
                client.BeginOutputReadLine();
                // The example prints Mail as two spaces, its id and its name; seeing that line
                // means it has connected and received Mail.
                WaitFor(printed("  " + Mail + " Mail"));

                _windows.AddContent(Mail, 1, Encoding.UTF8.GetBytes(ScfDocumentTests.MenuPage));
                WaitFor(printed("content added 1: SCF menu 'Pick'"));
                // Entering and leaving Mail produce the two events checked at the end. The example
                // is then expected to exit once its input is closed.
                client.StandardInput.WriteLine("enter " + Mail);
                client.StandardInput.WriteLine("leave");
                client.StandardInput.Close();

                Assert.True(client.WaitForExit(10000));
                Assert.Equal(0, client.ExitCode);
            }

            Assert.True(File.Exists(Path.Combine(dir, "1.xml")));
            Directory.Delete(dir, true);
            WaitFor(delegate { return _host.Device.PostedEvents.Length == 2; });
            // The second event, from leaving, carries the same data as clearing CurrentApplication
            // does.
            Assert.Equal(DriverTests.ApplicationEventData(0xFFFF0001), _host.Device.PostedEvents[1].Data);
        }

        /// <summary>
        /// A client that closes leaves the driver able to serve the next one. The new channel gets
        /// Initialize and then every application held, including one added while no client was
        /// connected, and it hears Deinitialize when the driver stops.
        /// </summary>
        [Fact]
        public void ClientsCloseAndReconnectWithoutHarm()
        {
            _windows.AddApplication(Mail, "Mail", ContentTests.PngBytes(16, 16));
            ConnectAndGetMail();
            _client.Close();
            Thread.Sleep(300);

            _windows.AddApplication(Calendar, "Calendar", ContentTests.PngBytes(16, 16));

            Recorder recorder = new Recorder();
            PocketPCClientChannel next = new PocketPCClientChannel(recorder);
            next.Open(IPAddress.Loopback, 14000);
            WaitFor(delegate { return recorder.Has("AddApplication Calendar"); });
            // Initialize comes first, then the applications in the order they were added to the
            // driver.
            Assert.Equal(new string[] { "Initialize", "AddApplication Mail", "AddApplication Calendar" }, recorder.Calls.ToArray());

            // Stopping the host must reach the open channel as a Deinitialize call; _stopped keeps
            // Dispose from stopping it a second time.
            _host.Stop();
            _stopped = true;
            WaitFor(delegate { return recorder.Has("Deinitialize"); });
            next.Close();
            Thread.Sleep(300);
        }
    }
}
