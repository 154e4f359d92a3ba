/*
 * Declares a second COM interface under its own GUID that repeats the five ITurboData methods and
 * appends GetProcessorInfo2. Since a ComImport interface does not pull base-interface methods into
 * its vtable, the shared methods are redeclared here to keep the native layout.
 */
using System;
using System.Runtime.InteropServices;

namespace SignalIslandUi.Models
{
    [ComImport]
    [Guid("23AC3D8A-2574-4860-A9BF-D56F1889C9EC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface ITurboData2
    {
        /// <summary>
        /// These first five declarations must keep ITurboData's order, since each method's vtable
        /// slot follows its position.
        /// </summary>
        void GetProcessorInfo(
    out uint processorIdOut,
    out double orgBaseFreq,
    out double curBaseFreq,
    out uint maxNumBins,
    out double sizeOfBin,
    out uint numCores,
    // 16 bit bool
    out ushort supportsTurboBoost,
    // 16 bit bool
    out ushort turboBoostEnabled);
        void OpenTurboBoostSession(out uint sessionIdOut);
        void CloseTurboBoostSession([In] uint sessionId);
    void GetTurboBoostData(
    [In]
        uint sessionId,
    out uint numberActiveBins,
    out uint numberOfActiveCores);
    void GetProcessorFrequency(
    [In]
        uint sessionId,
    [MarshalAs(UnmanagedType.LPArray,
                SizeConst = 32)]
        double[] frequency,
    out uint numProcessors);

        /// <summary>
        /// Takes GetProcessorInfo's outputs plus curMinSpeedStepFreq, inserted after curBaseFreq;
        /// arguments bind by position, so this order must match the native signature.
        /// </summary>
        void GetProcessorInfo2(
		/* [out] */ out uint processorIdOut,
		/* [out] */ out double orgBaseFreq,
		/* [out] */ out double curBaseFreq,
		/* [out] */ out double curMinSpeedStepFreq,
		/* [out] */ out uint maxNumBins,
		/* [out] */ out double sizeOfBin,
		/* [out] */ out uint numCores,
		// 16 bit bool
		/* [out] */ out ushort supportsTurboBoost,
		// 16 bit bool
		/* [out] */ out ushort turboBoostEnabled);
    }
}
