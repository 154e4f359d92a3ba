/*
 * Exposes processor info and a change event, and defines the processor enumeration and a
 * parameterless change delegate.
 */
namespace SignalIslandUi.Interfaces
{
    public enum ProcessorType
    {
        /// <summary>
        /// Zero, so unset fields read as unknown.
        /// </summary>
        unknownProcessor = 0,

        i3Processor,

        i5Processor,

        i7Processor,

        i7ExtremeProcessor,

        genuineIntelProcessor,
    }

    public delegate void ModelChangedDelegate();
    
    public interface IProcessorData
    {
        event ModelChangedDelegate ProcessorInfoChanged;

        ProcessorInfoRaw ProcessorInfo { get; }
    }
}
