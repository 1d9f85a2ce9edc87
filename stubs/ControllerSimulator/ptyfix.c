/* Serial stand-in helper (LD_PRELOAD shim for the tests): a pty has no modem lines, and Mono 6.8's SerialPort.Open()
   sets DTR/RTS through them; answer those ioctls with success when the real one gives ENOTTY. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
	static int (*real)(int, unsigned long, ...);
	va_list ap;
	va_start(ap, req);
	void *arg = va_arg(ap, void *);
	va_end(ap);
	if (!real)
		real = dlsym(RTLD_NEXT, "ioctl");
	int r = real(fd, req, arg);
	if (r == -1 && errno == ENOTTY && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC))
	{
		if (req == TIOCMGET)
			*(int *)arg = 0;
		return 0;
	}
	return r;
}
