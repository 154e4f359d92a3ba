/*
 * Declares a COM interface, found by its GUID and derived from IUnknown, for reading processor and
 * turbo data from a native object. GetProcessorInfo needs no session, while GetTurboBoostData and
 * GetProcessorFrequency take a session id obtained from OpenTurboBoostSession that is later handed
 * back to CloseTurboBoostSession.
 */
using System;
using System.Runtime.InteropServices;

namespace SignalIslandUi.Models
{
    /// <summary>
    /// Because the interface is IUnknown-based, each call goes through the vtable slot given by
    /// declaration order, so methods must not be reordered, inserted or removed.
    /// </summary>
    [ComImport,
    Guid("D523740A-F73B-40ec-A8E3-B35B3A8164FE"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface ITurboData
    {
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

        /// <summary>
        /// SizeConst fixes the marshaled array at 32 elements, so callers should pass at least that
        /// many; numProcessors gives the count reported.
        /// </summary>
        void GetProcessorFrequency(
                                [In]
                                uint sessionId,
                                [MarshalAs(UnmanagedType.LPArray,
                                SizeConst = 32)]
                                double[] frequency,
                                out uint numProcessors);
    }
}
