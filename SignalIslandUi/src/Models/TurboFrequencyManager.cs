namespace SignalIslandUi.Models
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Linq;
  using SignalIslandCommon;
  using SignalIslandUi.Exceptions;
  using SignalIslandUi.Interfaces;

  /// <summary>
  /// The frequency manager responsible for managing frequencies 
  /// for the processor.
  /// </summary>
  public class TurboFrequencyManager : IFrequencyManager
  {
    /// <summary>
    /// The appmodel that this frequency manager keeps track of.
    /// </summary>
    private IAppModel turboServiceModel;

    /// <summary>
    /// Initializes a new instance of the TurboFrequencyManager class.
    /// </summary>
    /// <param name="core">The core number this manager represents.</param>
    public TurboFrequencyManager(string core)
    {
      this.Core = core;
      this.Initialize();
    }

    /// <summary>
    /// Resolves the app model this frequency manager reads from.
    /// </summary>
    private void Initialize()
    {
      this.turboServiceModel = IoC.Resolve<IAppModel>();
    }

    #region Methods
    /// <summary>
    /// Gets the core that this frequency manager represents.
    /// </summary>
    public string Core { get; protected set; }

    /// <summary>
    /// Gets the base frequency of the processor.
    /// </summary>
    public long BaseFrequency
    {
      get
      {
        return this.turboServiceModel.TurboData.BaseFrequency;
      }
    }

    /// <summary>
    /// Gets the current frequency of the processor based on the
    /// core that we're watching.
    /// </summary>
    public long CurrentFrequency
    {
      get
      {
        int coreNumber;

        // The frequency list is fetched on every read, even when Core is "*" and the list is not
        // used.
        var frequencies = this.turboServiceModel.GetProcessorFrequencies();

        // "*" means the package-wide frequency from TurboData rather than a single core.
        if (string.Equals("*", Core))
        {
          return this.turboServiceModel.TurboData.CurrentFrequency;
        }

        // Core must parse as an integer below the number of reported frequencies; a value that
        // does not parse or is out of range is logged and then thrown.
        if (Int32.TryParse(Core, out coreNumber) && coreNumber < frequencies.Count)
        {
          return frequencies[coreNumber];
        }

        InvalidCoreException ex = new InvalidCoreException(string.Format(CultureInfo.CurrentCulture, "Core '{0}' is not a valid core for this platform.", Core));
        Logging.LogException(ex, "TurboFrequencyManager::CurrentFrequency");
        throw ex;
      }
    }

    /// <summary>
    /// Gets the minimum frequency the processor supports.
    /// </summary>
    public long MinimumFrequency
    {
      get
      {
        return this.turboServiceModel.TurboData.MinSpeedStepFrequency;
      }
    }

    /// <summary>
    /// Gets the maximum (potential) turbo frequency available on the processor.
    /// </summary>
    public long MaximumFrequency
    {
      get
      {
        return this.turboServiceModel.TurboData.MaxTurboFrequency;
      }
    }
    #endregion
  }
}
