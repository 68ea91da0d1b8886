/*
 * Declares an IUnknown-based COM interface with no members, usable only as a type.
 */
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWDFIoTarget
    {
    }
}
