/*
 * Stand-in for the modem-control lines of a USB serial port, for use with stubs/modem.py.
 *
 * A pseudo-terminal has no DTR/RTS lines, so the ioctls that Mono's SerialPort.Open uses to set
 * them fail there with ENOTTY. Preloaded into mono, this makes TIOCMGET, TIOCMSET, TIOCMBIS and
 * TIOCMBIC succeed on a pseudo-terminal (TIOCMGET reports no line set); every other ioctl, and
 * these on any other file, go through unchanged.
 *
 *     gcc -shared -fPIC -o stubs/ptylines.so stubs/ptylines.c -ldl
 *     LD_PRELOAD=$PWD/stubs/ptylines.so mono wsprlinux.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

static int is_pty(int fd)
{
    struct stat st;
    /* Unix98 pseudo-terminal slaves have the major numbers 136 to 143. */
    return fstat(fd, &st) == 0 && S_ISCHR(st.st_mode) && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int saved, rc;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    rc = real_ioctl(fd, request, arg);
    saved = errno;
    if (rc == -1 && saved == ENOTTY && is_pty(fd)
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        return 0;
    }
    errno = saved;
    return rc;
}
