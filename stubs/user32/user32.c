/* Stand-in for Windows' user32.dll: the two calls the launcher makes to drag its window.
   Built as libuser32.dll.so beside the exe, where Mono looks for "user32.dll".
   There is no window manager message to send here: each call prints itself and succeeds. */
#include <stdio.h>
#include <stdint.h>

int ReleaseCapture(void)
{
    printf("user32: ReleaseCapture()\n");
    fflush(stdout);
    return 1;
}

int SendMessage(intptr_t hWnd, int msg, int wParam, int lParam)
{
    printf("user32: SendMessage(%#lx, %#x, %#x, %d)\n", (long)hWnd, msg, wParam, lParam);
    fflush(stdout);
    return 0;
}
