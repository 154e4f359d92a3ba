/*
 * Win32 constants: the system-command message and its restore and minimize command codes.
 */
namespace SignalIslandUi.Utilities
{
    public enum WindowMessages : uint
    {
        WM_SYSCOMMAND = 0x0112,
        SC_RESTORE = 0xF120,
        SC_MINIMIZE = 0xF020,
    }
}
