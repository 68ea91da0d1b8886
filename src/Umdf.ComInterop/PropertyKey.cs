/*
 * Empty sequential struct with no fields, so it carries no data.
 */
using System.Runtime.InteropServices;

namespace Umdf.ComInterop
{
    [StructLayout(LayoutKind.Sequential)]
    public struct PropertyKey
    {
    }
}
