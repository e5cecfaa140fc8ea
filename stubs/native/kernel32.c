/* Stand-in for kernel32.dll: GetConsoleWindow. The console is the terminal the program runs in;
   its handle is a non-zero token when standard output is a terminal, else 0 (no console window). */
#include <unistd.h>

void *GetConsoleWindow(void)
{
    return isatty(1) ? (void *)1 : (void *)0;
}
