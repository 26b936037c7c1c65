/*
 * Stand-in for Windows' user32.dll, built as libuser32.so where there is no Windows.
 *
 * SolidSxPanel embeds SolidSX, a Windows program, through these user32 functions. Mono has no
 * user32.dll (it maps the name to its own libMonoSupportW, which lacks them), so laying out the
 * panels would end the program before its window opens. Each function here does nothing and
 * returns 0: there is no window, no menu and nothing is sent. The parameters match the
 * declarations in src/SolidSX/SolidSXPanel.cs.
 */

unsigned int SetParent(void *hWndChild, void *hWndNewParent) { return 0; }
int SetWindowLong(void *hWnd, int nIndex, int dwNewLong) { return 0; }
int GetWindowLong(void *hWnd, int nIndex) { return 0; }
int ShowWindow(void *hWnd, int nCmdShow) { return 0; }
int FindWindow(const char *lpClassName, const char *lpWindowName) { return 0; }
int SetForegroundWindow(int hWnd) { return 0; }
void keybd_event(unsigned char bVk, unsigned char bScan, int dwFlags, int dwExtraInfo) { }
void *GetMenu(void *hWnd) { return 0; }
int GetMenuItemCount(void *hMenu) { return 0; }
int RemoveMenu(void *hMenu, unsigned int uPosition, unsigned int Flags) { return 0; }
int DrawMenuBar(void *hWnd) { return 0; }
int SendMessage(void *hWnd, int Msg, int wParam, void *lParam) { return 0; }
void *GetWindow(void *hWnd, unsigned int uCmd) { return 0; }
void MoveWindow(void *hwnd, int X, int Y, int nWidth, int nHeight, int bRepaint) { }
