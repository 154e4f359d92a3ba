/*
 * Contract for a preference store with typed reads, untyped writes and a PreferenceChanged event,
 * plus startup-loading control and a platform enumeration.
 */
using System;

namespace SignalIslandUi.Interfaces
{
    public enum IntelPlatformType
    {
        /// <summary>
        /// Zero makes unknownPlatform the default for unset fields.
        /// </summary>
        unknownPlatform = 0,

        platformSandyBridge,

        platformNehalem,

        platformIvyBridge,
    }

    public delegate void PreferenceChangedDelegate(Object sender, PreferenceChangedEventArgs e);

    public interface IPreferenceManager
    {
        event PreferenceChangedDelegate PreferenceChanged;

        Boolean TryRead<T>(string prefName, out T value);

        T Read<T>(string prefName);

        void Write(string prefName, Object value);

        Boolean IsStartupEnabled { get; }

        void DisableLoadOnStartup();

        void EnableLoadOnStartup();
    }
}
