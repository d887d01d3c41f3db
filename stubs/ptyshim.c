/*
 * Stand-in for a serial adapter's modem lines, loaded into mono with LD_PRELOAD.
 * Mono's SerialPort.Open reads and sets DTR and RTS with ioctl TIOCMGET/TIOCMSET, which fail
 * on a pseudo-terminal with ENOTTY. On a terminal, this lets those two calls succeed
 * (TIOCMGET reporting no lines set); every other call passes through unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
    {
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    }
    result = real_ioctl(fd, request, arg);
    if (result < 0 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET) && isatty(fd))
    {
        if (request == TIOCMGET)
        {
            *(int *)arg = 0;
        }
        result = 0;
    }
    return result;
}
