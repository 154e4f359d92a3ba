/*
 * Holds one read-only snapshot of turbo state, made up of bin counts, several clock frequencies
 * and speed-step and energy-saver flags. The constructor sets every field, and getter-only
 * properties expose them, so the snapshot can't change after it is built.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace SignalIslandUi.Interfaces
{
    /// <summary>
    /// Sequential layout keeps fields in declaration order when marshaled, and default packing
    /// inserts padding before a long that follows the shorts or a bool, so reordering fields
    /// changes the native size and offsets.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TurboDataRaw
    {
        short numberOfPossibleTurboBins;
        short numberOfActiveTurboBins;
        long maxTurboFrequency;
        long currentFrequency;
        bool isSpeedStepActive;
        long baseFrequency;
        long hostClockFrequency;
        long minSpeedStepFrequency;
        bool isEnergySaverActive;

        /// <summary>
        /// Nothing ties the active bin count to the possible bin count; both are stored as given.
        /// </summary>
        public short NumberOfPossibleTurboBins { get { return this.numberOfPossibleTurboBins; } }

        public short NumberOfActiveTurboBins { get { return this.numberOfActiveTurboBins; } }

        public long MaxTurboFrequency { get { return this.maxTurboFrequency; } }

        public long CurrentFrequency { get { return this.currentFrequency; } }

        public bool IsSpeedStepActive { get { return this.isSpeedStepActive; } }

        public long BaseFrequency { get { return this.baseFrequency; } }

        public long HostClockFrequency { get { return this.hostClockFrequency; } }

        public long MinSpeedStepFrequency { get { return this.minSpeedStepFrequency; } }

        public bool IsEnergySaverActive { get { return this.isEnergySaverActive; } }

        /// <summary>
        /// A default instance made without this constructor has zero bins, zero frequencies and
        /// both flags false.
        /// </summary>
        public TurboDataRaw(short numberOfPossibleTurboBins, short numberOfActiveTurboBins, long maxTurboFrequency, long currentFrequency, bool isSpeedStepActive, long baseFrequency, long hostClockFrequency, long minSpeedStepFrequency, bool isEnergySaverActive)
        {
            this.numberOfPossibleTurboBins = numberOfPossibleTurboBins;
            this.numberOfActiveTurboBins = numberOfActiveTurboBins;
            this.maxTurboFrequency = maxTurboFrequency;
            this.currentFrequency = currentFrequency;
            this.isSpeedStepActive = isSpeedStepActive;
            this.baseFrequency = baseFrequency;
            this.hostClockFrequency = hostClockFrequency;
            this.minSpeedStepFrequency = minSpeedStepFrequency;
            this.isEnergySaverActive = isEnergySaverActive;
        }
    }
}
