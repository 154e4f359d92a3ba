namespace SignalIslandUi.Utilities
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using System.Threading;
  using Microsoft.Win32.SafeHandles;

  /// <summary>
  /// Implementation for a coalescing timer in managed code.
  /// </summary>
  public class CoalescingTimer : IDisposable
  {
    /// <summary>
    /// The handle we use to touch the timer.
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
    private IntPtr _hTimer;

    /// <summary>
    /// The thread we run to use the timer.
    /// </summary>
    private Thread _waiterThread;

    /// <summary>
    /// The means by which we kill this timer.
    /// </summary>
    private AutoResetEvent _terminationEvent;

    /// <summary>
    /// Initializes a new instance of the CoalescingTimer class.
    /// </summary>
    public CoalescingTimer()
    {
      // The timer is an auto-reset timer, because TimerFlags.None does not ask for manual reset. A
      // failed create leaves _hTimer as zero and is not checked here.
      this._hTimer = NativeMethods.CreateWaitableTimerEx(
        IntPtr.Zero,
        null,
        NativeMethods.TimerFlags.None,
        NativeMethods.SyncObjAccessFlags.TimerAllAccess);
      this._terminationEvent = new AutoResetEvent(false);
    }

    /// <summary>
    /// Indicates whether or not we're using a coalescing timer.
    /// </summary>
    public bool IsCoalescingTimer { get; set; }

    /// <summary>
    /// Represents a periodic waitable timer event.
    /// </summary>
    /// <param name="timer">CoalescingTimer to raise this event.</param>
    public delegate void WaitableTimerEventHandler(CoalescingTimer timer);

    /// <summary>
    /// Raised on each tick defined when starting the timer.
    /// </summary>
    public event WaitableTimerEventHandler OnTimer;

    /// <summary>
    /// Starts the timer.
    /// </summary>
    /// <param name="dueTime">the amount of time to wait before starting the first tick.</param>
    /// <param name="period">the periodicity of the tick.</param>
    [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
    public void Start(long dueTime, int period)
    {
      // SetWaitableTimerEx does not exist on older Windows versions, so calling it throws
      // EntryPointNotFoundException, which is handled by the fallback below.
      try
      {
        // Try the easy way first.
        if (!NativeMethods.SetWaitableTimerEx(
            this._hTimer,
            ref dueTime,
            period,
            IntPtr.Zero,
            IntPtr.Zero,
            IntPtr.Zero,
            100u))
        {
          throw new Win32Exception(Marshal.GetLastWin32Error(), "SetWaitableTimerEx failed.");
        }

        this.IsCoalescingTimer = true;
      }
      catch (EntryPointNotFoundException)
      {
        // Older operating systems lack the coalescing timer; fall back to a plain one.
        this.IsCoalescingTimer = false;
        if (!NativeMethods.SetWaitableTimer(
          this._hTimer,
          ref dueTime,
          period,
          IntPtr.Zero,
          IntPtr.Zero,
          false))
        {
          throw new Win32Exception(Marshal.GetLastWin32Error(), "SetWaitableTimer failed.");
        }
      }

      // Each call to Start creates a new waiter thread, and Dispose only joins the latest one.
      this._waiterThread = new Thread(new ThreadStart(this.WaiterThreadProc));
      this._waiterThread.Name = "Waiter thread for WaitableTimer";
      this._waiterThread.Start();
    }

    /// <summary>
    /// Code being run in the background to satisfy timing resolution.
    /// </summary>
    private void WaiterThreadProc()
    {
      WaitHandle[] handles = new WaitHandle[2];
      handles[0] = new EventWaitHandle();
      // The SafeWaitHandle does not own the raw timer handle: Dispose alone closes it with
      // CloseHandle.
      handles[0].SafeWaitHandle = new SafeWaitHandle(this._hTimer, false);
      handles[1] = _terminationEvent;

      while (true)
      {
        // Index 1 is the termination event; any other signal is a timer tick.
        if (System.Threading.WaitHandle.WaitAny(handles) == 1)
        {
          // Kill any resources used by this thread.
          return;
        }

        // Raise the event handler on each tick of the timer.
        if (this.OnTimer != null)
        {
          // OnTimer is raised on the waiter thread, not the UI thread, so handlers must dispatch
          // any UI work themselves.
          this.OnTimer(this);
        }
      }
    }

    /// <summary>
    /// Disposes the resources used by the code and stops the timer.
    /// </summary>
    public void Dispose()
    {
      if (this._waiterThread != null)
      {
        // The timer is cancelled before the termination signal, so no further ticks are queued
        // while the thread exits.
        NativeMethods.CancelWaitableTimer(_hTimer);
        this._terminationEvent.Set();
        // If a handler running on the waiter thread calls Dispose, joining that thread would
        // deadlock, so the join is skipped.
        if (Thread.CurrentThread.ManagedThreadId != this._waiterThread.ManagedThreadId)
        {
          this._waiterThread.Join();
        }

        this._waiterThread = null;
      }

      // Cleanup all memory, also when the timer was never started.
      NativeMethods.CloseHandle(this._hTimer);
      this._hTimer = IntPtr.Zero;

      this._terminationEvent.Close();
    }
  }
}
