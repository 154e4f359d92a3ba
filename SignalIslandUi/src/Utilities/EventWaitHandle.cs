namespace SignalIslandUi.Utilities
{
  using System.Threading;

  /// <summary>
  /// Provides access to an Event Wait Handle (can be used to listen to windows events).
  /// </summary>
  public class EventWaitHandle : WaitHandle
  {
    /// <summary>
    /// Initializes a new instance of the EventWaitHandle class.
    /// </summary>
    public EventWaitHandle()
    {
    }
  }
}
