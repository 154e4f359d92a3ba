/*
 * Read-only frequency view of one core: base, current, minimum and maximum values as longs.
 */
namespace SignalIslandUi.Interfaces
{
    public interface IFrequencyManager
    {
        string Core { get; }

        long BaseFrequency { get; }

        long CurrentFrequency { get; }

        long MinimumFrequency { get; }

        long MaximumFrequency { get; }
    }
}
