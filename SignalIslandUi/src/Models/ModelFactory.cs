/*
 * Builds the application model: CreateModel logs the step and returns a new AppModel on every
 * call, and the private constructor prevents instances of the factory itself.
 */
#region

using System.Diagnostics.CodeAnalysis;
using SignalIslandCommon;
using SignalIslandUi.Interfaces;

#endregion

namespace SignalIslandUi.Models
{
    /// <summary>
    /// Creates the application model.
    /// </summary>
    public class ModelFactory
    {
        public static IAppModel CreateModel()
        {
            Logging.LogInfo("Creating AppModel");
            return new AppModel();
        }

        private ModelFactory() { }
    }
}
