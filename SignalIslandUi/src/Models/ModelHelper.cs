using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using SignalIslandUi.Interfaces;

namespace SignalIslandUi.Models
{
    /// <summary>
    /// Model helper class to perform calculations independent of Win32 or WPF.
    /// </summary>
    class ModelHelper
    {
        /*Device Ids for supported platforms.
        * In Device Manager under <br />
        * "Host bridge" for PCI <br />
        * "Intel QuickPath Memory Controller" for <br />
        * "Intel DMI2 for Desktop " <br />
        * "Intel DMI2 for Mobile"<br />
        * "Intel DMI2 for HEDT" <br />
        * Physical APIC ID registers address for CPU<br />
        *  <br />
        * Device list: <br />
        * = 32902 (8086 in hex)<br />
        * deviceId = 256 platformSnb_Dt <br />
        * deviceId = 260 platformSnb_Mb <br />
        * deviceId = 264 platformSnb_Hedt <br />
        * deviceId = 268 platformSnb_Mktg <br />
        */
        public enum DeviceIdValues
        {
            unknownPlatform = 0,

            platformSnb_Dt = 0x100,
            platformSnb_Mb = 0x104,
            platformSnb_Hedt = 0x108,
            platformSnb_Mktg = 0x10C,

            platformNhmBloomFieldGulfTownStart = 0x3400,
            platformNhmBloomFieldGulfTownEnd = 0x340F,

            platformNhmTylesburg = 0x48,

            platformNhmLynnFieldClarksfieldStart = 0xD130,
            platformNhmLynnFieldClarksfieldEnd = 0xD13F,

            platformNhmClarkdaleStart = 0x40,
            platformNhmClarkdaleEnd = 0x43,

            platformNhmArrandale = 0x44,

            /// <summary>
            /// Inclusive range, checked before the switch. Tylesburg and Arrandale lie outside the
            /// Clarkdale range.
            /// </summary>
            platformIvyBridgeStart = 0x150,
            platformIvyBridgeEnd = 0x160
        }

        static string i7Pattern = "i7";
        static string i5Pattern = "i5";
        static string i3Pattern = "i3";
        /// <summary>
        /// Unanchored. It matches "Extreme", "extreme", or a capital X anywhere in the string.
        /// </summary>
        static String extremePattern = "([Ee]xtreme)|X";
        static String genuineIntelPattern = "Intel";
        static ushort intelVendorId = 0x8086;

        /// <summary>
        /// Identifies processor type based on the processor brand string.
        /// </summary>
        /// <param name="brandString">Processor brand string</param>
        /// <returns>The processor type.</returns>
        public static ProcessorType GetProcessorTypeGivenBrandString(String brandString)
        {
            ProcessorType processorType = ProcessorType.unknownProcessor;

            // Logged before the null check. Concatenating null yields just the prefix.
            Trace.WriteLine("Processor brandString is: " + brandString);

            
            if(brandString == null)
                return processorType;

            // Checks run in order, first match wins. i7 comes before i5 and i3, and "Intel" is the
            // last fallback, so an i5 string that also contains Intel is still i5. No match gives
            // unknownProcessor.
            if(Regex.IsMatch(brandString, ModelHelper.i7Pattern))
            {
                // Any i7 string containing Extreme or a capital X is classed as i7Extreme.
                if(Regex.IsMatch(brandString, ModelHelper.extremePattern))
                {
                    processorType = ProcessorType.i7ExtremeProcessor;
                }
                else
                {
                    processorType = ProcessorType.i7Processor;
                }
            }
            else if (Regex.IsMatch(brandString, ModelHelper.i5Pattern))
            {
                processorType = ProcessorType.i5Processor;
            }
            else if(Regex.IsMatch(brandString, ModelHelper.i3Pattern))
            {
                processorType = ProcessorType.i3Processor;
            }
            else if (Regex.IsMatch(brandString, ModelHelper.genuineIntelPattern))
            {
                processorType = ProcessorType.genuineIntelProcessor;
            }



            return processorType;
        }

        /// <summary>
        /// Identifies platform based on PCI vendor and device ID.
        /// </summary>
        /// <param name="vendorId">PCI vendor</param>
        /// <param name="deviceId">PCI device</param>
        /// <returns>The platform type.</returns>
        public static IntelPlatformType GetPlatformGivenVendorDeviceId(ushort vendorId, ushort deviceId)
        {
            IntelPlatformType platformType = IntelPlatformType.unknownPlatform;

            // Any other vendor returns unknownPlatform before a device ID is examined.
            if(intelVendorId != vendorId)
                return platformType;

            // Ranges are inclusive and tried first. For example, 0x3405 lies within 0x3400 to
            // 0x340F and gives platformNehalem.
            if (((ushort)DeviceIdValues.platformNhmBloomFieldGulfTownStart <= deviceId) && (deviceId <= (ushort)DeviceIdValues.platformNhmBloomFieldGulfTownEnd)) return IntelPlatformType.platformNehalem;
            if (((ushort)DeviceIdValues.platformNhmLynnFieldClarksfieldStart <= deviceId) && (deviceId <= (ushort)DeviceIdValues.platformNhmLynnFieldClarksfieldEnd)) return IntelPlatformType.platformNehalem;
            if (((ushort)DeviceIdValues.platformNhmClarkdaleStart <= deviceId) && (deviceId <= (ushort)DeviceIdValues.platformNhmClarkdaleEnd)) return IntelPlatformType.platformNehalem;
            if (((ushort)DeviceIdValues.platformIvyBridgeStart <= deviceId) && (deviceId <= (ushort)DeviceIdValues.platformIvyBridgeEnd)) return IntelPlatformType.platformIvyBridge;

            // Single IDs not covered by a range. Anything unmatched stays unknownPlatform.
            switch (deviceId) // Intel
            {
                case ((ushort)DeviceIdValues.platformNhmTylesburg):
                case ((ushort)DeviceIdValues.platformNhmArrandale):
                    platformType = IntelPlatformType.platformNehalem;
                    break;

                case ((ushort)DeviceIdValues.platformSnb_Dt):
                case ((ushort)DeviceIdValues.platformSnb_Mb):
                case ((ushort)DeviceIdValues.platformSnb_Hedt):
                case ((ushort)DeviceIdValues.platformSnb_Mktg):
                    platformType = IntelPlatformType.platformSandyBridge;
                    break;
            }
            return platformType;
        }
    }
}
