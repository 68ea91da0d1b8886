using System;
using System.IO;
using System.Runtime.InteropServices;
using Umdf.ComInterop;

namespace Umdf.SideShow.Example
{
    /// <summary>
    /// Does Windows SideShow's part: calls the driver's ISideShowDriver methods
    /// for its SCF endpoint, one call a command line.
    /// </summary>
    public class WindowsSideShow
    {
        private ISideShowDriver _driver;
        private Guid _endpointId = SideShowEndpoint.ScfFormatId;

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsSideShow"/> class.
        /// </summary>
        /// <param name="driver">The driver, as the class extension reaches it.</param>
        public WindowsSideShow(ISideShowDriver driver)
        {
            _driver = driver;
        }

        /// <summary>
        /// Runs one command line; throws FormatException for a line it cannot read.
        /// </summary>
        public void Execute(string line)
        {
            string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : string.Empty;

            if (command == "add-application" && words.Length == 4)
            {
                AddApplication(new Guid(words[1]), words[2], File.ReadAllBytes(words[3]));
            }
            else if (command == "add-content" && words.Length == 4)
            {
                AddContent(new Guid(words[1]), uint.Parse(words[2]), File.ReadAllBytes(words[3]));
            }
            else if (command == "remove-content" && words.Length == 3)
            {
                Guid applicationId = new Guid(words[1]);
                _driver.OnRemoveContent(IntPtr.Zero, ref applicationId, ref _endpointId, uint.Parse(words[2]));
            }
            else if (command == "remove-all-content" && words.Length == 2)
            {
                Guid applicationId = new Guid(words[1]);
                _driver.OnRemoveAllContent(IntPtr.Zero, ref applicationId, ref _endpointId);
            }
            else if (command == "remove-application" && words.Length == 2)
            {
                Guid applicationId = new Guid(words[1]);
                _driver.OnRemoveApplication(IntPtr.Zero, ref applicationId);
            }
            else if (command == "remove-all-applications" && words.Length == 1)
            {
                _driver.OnRemoveAllApplications(IntPtr.Zero);
            }
            else
            {
                throw new FormatException("unknown command or wrong number of words");
            }
        }

        /// <summary>
        /// Adds an application with the same icon as large, medium and small icon.
        /// </summary>
        public void AddApplication(Guid applicationId, string name, byte[] icon)
        {
            uint size = (uint)icon.Length;
            _driver.OnAddApplication(IntPtr.Zero, ref applicationId, ref _endpointId, name, 0, 0,
                icon, size, icon, size, icon, size);
        }

        /// <summary>
        /// Adds content for the given endpoint of an application.
        /// </summary>
        public void AddContent(Guid applicationId, Guid endpointId, uint contentId, byte[] data)
        {
            IntPtr pData = Marshal.AllocHGlobal(data.Length);
            try
            {
                Marshal.Copy(data, 0, pData, data.Length);
                _driver.OnAddContent(IntPtr.Zero, ref applicationId, ref endpointId, contentId, pData, (uint)data.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(pData);
            }
        }

        /// <summary>
        /// Adds content for the SCF endpoint of an application.
        /// </summary>
        public void AddContent(Guid applicationId, uint contentId, byte[] data)
        {
            AddContent(applicationId, _endpointId, contentId, data);
        }
    }
}
