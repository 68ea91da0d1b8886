/*
 * Exposes to COM, under a fixed CLSID, the generic driver entry bound to the PocketPC device and
 * driver types.
 */
using System;
using System.Runtime.InteropServices;

using Umdf.ComInterop;

namespace Umdf.SideShow.PocketPC
{
    [Guid("AB97FBD2-4F91-401b-A17E-0D709483FE99")]
    [ComVisible(true)]
    public class PocketPCDriverEntry :
        DriverEntry<PocketPCSideShowDevice, PocketPCSideShowDriver>
    {
    }
}
