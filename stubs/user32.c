/*
 * Stand-in for Windows' user32.dll, which Theme.cs calls through [DllImport("user32")].
 * Only the two caret calls that Theme.SetTextBoxDisable and Theme.SetTextBoxEnable make are
 * here. The caret belongs to the Windows host; under Mono there is none of its caret to hide,
 * so both calls do nothing and report success (a non-zero BOOL), as Windows does.
 * Built by stubs.targets into libuser32.so beside the program, where Mono looks for it.
 */
int HideCaret(void *hWnd)
{
    return 1;
}

int ShowCaret(void *hWnd)
{
    return 1;
}
