/*
 * Declares the Win32 functions and constants used for a waitable timer, for releasing handles and
 * icons, and for one window attribute of the desktop window manager. Each extern maps straight
 * onto its kernel32, user32 or dwmapi export.
 */
namespace SignalIslandUi.Utilities
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Win32 calls used by the coalescing timer and the main window.
  /// </summary>
  internal static class NativeMethods
  {
    /// <summary>
    /// Flags of CreateWaitableTimerEx.
    /// </summary>
    [Flags]
    internal enum TimerFlags : uint
    {
      /// <summary>
      /// With no flags, CreateWaitableTimerEx makes a synchronization timer, which resets itself
      /// once a waiting thread is released.
      /// </summary>
      None = 0,
    }

    /// <summary>
    /// Access rights of a synchronization object.
    /// </summary>
    internal enum SyncObjAccessFlags : uint
    {
      TimerAllAccess = 0x1F0003,
    }

    /// <summary>
    /// DWMWA_EXCLUDED_FROM_PEEK of DwmSetWindowAttribute.
    /// </summary>
    internal const int DwmwaExcludedFromPeek = 12;

    /// <summary>
    /// Returns IntPtr.Zero on failure; a handle it gives must be released with CloseHandle.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    internal static extern IntPtr CreateWaitableTimerEx(
      IntPtr lpTimerAttributes,
      string lpTimerName,
      TimerFlags dwFlags,
      SyncObjAccessFlags dwDesiredAccess);

    /// <summary>
    /// The due time is in 100-nanosecond units, and a negative value counts from now: -10,000,000
    /// fires one second later. The period is in milliseconds, 0 fires once, and tolerableDelay lets
    /// the system move the firing by up to that many milliseconds.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool SetWaitableTimerEx(
      IntPtr hTimer,
      ref long lpDueTime,
      int lPeriod,
      IntPtr pfnCompletionRoutine,
      IntPtr lpArgToCompletionRoutine,
      IntPtr wakeContext,
      uint tolerableDelay);

    /// <summary>
    /// Same timer without a tolerable delay; fResume true asks the timer to wake a suspended
    /// system.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool SetWaitableTimer(
      IntPtr hTimer,
      ref long pDueTime,
      int lPeriod,
      IntPtr pfnCompletionRoutine,
      IntPtr lpArgToCompletionRoutine,
      [MarshalAs(UnmanagedType.Bool)] bool fResume);

    /// <summary>
    /// Stops a pending timer and leaves the handle open for another SetWaitableTimer call.
    /// </summary>
    [DllImport("kernel32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool CancelWaitableTimer(IntPtr hTimer);

    [DllImport("kernel32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool CloseHandle(IntPtr hObject);

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool DestroyIcon(IntPtr hIcon);

    /// <summary>
    /// Returns an HRESULT, 0 on success; cbAttribute is the size in bytes of the value passed by
    /// reference.
    /// </summary>
    [DllImport("dwmapi.dll")]
    internal static extern int DwmSetWindowAttribute(IntPtr hwnd, int dwAttribute, ref int pvAttribute, int cbAttribute);
  }
}
