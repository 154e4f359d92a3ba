namespace SignalIslandUi.Models
{
  using System.Diagnostics.CodeAnalysis;
  using SignalIslandCommon;
  using SignalIslandUi.Interfaces;

  /// <summary>
  /// The frequency manager responsible for managing frequencies 
  /// for the graphics section.
  /// </summary>
  public class GraphicsFrequencyManager : IFrequencyManager
  {
    /// <summary>
    /// The appmodel that this frequency manager keeps track of.
    /// </summary>
    private IAppModel turboServiceModel;

    /// <summary>
    /// Initializes a new instance of the GraphicsFrequencyManager class.
    /// </summary>
    public GraphicsFrequencyManager()
    {
      this.Initialize();
    }

    /// <summary>
    /// Sets the core and resolves the app model this frequency manager reads from.
    /// </summary>
    private void Initialize()
    {
      // Graphics is modelled as a single unit, so Core is fixed at "0" and no property here reads
      // it.
      this.Core = "0";
      // The app model is resolved once and kept; this has to happen before any frequency property
      // is read.
      this.turboServiceModel = IoC.Resolve<IAppModel>();
    }

    /// <summary>
    /// Gets the core that this frequency manager represents.
    /// Graphics only has one core, so this is always "0".
    /// </summary>
    public string Core { get; protected set; }

    /// <summary>
    /// Gets the base frequency of the graphics.
    /// </summary>
    public long BaseFrequency
    {
      get
      {
        return this.turboServiceModel.GraphicsData.BaseGraphicsFrequency;
      }
    }

    /// <summary>
    /// Gets the current frequency of the graphics.
    /// </summary>
    public long CurrentFrequency
    {
      get
      {
        // All values are read through to GraphicsData on every access; nothing is cached here.
        return this.turboServiceModel.GraphicsData.CurrentGraphicsFrequency;
      }
    }

    /// <summary>
    /// Gets the minimum frequency the graphics supports.
    /// </summary>
    public long MinimumFrequency
    {
      get
      {
        return this.turboServiceModel.GraphicsData.MinGraphicsFrequency;
      }
    }

    /// <summary>
    /// Gets the maximum (potential) turbo frequency available on the graphics.
    /// </summary>
    public long MaximumFrequency
    {
      get
      {
        return this.turboServiceModel.GraphicsData.MaxGraphicsFrequency;
      }
    }
  }
}
