/* Stand-in for user32.dll: ShowWindow. A terminal cannot be shown or hidden, so the call changes
   nothing; like the real call it returns whether the window was visible before. */
int ShowWindow(void *window, int show)
{
    (void)show;
    return window != 0;
}
