/*
 * Modem-line shim, built to libtiocm.so and loaded with LD_PRELOAD. Mono's SerialPort.Open
 * sets DTR and RTS with TIOCMGET/TIOCMSET, which a pseudo-terminal refuses with ENOTTY.
 * Where the real ioctl fails so, these two requests are answered from a value kept here,
 * so that the program opens the stand-in module's pseudo-terminal. A real serial device
 * never reaches that branch.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int modemLines;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*realIoctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int rc;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!realIoctl)
        realIoctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    rc = realIoctl(fd, request, arg);
    if (rc == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET)) {
        if (request == TIOCMGET)
            *(int *)arg = modemLines;
        else
            modemLines = *(int *)arg;
        return 0;
    }
    return rc;
}
