/*
 * Stands in for InstallLib.dll, the maker's native Windows library (dibapi.cs): the mouse
 * functions, which move the pointer and click its left button at a screen point, done here on
 * the X display of the program through the XTest extension (libX11 and libXtst, opened at run
 * time). Built by CyvoLix.csproj as libInstallLib.so, which Mono finds next to the program.
 */
#include <dlfcn.h>
#include <stddef.h>

typedef void *(*fnOpenDisplay)(const char *);
typedef int (*fnDisplay)(void *);
typedef int (*fnMotion)(void *, int, int, int, unsigned long);
typedef int (*fnButton)(void *, unsigned int, int, unsigned long);

static void *x11 = NULL, *xtst = NULL;

static int load(void)
{
	if (x11 == NULL)
		x11 = dlopen("libX11.so.6", RTLD_LAZY | RTLD_GLOBAL);
	if (xtst == NULL)
		xtst = dlopen("libXtst.so.6", RTLD_LAZY);
	return x11 != NULL && xtst != NULL;
}

/* Moves the pointer to (x, y), then presses and releases the left button when click is set. */
static void mouse(int x, int y, int click)
{
	if (!load())
		return;
	fnOpenDisplay openDisplay = (fnOpenDisplay)dlsym(x11, "XOpenDisplay");
	fnDisplay flush = (fnDisplay)dlsym(x11, "XFlush");
	fnDisplay closeDisplay = (fnDisplay)dlsym(x11, "XCloseDisplay");
	fnMotion motion = (fnMotion)dlsym(xtst, "XTestFakeMotionEvent");
	fnButton button = (fnButton)dlsym(xtst, "XTestFakeButtonEvent");
	if (!openDisplay || !flush || !closeDisplay || !motion || !button)
		return;
	void *d = openDisplay(NULL);
	if (d == NULL)
		return;
	motion(d, -1, x, y, 0);
	if (click)
	{
		button(d, 1, 1, 0);
		button(d, 1, 0, 0);
	}
	flush(d);
	closeDisplay(d);
}

void DLLClickMouse(int x, int y)
{
	mouse(x, y, 1);
}

void DLLMoveMouse(int x, int y)
{
	mouse(x, y, 0);
}
