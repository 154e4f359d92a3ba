// Stand-in for the Windows API code pack's TaskbarManager, which NuGet does not serve. It keeps
// only the members the program calls and hands the overlay on to WPF's own Window.TaskbarItemInfo.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
    using System;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;
    using System.Windows.Shell;

    public class TaskbarManager
    {
        private static readonly TaskbarManager instance = new TaskbarManager();

        private TaskbarManager()
        {
        }

        public static TaskbarManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Overlay icons exist on the taskbar of Windows 7 (NT 6.1) and later.
        /// </summary>
        public static bool IsPlatformSupported
        {
            get
            {
                return Environment.OSVersion.Platform == PlatformID.Win32NT
                    && Environment.OSVersion.Version >= new Version(6, 1);
            }
        }

        /// <summary>
        /// Shows the icon over the window's taskbar button; a null icon clears it.
        /// </summary>
        public void SetOverlayIcon(Window window, Icon icon, string accessibilityText)
        {
            if (window.TaskbarItemInfo == null)
            {
                window.TaskbarItemInfo = new TaskbarItemInfo();
            }

            window.TaskbarItemInfo.Overlay = icon == null
                ? null
                : Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            window.TaskbarItemInfo.Description = accessibilityText;
        }
    }
}
