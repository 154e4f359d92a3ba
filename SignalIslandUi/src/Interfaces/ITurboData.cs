/*
 * Exposes turbo data with a change event and a list of per-processor frequencies.
 */
using System.Collections.Generic;

namespace SignalIslandUi.Interfaces
{
    public interface ITurboData
    {
        event ModelChangedDelegate TurboDataChanged;

        TurboDataRaw TurboData { get; }

        List<long> GetProcessorFrequencies();
    }
}
