/* Stand-in for the two user32.dll calls in LorveRo.OnHandleCreated, which throw under Mono.
   This host has no window menu: GetSystemMenu gives none and AppendMenu adds nothing.
   Built with gcc into libuser32.dll.so, which Mono finds in the program's folder. */
#include <stddef.h>

void *GetSystemMenu(void *hWnd, int bRevert)
{
    return NULL;
}

int AppendMenu(void *hMenu, int uFlags, int uIDNewItem, const char *lpNewItem)
{
    return 0;
}
