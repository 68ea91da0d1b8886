using System;
using Umdf.ComInterop;

namespace Umdf.SideShow.Properties
{
    /// <summary>
    /// Exposes the MaxBitsPerPixel property to COM. 
    /// </summary>
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 5)]
    public class ColorDepthCapability : DeviceCapability<UInt16>
    {
        /// <summary>
        /// Pid 5 in the device capability format. The ushort type limits the depth to 0..65535.
        /// </summary>
        public ColorDepthCapability(ushort depth)
            : base(depth)
        {
        }
    }

    /// <summary>
    /// Exposes the ColorType property to COM.
    /// </summary>
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 6)]
    public class ColorTypeCapability : DeviceCapability<SideShowColorType>
    {
        /// <summary>
        /// Pid 6. The enum value is passed through as given, with no range check.
        /// </summary>
        public ColorTypeCapability(SideShowColorType value)
            : base(value) { }
    }

   /// <summary>
    /// Exposes the SupportedImageFormats property to COM.
    /// </summary>
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 14)]
    public class SupportedImageFormatsCapability : DeviceCapability<String>
    {
        /// <summary>
        /// Pid 14. Pids need not follow the order of the classes in this file; only each class's
        /// attribute decides which property it fills.
        /// </summary>
        public SupportedImageFormatsCapability(string value)
            : base(value)
        {
        }
    }

    /// <summary>
    /// Exposes the SupportedLanguages property to COM.
    /// </summary>
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 8)]
    public class SupportedLanguagesCapability : DeviceCapability<String>
    {
        /// <summary>
        /// Pid 8. All languages travel as one string value.
        /// </summary>
        public SupportedLanguagesCapability(string value)
            : base(value)
        {
        }
    }

    /// <summary>
    /// Exposes the ScreenWidth property to COM.
    /// </summary>
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 3)]
    public class ScreenWidthCapability : DeviceCapability<UInt16>
    {
        /// <summary>
        /// Pid 3. The ushort type caps the width at 65535.
        /// </summary>
        public ScreenWidthCapability(ushort value)
            : base(value)
        {
        }
    }

    /// <summary>
    /// Exposes the ClientAreaHeight property to COM.
    /// </summary>
    [PropertyId(SideShowConstants.DeviceCapabilityPropertiesFormatId, 16)]
    public class ClientAreaHeightCapability : DeviceCapability<UInt16>
    {
        /// <summary>
        /// Pid 16. As with the width, the ushort type caps the height at 65535.
        /// </summary>
        public ClientAreaHeightCapability(ushort value)
            : base(value)
        {
        }
    }
}
