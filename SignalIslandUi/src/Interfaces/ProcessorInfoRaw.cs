/*
 * Holds one read-only snapshot of processor identity and capability data, covering naming, model
 * numbers, core and thread counts, an advertised frequency, processor and platform kinds, and
 * overclock and turbo flags. The constructor sets every field, and getter-only properties expose
 * them, so the value can't change once built.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace SignalIslandUi.Interfaces
{
    /// <summary>
    /// Sequential layout fixes field order for marshaling, and the string field makes the struct
    /// non-blittable, so marshaling converts it instead of copying the memory directly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]

    public struct ProcessorInfoRaw
    {
        string processorName;
        bool isProcessorOverclockable;
        bool isProcessorOverclocked;
        long processorModel;
        long processorFamily;
        short numCores;
        short numThreads;
        long soldAsFrequency;
        ProcessorType processorType;
        bool isTurboBoostSupported;
        bool isTurboBoostEnabled;
        IntelPlatformType intelPlatform;

        public string ProcessorName { get { return this.processorName; } }

        public bool IsProcessorOverclockable { get { return this.isProcessorOverclockable; } }

        public bool IsProcessorOverclocked { get { return this.isProcessorOverclocked; } }

        public long ProcessorModel { get { return this.processorModel; } }

        public long ProcessorFamily { get { return this.processorFamily; } }

        public short NumCores { get { return this.numCores; } }

        public short NumThreads { get { return this.numThreads; } }

        public long SoldAsFrequency { get { return this.soldAsFrequency; } }

        public ProcessorType ProcessorType { get { return this.processorType; } }

        public bool IsTurboBoostSupported { get { return this.isTurboBoostSupported; } }

        public bool IsTurboBoostEnabled { get { return this.isTurboBoostEnabled; } }

        public IntelPlatformType IntelPlatform { get { return this.intelPlatform; } }

        /// <summary>
        /// The last parameter is named platformType but is stored in the intelPlatform field. A
        /// default instance made without this constructor has a null name, zero for every number,
        /// the zero value of each enum and false for every flag.
        /// </summary>
        public ProcessorInfoRaw(string processorName, bool isProcessorOverclockable, bool isProcessorOverclocked, long processorModel, long processorFamily, short numCores, short numThreads, long soldAsFrequency, ProcessorType processorType, bool isTurboBoostSupported, bool isTurboBoostEnabled, IntelPlatformType platformType)
        {
            this.processorName = processorName;
            this.isProcessorOverclockable = isProcessorOverclockable;
            this.isProcessorOverclocked = isProcessorOverclocked;
            this.processorModel = processorModel;
            this.processorFamily = processorFamily;
            this.numCores = numCores;
            this.numThreads = numThreads;
            this.soldAsFrequency = soldAsFrequency;
            this.processorType = processorType;
            this.isTurboBoostSupported = isTurboBoostSupported;
            this.isTurboBoostEnabled = isTurboBoostEnabled;
            this.intelPlatform = platformType;
        }

    }
}
