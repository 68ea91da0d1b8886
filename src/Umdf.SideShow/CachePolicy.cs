/*
 * Cache retention flags where KeepNewest is 0 and sets no bit, so HasFlag(KeepNewest) is true for
 * every value.
 */
using System;

namespace Umdf.SideShow
{
    [Flags]
    public enum CachePolicy
    {
        KeepNewest = 0x00,
        KeepOldest = 0x01,
        KeepFrequentlyAccessed = 0x02,
        KeepRecentlyAccessed = 0x04
    }
}
