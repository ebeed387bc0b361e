/* Stand-in for a serial line on a pseudo-terminal, loaded with LD_PRELOAD. A pty has no modem
   lines, so Mono's SerialPort.Open fails when it sets DTR / RTS: here the modem-line ioctls succeed
   on a pty, each fd keeping its lines in a table. A read waiting on a pty also wakes when Mono
   interrupts the thread (Thread.Abort), as it would on a real port, its read timeout holds through
   the runtime's signals, and a port opened starts with nothing to read, as a real port drops what
   came while it was closed. A close of descriptor 0 is held back: when Thread.Abort lands inside
   SerialPort.Open before Mono's port stream stores its descriptor, the stream's finaliser closes
   fd 0, the process's stdin, and the runtime aborts on the next file that reuses it; no port owns
   fd 0. Other calls are passed on. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <stdarg.h>
#include <stdint.h>
#include <sys/eventfd.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

static int lines[1024];

static int is_pty(int fd)
{
    struct stat st;
    return fd >= 0 && fd < 1024 && fstat(fd, &st) == 0 && S_ISCHR(st.st_mode)
        && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*next)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!next) next = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int r = next(fd, request, arg);
    if (r != -1 || (errno != ENOTTY && errno != EINVAL) || !is_pty(fd)) return r;
    int *bits = arg;
    switch (request) {
    case TIOCMGET: *bits = lines[fd]; return 0;
    case TIOCMSET: lines[fd] = *bits; return 0;
    case TIOCMBIS: lines[fd] |= *bits; return 0;
    case TIOCMBIC: lines[fd] &= ~*bits; return 0;
    }
    return r;
}

/* socat holds the pty open, so the bytes a device sent while the code's port was closed would
   wait there. */
int open(const char *path, int flags, ...)
{
    static int (*next)(const char *, int, ...);
    mode_t mode = 0;
    if (flags & (O_CREAT | O_TMPFILE)) {
        va_list ap;
        va_start(ap, flags);
        mode = va_arg(ap, mode_t);
        va_end(ap);
    }
    if (!next) next = (int (*)(const char *, int, ...))dlsym(RTLD_NEXT, "open");
    int fd = next(path, flags, mode);
    if (is_pty(fd)) tcflush(fd, TCIFLUSH);
    return fd;
}

int close(int fd)
{
    static int (*next)(int);
    if (fd == 0) return 0;
    if (!next) next = (int (*)(int))dlsym(RTLD_NEXT, "close");
    return next(fd);
}

static void wake(void *efd)
{
    uint64_t one = 1;
    if (write((int)(intptr_t)efd, &one, sizeof one) < 0) return;
}

/* Mono's runtime calls the installed callback when the thread is aborted or interrupted; the
   wait then ends as a timeout and the abort is raised as the call returns to managed code. */
int poll(struct pollfd *fds, nfds_t n, int timeout)
{
    static int (*next)(struct pollfd *, nfds_t, int);
    static void (*install)(void (*)(void *), void *, int *);
    static void (*uninstall)(int *);
    if (!next) {
        install = (void (*)(void (*)(void *), void *, int *))dlsym(RTLD_DEFAULT, "mono_thread_info_install_interrupt");
        uninstall = (void (*)(int *))dlsym(RTLD_DEFAULT, "mono_thread_info_uninstall_interrupt");
        next = (int (*)(struct pollfd *, nfds_t, int))dlsym(RTLD_NEXT, "poll");
    }
    if (n != 1 || fds[0].events != POLLIN || !install || !uninstall || !is_pty(fds[0].fd))
        return next(fds, n, timeout);
    int efd = eventfd(0, EFD_CLOEXEC), interrupted = 0;
    if (efd < 0) return next(fds, n, timeout);
    struct pollfd both[2] = { fds[0], { efd, POLLIN, 0 } };
    install(wake, (void *)(intptr_t)efd, &interrupted);
    struct timespec start, now;
    clock_gettime(CLOCK_MONOTONIC, &start);
    int r = 0, left = timeout;
    /* A signal (the GC's) only pauses the wait: it goes on for the time left, so the port's read
       timeout holds. */
    while (!interrupted && (r = next(both, 2, left)) == -1 && errno == EINTR && !both[1].revents) {
        if (timeout < 0) continue;
        clock_gettime(CLOCK_MONOTONIC, &now);
        left = timeout - (int)((now.tv_sec - start.tv_sec) * 1000 + (now.tv_nsec - start.tv_nsec) / 1000000);
        if (left < 0) left = 0;
    }
    int saved = errno;
    uninstall(&interrupted);
    close(efd);
    if (interrupted || both[1].revents) { fds[0].revents = 0; return 0; }
    fds[0].revents = both[0].revents;
    errno = saved;
    return r;
}
