/*
 * Stand-in for the Windows API libraries user32.dll and dwmapi.dll (window animation, shadows,
 * blur, dragging, foreground), used only by the Linux build: Mono has no such libraries there.
 * Built with `gcc -shared -fPIC -o libwinapi.so winapi.c`; the program's .exe.config maps
 * user32.dll, user32.DLL and dwmapi.dll to it with <dllmap ... os="!windows"/>. On Windows the
 * real libraries are used.
 *
 * One no-op function per entry point the program imports, each reporting success
 * (BOOL: TRUE, HRESULT: S_OK, LRESULT: 0). Parameters have the widths of the C# declarations:
 * IntPtr and ref struct/ref int as pointers, int as int.
 */

#include <stdint.h>

/* user32: BOOL AnimateWindow(HWND hWnd, DWORD dwTime, DWORD dwFlags) */
int AnimateWindow(void *hwnd, int time, int flags)
{
    (void)hwnd;
    (void)time;
    (void)flags;
    return 1;
}

/* user32: BOOL SetForegroundWindow(HWND hWnd) */
int SetForegroundWindow(void *hwnd)
{
    (void)hwnd;
    return 1;
}

/* user32: BOOL ReleaseCapture(void) */
int ReleaseCapture(void)
{
    return 1;
}

/* user32: LRESULT SendMessage(HWND hWnd, UINT Msg, WPARAM wParam, LPARAM lParam),
   declared in C# as (IntPtr, int, int, int) */
intptr_t SendMessage(void *hwnd, int msg, int wparam, int lparam)
{
    (void)hwnd;
    (void)msg;
    (void)wparam;
    (void)lparam;
    return 0;
}

/* user32: BOOL SetWindowCompositionAttribute(HWND hwnd, WINDOWCOMPOSITIONATTRIBDATA *data) */
int SetWindowCompositionAttribute(void *hwnd, void *data)
{
    (void)hwnd;
    (void)data;
    return 1;
}

/* dwmapi: HRESULT DwmExtendFrameIntoClientArea(HWND hWnd, const MARGINS *pMarInset) */
int DwmExtendFrameIntoClientArea(void *hwnd, void *margins)
{
    (void)hwnd;
    (void)margins;
    return 0;
}

/* dwmapi: HRESULT DwmSetWindowAttribute(HWND hwnd, DWORD dwAttribute, LPCVOID pvAttribute,
   DWORD cbAttribute), declared in C# as (IntPtr, int, ref int, int) */
int DwmSetWindowAttribute(void *hwnd, int attribute, void *value, int size)
{
    (void)hwnd;
    (void)attribute;
    (void)value;
    (void)size;
    return 0;
}
