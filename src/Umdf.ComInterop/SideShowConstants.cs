/*
 * Collects SideShow format identifiers, both as GUID strings and as Guid values parsed once at
 * type load, plus the fixed content ids.
 */
using System;

namespace Umdf.ComInterop
{
    static class SideShowConstants
    {
        /// <summary>
        /// These are const strings so that attributes such as PropertyId can take them, since a
        /// Guid value can't be an attribute argument.
        /// </summary>
        public const string ScfFormat = "A9A5353F-2D4B-47ce-93EE-759F3A7DDA4F";
        public const string ICalFormat = "4DFF36B5-9DDE-4F76-9A2A-96435047063D";
        public const string DeviceCapabilityPropertiesFormatId = "8ABC88A8-857B-4ad7-A35A-B5942F492B99";

        public static readonly Guid ScfFormatId = Guid.Parse(ScfFormat);
        public static readonly Guid ICalFormatId = Guid.Parse(ICalFormat);

        public const uint CONTENT_ID_GLANCE = 0;
        public const uint CONTENT_ID_HOME = 1;
    }
}
