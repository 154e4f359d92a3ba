namespace SignalIslandUi.Managers
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.IO;
	using System.Runtime.InteropServices;
	using Microsoft.Win32;
	using SignalIslandCommon;
	using SignalIslandUi.Interfaces;

	public class PreferenceManager : IPreferenceManager
	{
		/// <summary>
		/// The sub key to where we store our user preferences
		/// </summary>
		private const string PREFERENCE_REGISTRY_SUBKEY =
			@"SOFTWARE\Intel\TurboBoost";

		/// <summary>
		/// Stores our preference name-value pair
		/// </summary>
		private IDictionary<string, object> defaultPreferences;

		/// <summary>
		/// Initializes a new instance of the <see cref="PreferenceManager"/> class.
		/// </summary>
		public PreferenceManager()
		{
			this.defaultPreferences = new Dictionary<string, object>();

			this.InitializeDefaults();
		}

		#region MISC HELPER METHODS

		/// <summary>
		/// Initializes the default values for our preferences if they don't exist
		/// </summary>
		private void InitializeDefaults()
		{
			// The defaults are the last fallback in Read. A preference name missing here makes
			// ReadDefault throw KeyNotFoundException.
			this.defaultPreferences.Add("IsAlwaysOnTop", "False");

			// Window sizes
			this.defaultPreferences.Add("CurrentWindowDimensions", "378,400");
			this.defaultPreferences.Add("SmallWindowDimensions", "128,135");
			this.defaultPreferences.Add("MediumWindowDimensions", "279,296");
			this.defaultPreferences.Add("LargeWindowDimensions", "378,400");

			this.defaultPreferences.Add(PreferenceEnum.Turbo10StyleDisplay, "False");

			// Animation
			this.defaultPreferences.Add("AnimationDuration", "300");
			this.defaultPreferences.Add("DesiredFrameRate", "60");
		}

		#endregion

		public event PreferenceChangedDelegate PreferenceChanged;

		public bool TryRead<T>(string prefName, out T value)
		{
			value = default(T);

			try
			{
				value = this.Read<T>(prefName);

				// A read that succeeds but produces null, such as a missing value read as a
				// reference type, is reported as false.
				return value != null;
			}
			catch(Exception ex)
			{
				Logging.LogException(ex, "PreferenceManager::TryRead");

				return false;
			}
		}

		public T Read<T>(string prefName)
		{
			RegistryKey x86PreferenceKey = null;
			try
			{
				// First try to load user preferences from the key
				x86PreferenceKey = Registry.CurrentUser.CreateSubKey(PreferenceManager.PREFERENCE_REGISTRY_SUBKEY);

				// Attempt to read the preference
				object valueObj = x86PreferenceKey.GetValue(prefName);

				if (valueObj != null)
				{
					// A direct cast. Registry values are strings here, so reading with a
					// non-string T throws and falls into the catch below.
					return (T)valueObj;
				}
				else
				{
					// Then try to read the default preferences
					x86PreferenceKey.Close();
					x86PreferenceKey = Registry.LocalMachine.CreateSubKey(
						PreferenceManager.PREFERENCE_REGISTRY_SUBKEY, RegistryKeyPermissionCheck.ReadSubTree);

					// This looks for a machine-wide default before the built-in defaults.
					T value = (T)x86PreferenceKey.GetValue(prefName);

					if (value != null)
					{
						return value;
					}
					else
					{
						return this.ReadDefault<T>(prefName);
					}
				}
			}
			catch (Exception ex)
			{
				Logging.LogException(ex, "PreferenceManager::Read");

				// If the user registry value had been messed up then return the default for this key
				TryDeleteKey(prefName);

				// This can still throw if the name has no built-in default, for example LnkName.
				return this.ReadDefault<T>(prefName);
			}
			finally
			{
				if (x86PreferenceKey != null)
				{
					x86PreferenceKey.Close();
				}
			}
		}

		public T ReadDefault<T>(string prefName)
		{
			return (T)this.defaultPreferences[prefName];
		}

		/// <summary>
		/// Attempt to delete the specified key from the user's registry
		/// </summary>
		/// <param name="prefName">The key to delete</param>
		/// <returns>True if successful, false otherwise</returns>
		public bool TryDeleteKey(string prefName)
		{
			try
			{
				this.DeleteKey(prefName);

				return true;
			}
			catch (Exception ex)
			{
				Logging.LogException(ex, "PreferenceManager::TryDeleteKey");

				return false;
			}
		}

		/// <summary>
		/// Removes the preference from the registry. Will throw an exception if unable to delete
		/// </summary>
		/// <param name="prefName">The preferences to remove</param>
		public void DeleteKey(string prefName)
		{
			using (RegistryKey x86PreferenceKey = Registry.CurrentUser.CreateSubKey(
				PreferenceManager.PREFERENCE_REGISTRY_SUBKEY, RegistryKeyPermissionCheck.Default))
			{
				// Throws if the value does not exist. TryDeleteKey catches that.
				x86PreferenceKey.DeleteValue(prefName, true);
			}
		}

		/// <summary>
		/// Stores the given preference name / value to the registry
		/// </summary>
		/// <param name="prefName">The preference name to store</param>
		/// <param name="value">The value for the preference name to store</param>
		public void Write(string prefName, object value)
		{
			// Write the value to the registry
			RegistryKey x86PreferenceKey = null;
			try
			{
				x86PreferenceKey =
					Registry.CurrentUser.CreateSubKey(PreferenceManager.PREFERENCE_REGISTRY_SUBKEY, RegistryKeyPermissionCheck.Default);

				x86PreferenceKey.SetValue(prefName, value);
			}
			catch (Exception e)
			{
				// The format has three placeholders. The value appears in the message, and a null
				// value throws a NullReferenceException here instead.
				Exception ex = new Exception(
					string.Format(
						CultureInfo.InvariantCulture,
						"Unable to write value {2} to registry key ({0}\\{1}).",
						PREFERENCE_REGISTRY_SUBKEY,
						prefName, value.ToString())
					, e);

				Logging.LogException(ex, "PreferenceManager::Write");

				throw ex;
			}
			finally
			{
				if (x86PreferenceKey != null)
				{
					x86PreferenceKey.Close();
				}
			}

			// Signal anyone that cares that a new preference value was written
			if (this.PreferenceChanged != null)
			{
				// Raised only after a successful write, because failures rethrow above.
				this.PreferenceChanged(this, new PreferenceChangedEventArgs(prefName, value));
			}
		}

		#region Startup Shortcut Code

		const string FOLDERID_Startup = "{B97D20BB-F46A-4C97-BA10-5E3608430854}";

		/// <summary>
		/// Gets a value indicating whether this instance is startup enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is startup enabled; otherwise, <c>false</c>.
		/// </value>
		public bool IsStartupEnabled
		{
			get 
			{
				try
				{
					// When no shortcut name is stored, the path is empty and File.Exists returns
					// false.
					return File.Exists(this.UserStartupShortcutFullPath);
				}
				catch (Exception ex)
				{
					Logging.LogException(ex, "PreferenceManager::IsStartupEnabled");

					return false;
				}
			}
		}

		/// <summary>
		/// Enables the load on startup for the user.
		/// </summary>
		public void EnableLoadOnStartup()
		{
			// Check whether the startup shortcut already exists
			if (this.IsStartupEnabled)
			{
				return;
			}

			// Copy the application shortcut into the user's startup folder
			string value = string.Empty;
			if (this.TryRead(PreferenceEnum.ApplicationShortcut, out value))
			{
				// Any IO error from the copy reaches the caller, unlike DisableLoadOnStartup,
				// which logs it.
				File.Copy(value, this.UserStartupShortcutFullPath, true);
			}
		}

		/// <summary>
		/// Disables the load on startup for the user.
		/// </summary>
		public void DisableLoadOnStartup()
		{
			if (!this.IsStartupEnabled)
			{
				return;
			}

			try
			{
				// Should just be the name of the tray icon short cut
				File.Delete(this.UserStartupShortcutFullPath);
			}
			catch (Exception ex)
			{
				Logging.LogException(ex, "PreferenceManager::DisableLoadOnStartup");
			}
		}

		/// <summary>
		/// Gets the user startup folder.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2122")]
		private string UserStartupFolder
		{
			get
			{
				string startupFolderPath = string.Empty;

				System.IntPtr pPath;

				// Zero is S_OK. On failure the path stays empty and a relative shortcut path
				// results.
				int startupFolderResult = SHGetKnownFolderPath(new System.Guid(PreferenceManager.FOLDERID_Startup), 0, System.IntPtr.Zero, out pPath);

				if (startupFolderResult == 0)
				{
					startupFolderPath = Marshal.PtrToStringUni(pPath);
					Marshal.FreeCoTaskMem(pPath);
				}
				else
				{
					Logging.LogInfo("PreferenceManager::UserStartupFolder - cannot obtain path to the user's startup folder");
				}

				if (!string.IsNullOrEmpty(startupFolderPath))
				{
					return startupFolderPath;
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the full path name for the user startup shortcut.
		/// </summary>
		/// <value>
		/// The user startup shortcut full path.
		/// </value>
		private string UserStartupShortcutFullPath
		{
			get
			{
				string fileName = string.Empty;

				// We will open the shortcut to start the app that was written to the registry, this should exist
				string startupAppFullPath = string.Empty;
				if (TryRead(PreferenceEnum.ApplicationShortcut, out startupAppFullPath))
				{
					// Chop off the leading directory path
					fileName = startupAppFullPath.Substring(startupAppFullPath.LastIndexOf('\\'));

					return string.Format(
						CultureInfo.CurrentCulture,
						@"{0}\{1}",
						this.UserStartupFolder,
						fileName);
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Returns the path to the specified Known Folder as IDList.
		/// </summary>
		/// <param name="rfid">A reference to the KNOWNFOLDERID that identifies the folder.</param>
		/// <param name="dwFlags">Flags that specify special retrieval options. This value can be 0; otherwise, one or more of the KNOWN_FOLDER_FLAG values.</param>
		/// <param name="hToken">An access token that represents a particular user. If this parameter is NULL, which is the most common usage, the function requests the known folder for the current user. Assigning a value of -1 indicates the Default User. The default user profile is duplicated when any new user account is created, and includes special folders such as My Documents and My Pictures. Note that access to the Default User folders requires administrator privileges.</param>
		/// <param name="pszPath">When this method returns, contains the address of a pointer to a null-terminated Unicode string that specifies the path of the known folder. The calling process is responsible for freeing this resource once it is no longer needed by calling CoTaskMemFree, whether SHGetKnownFolderPath succeeds or not.</param>
		/// <returns>Returns S_OK if successful, or an error value otherwise.</returns>
		[DllImport("shell32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = false)]
		private static extern int SHGetKnownFolderPath(
			[MarshalAs(UnmanagedType.LPStruct)] Guid rfid,
			uint dwFlags,
			IntPtr hToken,
			out IntPtr pszPath);

		#endregion
	}

	public static class PreferenceEnum
	{
		// Settings
		public static readonly string AnimationDuration = "AnimationDuration";
		public static readonly string IsAlwaysOnTop = "IsAlwaysOnTop";

		// Shortcut
		public static readonly string ApplicationShortcut = "LnkName";

		public static readonly string Turbo10StyleDisplay = "Turbo10StyleDisplay";
	}
}
