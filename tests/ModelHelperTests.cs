/*
 * Table tests of ModelHelper: the processor type read from the brand string, and the platform read
 * from the PCI vendor and device ids. Each InlineData row is one case with the expected enum
 * value.
 */
using SignalIslandUi.Interfaces;
using SignalIslandUi.Models;
using Xunit;

namespace SignalIslandTests
{
    public class ModelHelperTests
    {
        /// <summary>
        /// An i7 with an "X" model number and one named "Extreme Edition" both count as extreme. A
        /// Pentium brand with no Core tag counts as a genuine Intel processor. A brand that is not
        /// Intel, or null, gives unknown instead of throwing.
        /// </summary>
        [Theory]
        [InlineData("Intel(R) Core(TM) i7 CPU X 980 @ 3.33GHz", ProcessorType.i7ExtremeProcessor)]
        [InlineData("Intel(R) Core(TM) i7 Extreme Edition", ProcessorType.i7ExtremeProcessor)]
        [InlineData("Intel(R) Core(TM) i7-2600 CPU @ 3.40GHz", ProcessorType.i7Processor)]
        [InlineData("Intel(R) Core(TM) i5-2500 CPU @ 3.30GHz", ProcessorType.i5Processor)]
        [InlineData("Intel(R) Core(TM) i3-2100 CPU @ 3.10GHz", ProcessorType.i3Processor)]
        [InlineData("Intel(R) Pentium(R) CPU G620 @ 2.60GHz", ProcessorType.genuineIntelProcessor)]
        [InlineData("AMD Phenom(tm) II X4 965", ProcessorType.unknownProcessor)]
        [InlineData(null, ProcessorType.unknownProcessor)]
        public void ProcessorTypeComesFromTheBrandString(string brandString, ProcessorType expected)
        {
            Assert.Equal(expected, ModelHelper.GetProcessorTypeGivenBrandString(brandString));
        }

        /// <summary>
        /// Device 0x0100 is Sandy Bridge under vendor 0x8086 but unknown under another vendor, so
        /// the vendor is checked as well. The Nehalem rows test both ends of 0x3400–0x340F and of
        /// 0xD130–0xD13F, plus single ids between 0x0040 and 0x0048. An id outside all of these,
        /// 0x0200, is unknown.
        /// </summary>
        [Theory]
        [InlineData(0x1002, 0x0100, IntelPlatformType.unknownPlatform)]
        [InlineData(0x8086, 0x3400, IntelPlatformType.platformNehalem)]
        [InlineData(0x8086, 0x340F, IntelPlatformType.platformNehalem)]
        [InlineData(0x8086, 0xD130, IntelPlatformType.platformNehalem)]
        [InlineData(0x8086, 0xD13F, IntelPlatformType.platformNehalem)]
        [InlineData(0x8086, 0x0040, IntelPlatformType.platformNehalem)]
        [InlineData(0x8086, 0x0043, IntelPlatformType.platformNehalem)]
        [InlineData(0x8086, 0x0150, IntelPlatformType.platformIvyBridge)]
        [InlineData(0x8086, 0x0160, IntelPlatformType.platformIvyBridge)]
        [InlineData(0x8086, 0x0048, IntelPlatformType.platformNehalem)]
        [InlineData(0x8086, 0x0044, IntelPlatformType.platformNehalem)]
        [InlineData(0x8086, 0x0100, IntelPlatformType.platformSandyBridge)]
        [InlineData(0x8086, 0x0104, IntelPlatformType.platformSandyBridge)]
        [InlineData(0x8086, 0x0108, IntelPlatformType.platformSandyBridge)]
        [InlineData(0x8086, 0x010C, IntelPlatformType.platformSandyBridge)]
        [InlineData(0x8086, 0x0200, IntelPlatformType.unknownPlatform)]
        public void PlatformComesFromThePciIds(int vendorId, int deviceId, IntelPlatformType expected)
        {
            // InlineData holds the literals as int, so the parameters are int and are cast to the
            // ushort the helper takes.
            Assert.Equal(expected, ModelHelper.GetPlatformGivenVendorDeviceId((ushort)vendorId, (ushort)deviceId));
        }
    }
}
