/*
 * Carries a preference name and an untyped value to event handlers. The constructor stores both
 * without checks, so null passes through, and only this class or a subclass can reassign them
 * afterwards.
 */
#region

using System;

#endregion

namespace SignalIslandUi.Interfaces
{
    public class PreferenceChangedEventArgs : EventArgs
    {
        #region Public Properties

        #region Properties (primary)

        public string PreferenceName { get; protected set; }

        public object PreferenceValue { get; protected set; }

        #endregion

        #endregion

        #region Ctor

        /// <summary>
        /// Default ctor
        /// </summary>
        public PreferenceChangedEventArgs(string name, object value)
        {
            this.PreferenceName = name;
            this.PreferenceValue = value;
        }
        #endregion
    }
}
