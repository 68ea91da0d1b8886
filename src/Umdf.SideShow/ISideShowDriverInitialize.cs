/*
 * Driver setup contract that takes a device and a named property store, returns a bool, and has a
 * matching teardown call.
 */
using Umdf.ComInterop;

namespace Umdf.SideShow
{
    interface ISideShowDriverInitialize
    {
        bool Initialize(ISideShowDevice device, IWDFNamedPropertyStore store);
        void Deinitialize();
    }
}
