namespace SignalIslandUi
{
    /// <summary>
    /// The main window's sizes; each has its dimensions stored under "{name}WindowDimensions".
    /// </summary>
    public enum WindowSize
    {
        Small,

        Medium,

        Large,
    }
}
