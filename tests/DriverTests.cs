/*
 * Starts the driver in a test host for each test and calls it through ISideShowDriver the way
 * Windows SideShow does, then reads the result from the concrete PocketPCSideShowDriver or from
 * what the test device recorded. DriverCollection puts these tests and the client tests into one
 * xUnit collection, so only one host holds TCP port 14000 at a time. ApplicationEventData and
 * ReadGuids build and read the binary layouts the driver exchanges with Windows, and the client
 * tests use them as well.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using Umdf.ComInterop;
using Umdf.SideShow.Contents;
using Umdf.SideShow.Events;
using Umdf.SideShow.Example;
using Umdf.SideShow.PocketPC;
using Umdf.SideShow.Scf;
using Umdf.SideShow.Scf.Events;
using Xunit;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace Umdf.SideShow.Tests
{
    /// <summary>
    /// Tests that start the driver, which listens on its fixed port, run one at a time.
    /// </summary>
    [CollectionDefinition(Name)]
    public class DriverCollection
    {
        public const string Name = "Driver on TCP port 14000";

        /// <summary>
        /// Starts the driver as the example does, once the last test's connections
        /// have let go of the port (Linux binds no port that a socket still holds).
        /// </summary>
        public static Host StartHost()
        {
            // Probes the port by binding a listener on every address and releasing it at once. A
            // SocketException means the port is still held, so it retries every 20 ms and fails
            // the test after 30 seconds.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (true)
            {
                TcpListener probe = new TcpListener(IPAddress.Any, 14000);
                try
                {
                    probe.Start();
                    probe.Stop();
                    break;
                }
                catch (SocketException)
                {
                    Assert.True(DateTime.Now < end, "port 14000 stays in use");
                    System.Threading.Thread.Sleep(20);
                }
            }
            Host host = new Host();
            host.Start();
            return host;
        }
    }

    /// <summary>
    /// The driver started under the UMDF stand-ins as the example starts it,
    /// called as Windows SideShow calls it.
    /// </summary>
    [Collection(DriverCollection.Name)]
    public class DriverTests : IDisposable
    {
        /// <summary>
        /// Mail and Calendar are fixed ids so that expected event bytes can be built ahead of time.
        /// </summary>
        internal static readonly Guid Scf = SideShowEndpoint.ScfFormatId;
        internal static readonly Guid Mail = new Guid("11111111-2222-3333-4444-555555555555");
        internal static readonly Guid Calendar = new Guid("66666666-7777-8888-9999-000000000000");

        Host _host = DriverCollection.StartHost();
        bool _stopped;
        /// <summary>
        /// _windows, _sideShow and _driver are one driver seen three ways: the interface Windows
        /// calls, a wrapper that makes those calls, and the concrete class whose state the tests
        /// read.
        /// </summary>
        ISideShowDriver _windows;
        WindowsSideShow _sideShow;
        PocketPCSideShowDriver _driver;

        public DriverTests()
        {
            _windows = _host.SideShowDriver;
            _sideShow = new WindowsSideShow(_windows);
            _driver = (PocketPCSideShowDriver)_windows;
        }

        public void Dispose()
        {
            if (!_stopped)
            {
                _host.Stop();
            }
        }

        /// <summary>
        /// Checks how the host set up the device, then that the driver accepts connections until
        /// the host stops and has released its class extension afterwards.
        /// </summary>
        [Fact]
        public void StartsEnabledListeningAndStopsListeningOnRelease()
        {
            Assert.Equal(_WDF_CALLBACK_CONSTRAINT.WdfDeviceLevel, _host.DeviceInit.LockingConstraint);
            Assert.Equal(0, _host.DeviceInit.PowerPolicyOwnership);
            Assert.True(_host.SideShowDevice.Enabled);
            // The device must not be hidden from the user interface.
            Assert.NotEqual(_WDF_TRI_STATE.WdfTrue, _host.Device.GetPnpState(_WDF_PNP_STATE.WdfPnpStateDontDisplayInUI));

            Assert.True(CanConnect());

            _host.Stop();
            _stopped = true;

            ClientTests.WaitFor(delegate { return !CanConnect(); }); // Mono may close the listening socket just after Stop returns.
            Assert.Null(_host.Device.ClassExtension);
        }

        /// <summary>
        /// Name, manufacturer and version are reported, and the endpoint list holds only SCF.
        /// </summary>
        [Fact]
        public void DeviceFactsComeFromItsMetadata()
        {
            string name, manufacturer, version;
            _windows.OnGetDeviceName(out name);
            _windows.OnGetDeviceManufacturer(out manufacturer);
            _windows.OnGetDeviceFirmwareVersion(out version);
            Assert.Equal("PocketPC", name);
            Assert.Equal("Example Developers", manufacturer);
            Assert.Equal("1.0", version);

            IntPtr endpoints;
            uint count;
            _windows.OnGetDeviceEndpoints(out endpoints, out count);
            Assert.Equal(new Guid[] { Scf }, ReadGuids(endpoints, count));
        }

        [Fact]
        public void SettingsFromWindowsAreKept()
        {
            DateTime time = new DateTime(2026, 12, 11, 8, 30, 15, DateTimeKind.Local);
            long fileTime = time.ToFileTime();
            ComTypes.FILETIME ft = new ComTypes.FILETIME();
            // A FILETIME is split into two 32-bit halves. The low half can exceed int.MaxValue,
            // hence the unchecked cast; the high half is the upper 32 bits.
            ft.dwLowDateTime = unchecked((int)(fileTime & 0xFFFFFFFF));
            ft.dwHighDateTime = (int)(fileTime >> 32);
            _windows.OnSetTime(ft);
            Assert.Equal(time, _driver.Time);

            SecurityIdentifier user = new SecurityIdentifier("S-1-5-21-1004336348-1177238915-682003330-1001");
            byte[] sid = new byte[user.BinaryLength];
            user.GetBinaryForm(sid, 0);
            IntPtr pSid = Marshal.AllocHGlobal(sid.Length);
            Marshal.Copy(sid, 0, pSid, sid.Length);
            _windows.OnSetCurrentUser(pSid);
            // The SID buffer is freed before the SID is read back, so the driver has to keep its
            // own copy rather than the pointer.
            Marshal.FreeHGlobal(pSid);
            IntPtr pCurrent;
            _windows.OnGetCurrentUser(out pCurrent);
            byte[] current = new byte[sid.Length];
            Marshal.Copy(pCurrent, current, 0, current.Length);
            // The returned SID belongs to the caller, which frees it with FreeCoTaskMem.
            Marshal.FreeCoTaskMem(pCurrent);
            Assert.Equal(sid, current);

            _windows.OnSetUserState(IntPtr.Zero, UserState.Available);
            Assert.True(_driver.UserStateAvailable);
            // Another state, here the value 1, turns UserStateAvailable off again.
            _windows.OnSetUserState(IntPtr.Zero, (UserState)1);
            Assert.False(_driver.UserStateAvailable);

            _windows.OnSetShortDateFormat(IntPtr.Zero, "dd/MM/yy");
            _windows.OnSetLongDateFormat(IntPtr.Zero, "dddd d MMMM yyyy");
            _windows.OnSetShortTimeFormat(IntPtr.Zero, "HH:mm");
            _windows.OnSetLongTimeFormat(IntPtr.Zero, "HH:mm:ss");
            _windows.OnSetLanguage(IntPtr.Zero, "fr-FR");
            Assert.Equal("dd/MM/yy", _driver.ShortDateFormat);
            Assert.Equal("dddd d MMMM yyyy", _driver.LongDateFormat);
            Assert.Equal("HH:mm", _driver.ShortTimeFormat);
            Assert.Equal("HH:mm:ss", _driver.LongTimeFormat);
            Assert.Equal("fr-FR", _driver.Language);
        }

        /// <summary>
        /// Adding an id that is already present neither adds a second application nor replaces the
        /// first. The count stays 2, and the name and 16-pixel icon are unchanged.
        /// </summary>
        [Fact]
        public void ApplicationsAreAddedOrderedAndRemoved()
        {
            _sideShow.AddApplication(Mail, "Mail", ContentTests.PngBytes(16, 16));
            _sideShow.AddApplication(Calendar, "Calendar", ContentTests.PngBytes(16, 16));
            _sideShow.AddApplication(Mail, "Mail again", ContentTests.PngBytes(8, 8));
            Assert.Equal(2, _driver.Applications.Count);
            Assert.Equal("Mail", _driver.Applications[0].Name);
            Assert.Equal(16, _driver.Applications[0].LargeIcon.Width);

            _windows.OnSetApplicationOrder(new Guid[] { Calendar, Mail }, 2);
            IntPtr order;
            uint count;
            _windows.OnGetApplicationOrder(out order, out count);
            Assert.Equal(new Guid[] { Calendar, Mail }, ReadGuids(order, count));

            _sideShow.Execute("remove-application " + Calendar);
            Assert.Equal(Mail, Assert.Single(_driver.Applications).Id);

            _sideShow.Execute("remove-all-applications");
            Assert.Empty(_driver.Applications);
        }

        /// <summary>
        /// Content is kept in the application's SCF endpoint, one class per kind of data, and is
        /// removed by id or all at once.
        /// </summary>
        [Fact]
        public void ContentIsKeptByKindInTheApplicationsEndpoint()
        {
            _sideShow.AddApplication(Mail, "Mail", ContentTests.PngBytes(16, 16));
            // Ids 0 to 3 carry glance text, SCF menu XML, a PNG and arbitrary bytes. They come
            // back as GlanceContent, ScfContent, ImageContent and UnknownContent.
            _sideShow.AddContent(Mail, 0, Encoding.UTF8.GetBytes("3 new mails"));
            _sideShow.AddContent(Mail, 1, Encoding.UTF8.GetBytes(ScfDocumentTests.MenuPage));
            _sideShow.AddContent(Mail, 2, ContentTests.PngBytes(32, 24));
            _sideShow.AddContent(Mail, 3, new byte[] { 0, 1, 2 });

            SideShowEndpoint endpoint = _driver.Applications[0].Endpoints[Scf];
            Assert.Equal("3 new mails", Assert.IsType<GlanceContent>(endpoint.GetContent(0)).Text);
            Assert.IsType<Umdf.SideShow.Scf.ObjectModel.ScfMenu>(
                Assert.IsType<Umdf.SideShow.Scf.Contents.ScfContent>(endpoint.GetContent(1)).ScfDocument.Body);
            Assert.Equal(32, Assert.IsType<ImageContent>(endpoint.GetContent(2)).Image.Width);
            Assert.Equal(new byte[] { 0, 1, 2 }, Assert.IsType<UnknownContent>(endpoint.GetContent(3)).Data);

            _sideShow.Execute("remove-content " + Mail + " 3");
            Assert.Null(endpoint.GetContent(3));
            Assert.NotNull(endpoint.GetContent(2));

            _sideShow.Execute("remove-all-content " + Mail);
            Assert.Null(endpoint.GetContent(0));
            Assert.Null(endpoint.GetContent(2));

            // Content for the iCal format is not kept: no endpoint for it appears, and it is not
            // put in the SCF endpoint either.
            _sideShow.AddContent(Mail, SideShowEndpoint.ICalFormatId, 4, new byte[] { 9 });
            Assert.False(_driver.Applications[0].Endpoints.ContainsKey(SideShowEndpoint.ICalFormatId));
            Assert.Null(endpoint.GetContent(4));
        }

        /// <summary>
        /// Events the driver posts reach the device before PostEvent returns, since posted is read
        /// with no waiting. Each carries the byte layout Windows expects.
        /// </summary>
        [Fact]
        public void EventsReachWindowsWithTheirLayout()
        {
            _driver.PostEvent(new ApplicationEnterEvent(Mail, Scf));
            _driver.PostEvent(new ScfNavigationEvent(Mail, Scf, 1, 2, ScfButton.Select));
            _driver.PostEvent(new ScfMenuActionEvent(Mail, Scf, 2, 3, ScfButton.Right, 7));
            _driver.PostEvent(new ScfContextMenuEvent(Mail, Scf, 3, 4, 8, 9, 10));
            _driver.PostEvent(new ContentMissingEvent(Mail, Scf, 5));

            PostedEventArgs[] posted = _host.Device.PostedEvents;
            Assert.Equal(5, posted.Length);
            // The first four share the application event id and differ only in their data.
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(ApplicationEventId, posted[i].EventId);
            }
            Assert.Equal(ApplicationEventData(0xFFFF0000), posted[0].Data);
            Assert.Equal(ApplicationEventData(1, 1, 2, (uint)ScfButton.Select), posted[1].Data);
            Assert.Equal(ApplicationEventData(2, 2, 3, (uint)ScfButton.Right, 7), posted[2].Data);
            Assert.Equal(ApplicationEventData(3, 3, 4, 8, 9, 10), posted[3].Data);

            Assert.Equal(new Guid("5007FBA8-D313-439f-BEA2-A50201D3E9A8"), posted[4].EventId);
            // The content-missing layout is shorter: a size of 40, Mail's id, the SCF id and the
            // content id, with no event id or data length (4 + 16 + 16 + 4 = 40).
            MemoryStream missing = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(missing);
            writer.Write(40u);
            writer.Write(Mail.ToByteArray());
            writer.Write(Scf.ToByteArray());
            writer.Write(5u);
            Assert.Equal(missing.ToArray(), posted[4].Data);
        }

        /// <summary>
        /// The WPD message ioctl is passed to the class extension and completed with status 0.
        /// Another control code, reads and writes are refused with notSupported, and file creation
        /// completes with status 0.
        /// </summary>
        [Fact]
        public void QueueHandsWpdRequestsToTheClassExtensionAndRefusesTheRest()
        {
            object queue = _host.Device.QueueCallback;
            int notSupported = unchecked((int)0x80070032);

            WdfIoRequest wpd = new WdfIoRequest();
            ((IQueueCallbackDeviceIoControl)queue).OnDeviceIoControl(null, wpd, NativeMethods.IOCTL_WPD_MESSAGE_READWRITE_ACCESS, 16, 16);
            Assert.True(wpd.Completed);
            Assert.Equal(0, wpd.Status);

            WdfIoRequest other = new WdfIoRequest();
            ((IQueueCallbackDeviceIoControl)queue).OnDeviceIoControl(null, other, 0x220000, 0, 0);
            Assert.Equal(notSupported, other.Status);

            WdfIoRequest read = new WdfIoRequest();
            ((IQueueCallbackRead)queue).OnRead(null, read, 10);
            Assert.Equal(notSupported, read.Status);

            WdfIoRequest write = new WdfIoRequest();
            ((IQueueCallbackWrite)queue).OnWrite(null, write, 10);
            Assert.Equal(notSupported, write.Status);

            WdfIoRequest create = new WdfIoRequest();
            ((IQueueCallbackCreate)queue).OnCreateFile(null, create, null);
            Assert.True(create.Completed);
            Assert.Equal(0, create.Status);
        }

        internal static readonly Guid ApplicationEventId = new Guid("4CB572FA-1D3B-49b3-A17A-2E6BFF052854");

        /// <summary>
        /// SIDESHOW_APPLICATION_EVENT_DATA for Mail on the SCF endpoint, as ApplicationEvent's comment gives it.
        /// </summary>
        internal static byte[] ApplicationEventData(uint eventId, params uint[] specific)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // The size counts three uints (size, event id, data length), the two 16-byte ids and 4
            // bytes per specific value. With three values, as for a navigation event, it is 12 +
            // 32 + 12 = 56.
            writer.Write((uint)(4 * 3 + 16 + 16 + 4 * specific.Length));
            writer.Write(Mail.ToByteArray());
            writer.Write(Scf.ToByteArray());
            writer.Write(eventId);
            // The data length in bytes follows the event id, then the values, each as a
            // little-endian uint from BinaryWriter.
            writer.Write((uint)(4 * specific.Length));
            foreach (uint value in specific)
            {
                writer.Write(value);
            }
            return stream.ToArray();
        }

        /// <summary>
        /// Copies count GUIDs, spaced 16 bytes apart, out of an array the driver allocated. It then
        /// frees the array with FreeCoTaskMem, so it must be called once for each returned array.
        /// </summary>
        static Guid[] ReadGuids(IntPtr array, uint count)
        {
            List<Guid> guids = new List<Guid>();
            for (int i = 0; i < count; i++)
            {
                guids.Add((Guid)Marshal.PtrToStructure(new IntPtr(array.ToInt64() + 16 * i), typeof(Guid)));
            }
            Marshal.FreeCoTaskMem(array);
            return guids.ToArray();
        }

        /// <summary>
        /// Reports whether a TCP connection to port 14000 on loopback succeeds; a refused
        /// connection gives false rather than an exception.
        /// </summary>
        static bool CanConnect()
        {
            using (TcpClient client = new TcpClient())
            {
                try
                {
                    client.Connect(IPAddress.Loopback, 14000);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }
    }
}
