/* Stand-in for Windows' user32.dll, reached through Mono's dllmap (src/Program.dll.config).
   There is no window: each call is appended as a line to the file named by USER32_STUB_LOG
   (default user32.log in the working folder), where a host or a test can read it. */
#include <stdio.h>
#include <stdlib.h>

static void record(const char *line)
{
    const char *path = getenv("USER32_STUB_LOG");
    FILE *f = fopen(path ? path : "user32.log", "a");
    if (!f) return;
    fputs(line, f);
    fputc('\n', f);
    fclose(f);
}

int GetActiveWindow(void)
{
    record("GetActiveWindow");
    return 1;
}

int MoveWindow(int hwnd, int x, int y, int width, int height, int repaint)
{
    char line[128];
    snprintf(line, sizeof line, "MoveWindow %d %d %d %d %d %d", hwnd, x, y, width, height, repaint);
    record(line);
    return 1;
}

int ShowWindowAsync(int hwnd, int cmdShow)
{
    char line[64];
    snprintf(line, sizeof line, "ShowWindowAsync %d %d", hwnd, cmdShow);
    record(line);
    return 1;
}
