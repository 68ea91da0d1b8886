using System;
using Umdf.ComInterop;

namespace Umdf.SideShow.Example
{
    /// <summary>
    /// The example: `host` runs the driver under the stand-ins and does
    /// Windows' part, reading one ISideShowDriver call a line from standard input.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Starts the example.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "host")
            {
                RunHost();
                return 0;
            }

            Console.Error.WriteLine("usage: host");
            return 2;
        }

        static void RunHost()
        {
            Host host = new Host();
            host.Start();
            host.Device.EventPosted += delegate(object sender, PostedEventArgs e)
            {
                Console.WriteLine("event {0} {1}", e.EventId, BitConverter.ToString(e.Data).Replace("-", string.Empty));
            };
            Console.WriteLine("driver started, enabled: {0}; Pocket PC port 14000", host.SideShowDevice.Enabled);

            WindowsSideShow windows = new WindowsSideShow(host.SideShowDriver);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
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
    }
}
