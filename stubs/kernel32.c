/*
 * Stand-in for the part of Windows' kernel32.dll that Device calls: the calling thread's last
 * error code. The driver stand-ins set it through SetLastError when a call fails.
 */
static __thread int last_error;

int GetLastError(void)
{
    return last_error;
}

void SetLastError(int code)
{
    last_error = code;
}
