/* Stand-in for the Windows USER32 functions that the library calls through DllImport("USER32").
 * Windows is the host there; under Mono the window system is Mono's own, so these do the plainest
 * thing that lets the calling code run. Built into libUSER32.so beside the assemblies. */
#include <stdint.h>
#include <string.h>

typedef struct { int32_t left, top, right, bottom; } RECT;

/* Messages are left to the host (Mono's Windows Forms); they report success. */
int32_t PostMessageA(void *hwnd, uint32_t msg, uint32_t wParam, int32_t lParam) { return 1; }
int32_t SendMessageA(void *hwnd, uint32_t msg, uint32_t wParam, int32_t lParam) { return 0; }
int32_t MessageBeep(uint32_t type) { return 1; }
int32_t MoveWindow(void *hwnd, int32_t x, int32_t y, int32_t width, int32_t height, int32_t repaint) { return 1; }

/* No key is down or toggled. */
int32_t GetKeyboardState(uint8_t *keyState)
{
    memset(keyState, 0, 256);
    return 1;
}

/* The host does not share its window positions: the rectangle is the empty one at the origin. */
int32_t GetWindowRect(void *hwnd, RECT *rect)
{
    memset(rect, 0, sizeof(RECT));
    return 1;
}

/* SPI_GETWORKAREA (48): a 1024 x 768 work area at the origin. */
int32_t SystemParametersInfoA(uint32_t action, uint32_t param, RECT *rect, uint32_t winIni)
{
    if (action != 48) return 0;
    rect->left = 0;
    rect->top = 0;
    rect->right = 1024;
    rect->bottom = 768;
    return 1;
}
