/*
 * Exposes the latest graphics snapshot and an event raised when it changes.
 */
namespace SignalIslandUi.Interfaces
{
    public interface IGraphicsData
    {
        event ModelChangedDelegate GraphicsDataChanged;

        GraphicsDataRaw GraphicsData { get; }
    }
}
