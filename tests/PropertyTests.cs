/*
 * Checks that a device capability takes its format id and property id from its class's
 * PropertyIdAttribute and keeps its value. It also checks that a capability class without the
 * attribute is refused when it is constructed.
 */
using System;
using Umdf.SideShow.Properties;
using Xunit;

namespace Umdf.SideShow.Tests
{
    /// <summary>
    /// Device capabilities take their format id and pid from PropertyIdAttribute.
    /// </summary>
    public class PropertyTests
    {
        /// <summary>
        /// Declares no PropertyIdAttribute, so constructing it is expected to throw
        /// ArgumentException.
        /// </summary>
        class UnnamedCapability : DeviceCapability<int>
        {
            public UnnamedCapability() : base(1) { }
        }

        [Fact]
        public void CapabilityReportsItsPropertyIdAndValue()
        {
            ScreenWidthCapability width = new ScreenWidthCapability(240);

            Assert.Equal(new Guid("8ABC88A8-857B-4ad7-A35A-B5942F492B99"), width.FormatId);
            Assert.Equal(3, width.Pid);
            Assert.Equal((ushort)240, width.Value);
        }

        [Fact]
        public void PropertyWithoutPropertyIdIsRefused()
        {
            Assert.Throws<ArgumentException>(delegate { new UnnamedCapability(); });
        }
    }
}
