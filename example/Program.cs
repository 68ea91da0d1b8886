using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Umdf.ComInterop;
using Umdf.SideShow.Contents;
using Umdf.SideShow.PocketPC;

namespace Umdf.SideShow.Example
{
    /// <summary>
    /// The example: `host` runs the driver under the stand-ins and does
    /// Windows' part, reading one ISideShowDriver call a line from standard input;
    /// `client` is the Pocket PC's side, which shows and saves what the driver sends.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Starts the example.
        /// </summary>
        public static int Main(string[] args)
        {
            // Exactly one word, host; anything else falls through to the usage message.
            if (args.Length == 1 && args[0] == "host")
            {
                RunHost();
                return 0;
            }
            if (args.Length == 4 && args[0] == "client")
            {
                RunClient(args[1], int.Parse(args[2]), args[3]);
                return 0;
            }

            Console.Error.WriteLine("usage: host | client <host> <port> <folder>");
            return 2;
        }

        static void RunHost()
        {
            Host host = new Host();
            // Start must come first: Host.Device is the device that the driver creates during
            // Start, and is null before it.
            host.Start();
            // Subscribed after Start, so events posted during Start are not printed, though the
            // device still keeps them in PostedEvents.
            host.Device.EventPosted += delegate(object sender, PostedEventArgs e)
            {
                // Prints the data as hex without dashes: bytes 0x01 and 0xAB print as 01AB.
                Console.WriteLine("event {0} {1}", e.EventId, BitConverter.ToString(e.Data).Replace("-", string.Empty));
            };
            Console.WriteLine("driver started, enabled: {0}; Pocket PC port 14000", host.SideShowDevice.Enabled);

            // Reaches the driver through the class extension stored on the device, so that
            // extension must be set by now.
            WindowsSideShow windows = new WindowsSideShow(host.SideShowDriver);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                // A failing command, such as a bad GUID, a missing file or a throwing driver call,
                // is reported and the loop goes on.
                try
                {
                    windows.Execute(line);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("cannot read '{0}': {1}", line, e.Message);
                }
            }

            host.Stop();
            Console.WriteLine("driver stopped");
        }

        static void RunClient(string hostName, int port, string folder)
        {
            Directory.CreateDirectory(folder);
            ClientApplicationManager manager = new ClientApplicationManager(SideShowEndpoint.ScfFormatId);
            // Applications already subscribed to: ListChanged lists every application each time,
            // so without this check handlers would be added again and content events printed more
            // than once.
            List<SideShowApplication> shown = new List<SideShowApplication>();

            EventHandler<ContentEventArgs> added = delegate(object sender, ContentEventArgs e)
            {
                e.Content.Save(folder);
                Console.WriteLine("content added {0}", Describe(e.Content));
            };
            EventHandler<ContentEventArgs> removed = delegate(object sender, ContentEventArgs e)
            {
                Console.WriteLine("content removed {0}", Describe(e.Content));
            };
            manager.ListChanged += delegate
            {
                Console.WriteLine("applications: {0}", manager.Applications.Count);
                foreach (SideShowApplication application in manager.Applications)
                {
                    Console.WriteLine("  {0} {1}", application.Id, application.Name);
                    if (!shown.Contains(application))
                    {
                        shown.Add(application);
                        SideShowEndpoint endpoint = application.Endpoints[SideShowEndpoint.ScfFormatId];
                        endpoint.ContentAdded += added;
                        endpoint.ContentRemoved += removed;
                    }
                }
            };

            // Takes the first IPv4 address; Array.Find gives null when there is none.
            IPAddress address = Array.Find(Dns.GetHostAddresses(hostName),
                delegate(IPAddress a) { return a.AddressFamily == AddressFamily.InterNetwork; });
            if (address == null)
            {
                Console.Error.WriteLine("{0} has no IPv4 address", hostName);
                Environment.Exit(1);
            }
            manager.Connect(address, port);
            Console.WriteLine("connected to {0}:{1}, saving content into {2}", address, port, folder);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Spaces and tabs separate words and empty entries are dropped, so a blank line
                // has no words and matches no branch.
                string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (words.Length == 2 && words[0] == "enter")
                    {
                        // A malformed GUID makes new Guid throw FormatException, which the catch
                        // below reports.
                        manager.CurrentApplication = manager.Applications[new Guid(words[1])];
                    }
                    else if (words.Length == 1 && words[0] == "leave")
                    {
                        manager.CurrentApplication = null;
                    }
                    else if (words.Length > 0)
                    {
                        throw new FormatException("unknown command or wrong number of words");
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("cannot read '{0}': {1}", line, e.Message);
                }
            }

            manager.Close();
            Console.WriteLine("disconnected");
        }

        static string Describe(Content content)
        {
            string kind;
            if (content is GlanceContent)
            {
                kind = "glance text '" + ((GlanceContent)content).Text + "'";
            }
            else if (content is Umdf.SideShow.Scf.Contents.ScfContent)
            {
                Umdf.SideShow.Scf.ObjectModel.ScfBodyElement body = ((Umdf.SideShow.Scf.Contents.ScfContent)content).ScfDocument.Body;
                // Drops the first three characters of the body's type name and lowercases the
                // rest: a type named ScfMenuElement would give menuelement.
                kind = "SCF " + body.GetType().Name.Substring(3).ToLowerInvariant() + " '" + body.Title + "'";
            }
            else if (content is ImageContent)
            {
                Image image = ((ImageContent)content).Image;
                kind = "image " + image.Width + "x" + image.Height;
            }
            else
            {
                // Content of none of the three kinds above is cast to UnknownContent; any other
                // subtype would throw InvalidCastException.
                kind = "unknown " + ((UnknownContent)content).Data.Length + " bytes";
            }
            // For example, Id 5 with a 32 by 32 image gives 5: image 32x32.
            return content.Id + ": " + kind;
        }
    }
}
