using System;
using System.ComponentModel;
using SignalIslandCommon;
using SignalIslandUi.Interfaces;

namespace SignalIslandUi.Utilities
{
    /// <summary>
    /// Binding source of the window size menu ("preferencesBinding"): the selected size is the one
    /// whose stored dimensions equal the current ones.
    /// </summary>
    public class WindowSizePreferences : INotifyPropertyChanged
    {
        const string CURRENTWINDOWDIMENSIONS = "CurrentWindowDimensions";

        readonly IPreferenceManager preferenceManager;

        /// <summary>
        /// Created at the first lookup of the resource, after StartupHelper has registered the
        /// preferences.
        /// </summary>
        public WindowSizePreferences()
        {
            this.preferenceManager = IoC.Resolve<IPreferenceManager>();
            this.preferenceManager.PreferenceChanged += this.OnPreferenceChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Null when the current dimensions are none of the stored sizes. Setting a size stores its
        /// dimensions as the current ones.
        /// </summary>
        public WindowSize? SelectedWindowSize
        {
            get
            {
                string current = this.preferenceManager.Read<string>(CURRENTWINDOWDIMENSIONS);
                foreach (WindowSize size in Enum.GetValues(typeof(WindowSize)))
                {
                    if (this.preferenceManager.Read<string>(DimensionsName(size)) == current)
                    {
                        return size;
                    }
                }

                return null;
            }

            set
            {
                if (value.HasValue)
                {
                    this.preferenceManager.Write(CURRENTWINDOWDIMENSIONS, this.preferenceManager.Read<string>(DimensionsName(value.Value)));
                }
            }
        }

        /// <summary>
        /// The name of the preference that stores a size's dimensions, e.g. "SmallWindowDimensions".
        /// </summary>
        public static string DimensionsName(WindowSize size)
        {
            return size + "WindowDimensions";
        }

        void OnPreferenceChanged(object sender, PreferenceChangedEventArgs e)
        {
            if (e.PreferenceName.EndsWith("WindowDimensions", StringComparison.Ordinal) && this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("SelectedWindowSize"));
            }
        }
    }
}
