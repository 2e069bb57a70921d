// Stand-in for the Win32 window-handle type (HWND) and the user32 call that returns the active window.
// There is no desktop window manager here, so no window is active: the handle is null.
public struct HWND__ { public int unused; }

public static unsafe class Win32
{
    public static HWND__* GetActiveWindow() { return null; }
}
