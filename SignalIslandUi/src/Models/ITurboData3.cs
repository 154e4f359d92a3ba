using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace SignalIslandUi.Models
{
    /// <summary>
    /// Methods are called by vtable slot, so their order must not change.
    /// </summary>
    [ComImport]
    [Guid("942100F7-AF51-4f8f-94E3-47D85C13701D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface ITurboData3
    {
        // Get the core brand string from the processor.
        void GetBrandString(
		[MarshalAs(UnmanagedType.BStr)] out string brandString);

        // Get the active graphics frequency from the processors registers.
        void GetGraphicsData(
	out uint currentGraphicsFrequency,
	out uint minGraphicsFrequency,
	out uint maxGraphicsFrequency,
	out uint baseGraphicsFrequency,
	out uint isDiscreteGraphicsEnabled,
	out uint isDiscreteGraphicsActive,
	out uint isMediaEncodingActive);

        // Gets the discrete graphics pci information.  It will be valid if the above call those its isDiscreteGraphicsActive flag.
        void GetPciVendorDeviceIds(out ushort vendorId, out ushort deviceId);
    };
}
