/*
 * Stand-in for Windows' dwmapi.dll, which Theme.SetTitleMode calls through
 * [DllImport("dwmapi.dll")]. The title bar belongs to the Windows desktop window manager; on
 * Linux the window manager draws it, so the attribute is accepted and nothing changes.
 * Returns S_OK (0). Built by stubs.targets into libdwmapi.so beside the program.
 */
int DwmSetWindowAttribute(void *hwnd, int attr, const void *attrValue, int attrSize)
{
    return 0;
}
