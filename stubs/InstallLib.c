/*
 * Stands in for InstallLib.dll, the maker's native Windows library (dibapi.cs), for the functions
 * the program calls, done on the program's X display (libX11, libXtst and libcups are opened at
 * run time):
 * - DLLClickMouse moves the pointer to a screen point and clicks its left button there through
 *   the XTest extension;
 * - DLLSaveWindowToBmp saves what a window shows (its client area, or the whole window with the
 *   frame the window manager gave it) as a 24-bit BMP file;
 * - DLLPrintWindow prints the same picture on the default CUPS printer, as PostScript on an A4
 *   page, best fit, stretched to the page or scaled; there is no printer dialog to choose another
 *   printer, so it always prints on the default one;
 * - DLLGetDibError gives the text of the error numbers these return.
 * A window handle under Mono's Windows Forms is the X window of the control's client area.
 * Built by CyvoLix.csproj into libstubs.so, which App.config maps InstallLib.dll to.
 */
#include <dlfcn.h>
#include <stddef.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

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

/* Moves the pointer to (x, y), then presses and releases the left button. */
void DLLClickMouse(int x, int y)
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
	button(d, 1, 1, 0);
	button(d, 1, 0, 0);
	flush(d);
	closeDisplay(d);
}

/* The leading members of Xlib's XImage, in Xlib's order; get_pixel is what XGetPixel calls. */
typedef struct XImageHead XImageHead;
struct XImageHead
{
	int width, height, xoffset, format;
	char *data;
	int byte_order, bitmap_unit, bitmap_bit_order, bitmap_pad, depth, bytes_per_line, bits_per_pixel;
	unsigned long red_mask, green_mask, blue_mask;
	char *obdata;
	struct
	{
		void *(*create_image)();
		int (*destroy_image)(XImageHead *);
		unsigned long (*get_pixel)(XImageHead *, int, int);
		int (*put_pixel)(XImageHead *, int, int, unsigned long);
		XImageHead *(*sub_image)(XImageHead *, int, int, unsigned int, unsigned int);
		int (*add_pixel)(XImageHead *, long);
	} f;
};

typedef int (*fnErrorHandler)(void *, void *);
typedef fnErrorHandler (*fnSetErrorHandler)(fnErrorHandler);
typedef int (*fnGetGeometry)(void *, unsigned long, unsigned long *, int *, int *, unsigned int *, unsigned int *, unsigned int *, unsigned int *);
typedef int (*fnQueryTree)(void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned int *);
typedef int (*fnTranslate)(void *, unsigned long, unsigned long, int, int, int *, int *, unsigned long *);
typedef XImageHead *(*fnGetImage)(void *, unsigned long, int, int, unsigned int, unsigned int, unsigned long, int);
typedef int (*fnFree)(void *);
typedef int (*fnSync)(void *, int);
typedef unsigned long (*fnRoot)(void *);

/* The error numbers, as the maker's library (after Microsoft's DIB sample) numbers them. */
#define ERR_MEMORY 2
#define ERR_OPEN 5
#define ERR_GETDC 7
#define ERR_STARTDOC 12
#define ERR_INVALIDHANDLE 21

static int xError = 0;
static int onXError(void *d, void *e)
{
	xError = 1;
	return 0;
}

/* A picture: width * height pixels of 3 bytes, red, green, blue, from the top row down. */
typedef struct
{
	int width, height;
	unsigned char *rgb;
} picture;

static int maskShift(unsigned long m)
{
	int n = 0;
	while(m != 0 && (m & 1) == 0)
	{
		m >>= 1;
		n++;
	}
	return n;
}

static unsigned char channel(unsigned long p, unsigned long m)
{
	unsigned long v = (p & m) >> maskShift(m);
	unsigned long top = m >> maskShift(m);
	return top == 0 ? 0 : (unsigned char)(v * 255 / top);
}

/*
 * Takes from the screen the area a window covers: the window itself when clientOnly is set,
 * else the top-level window holding it (the window manager's frame, title bar included). An
 * error number is returned, 0 when the picture was taken.
 */
static int capture(unsigned long w, int clientOnly, picture *pic)
{
	pic->rgb = NULL;
	if(!load())
		return ERR_GETDC;
	fnOpenDisplay openDisplay = (fnOpenDisplay)dlsym(x11, "XOpenDisplay");
	fnDisplay closeDisplay = (fnDisplay)dlsym(x11, "XCloseDisplay");
	fnSetErrorHandler setHandler = (fnSetErrorHandler)dlsym(x11, "XSetErrorHandler");
	fnGetGeometry geometry = (fnGetGeometry)dlsym(x11, "XGetGeometry");
	fnQueryTree queryTree = (fnQueryTree)dlsym(x11, "XQueryTree");
	fnTranslate translate = (fnTranslate)dlsym(x11, "XTranslateCoordinates");
	fnGetImage getImage = (fnGetImage)dlsym(x11, "XGetImage");
	fnFree xfree = (fnFree)dlsym(x11, "XFree");
	fnSync sync = (fnSync)dlsym(x11, "XSync");
	fnRoot rootOf = (fnRoot)dlsym(x11, "XDefaultRootWindow");
	if(!openDisplay || !closeDisplay || !setHandler || !geometry || !queryTree || !translate
		|| !getImage || !xfree || !sync || !rootOf)
		return ERR_GETDC;
	void *d = openDisplay(NULL);
	if(d == NULL)
		return ERR_GETDC;
	/* An X error (a window that is gone) is noted here instead of ending the process. */
	xError = 0;
	fnErrorHandler old = setHandler(onXError);
	int err = ERR_INVALIDHANDLE;
	unsigned long root = rootOf(d), r, parent, *kids;
	unsigned int n, cw, ch, bw, depth, sw, sh;
	int x, y, rx, ry;
	if(!clientOnly)
	{
		/* up to the window whose parent is the root */
		while(queryTree(d, w, &r, &parent, &kids, &n) && !xError)
		{
			if(kids != NULL)
				xfree(kids);
			if(parent == root || parent == 0)
				break;
			w = parent;
		}
	}
	if(!xError && geometry(d, w, &r, &x, &y, &cw, &ch, &bw, &depth) && !xError
		&& translate(d, w, root, 0, 0, &x, &y, &r) && !xError
		&& geometry(d, root, &r, &rx, &ry, &sw, &sh, &bw, &depth))
	{
		/* the part of the window its parents show, on the screen */
		int x1 = x < 0 ? 0 : x, y1 = y < 0 ? 0 : y;
		int x2 = x + (int)cw > (int)sw ? (int)sw : x + (int)cw;
		int y2 = y + (int)ch > (int)sh ? (int)sh : y + (int)ch;
		unsigned long p = w;
		for(;;)
		{
			kids = NULL;
			int ok = queryTree(d, p, &r, &parent, &kids, &n) && !xError;
			if(kids != NULL)
				xfree(kids);
			if(!ok || parent == root || parent == 0)
				break;
			p = parent;
			if(geometry(d, p, &r, &rx, &ry, &cw, &ch, &bw, &depth) && translate(d, p, root, 0, 0, &rx, &ry, &r))
			{
				x1 = rx > x1 ? rx : x1;
				y1 = ry > y1 ? ry : y1;
				x2 = rx + (int)cw < x2 ? rx + (int)cw : x2;
				y2 = ry + (int)ch < y2 ? ry + (int)ch : y2;
			}
		}
		XImageHead *img = x2 > x1 && y2 > y1 ? getImage(d, root, x1, y1, x2 - x1, y2 - y1, ~0UL, 2) : NULL;
		if(img != NULL && !xError)
		{
			pic->width = img->width;
			pic->height = img->height;
			pic->rgb = malloc((size_t)pic->width * pic->height * 3);
			err = pic->rgb == NULL ? ERR_MEMORY : 0;
			for(int j = 0; pic->rgb != NULL && j < pic->height; j++)
			{
				for(int i = 0; i < pic->width; i++)
				{
					unsigned long p = img->f.get_pixel(img, i, j);
					unsigned char *o = pic->rgb + ((size_t)j * pic->width + i) * 3;
					o[0] = channel(p, img->red_mask);
					o[1] = channel(p, img->green_mask);
					o[2] = channel(p, img->blue_mask);
				}
			}
		}
		if(img != NULL)
			img->f.destroy_image(img);
	}
	sync(d, 0);
	setHandler(old);
	closeDisplay(d);
	return err;
}

static void put16(unsigned char *b, unsigned v)
{
	b[0] = v & 0xff;
	b[1] = (v >> 8) & 0xff;
}

static void put32(unsigned char *b, unsigned long v)
{
	put16(b, v & 0xffff);
	put16(b + 2, (v >> 16) & 0xffff);
}

/* A 24-bit BMP file, rows from the bottom up, each padded to 4 bytes. */
static int writeBmp(const picture *pic, const char *file)
{
	FILE *f = fopen(file, "wb");
	if(f == NULL)
		return ERR_OPEN;
	unsigned long row = ((unsigned long)pic->width * 3 + 3) & ~3UL;
	unsigned long size = row * pic->height;
	unsigned char h[54] = { 'B', 'M' };
	put32(h + 2, 54 + size);
	put32(h + 10, 54);
	put32(h + 14, 40);
	put32(h + 18, pic->width);
	put32(h + 22, pic->height);
	put16(h + 26, 1);
	put16(h + 28, 24);
	put32(h + 34, size);
	put32(h + 38, 3780);
	put32(h + 42, 3780);
	int ok = fwrite(h, 1, 54, f) == 54;
	unsigned char *line = calloc(1, row);
	for(int j = pic->height - 1; ok && line != NULL && j >= 0; j--)
	{
		const unsigned char *s = pic->rgb + (size_t)j * pic->width * 3;
		for(int i = 0; i < pic->width; i++)
		{
			line[i * 3] = s[i * 3 + 2];
			line[i * 3 + 1] = s[i * 3 + 1];
			line[i * 3 + 2] = s[i * 3];
		}
		ok = fwrite(line, 1, row, f) == row;
	}
	free(line);
	ok = fclose(f) == 0 && ok && line != NULL;
	return ok ? 0 : ERR_OPEN;
}

int DLLSaveWindowToBmp(void *hWnd, int bClientOnly, const char *filename)
{
	picture pic;
	int err = capture((unsigned long)hWnd, bClientOnly, &pic);
	if(err == 0)
		err = writeBmp(&pic, filename);
	free(pic.rgb);
	return err;
}

typedef const char *(*fnGetDefault)(void);
typedef int (*fnPrintFile)(const char *, const char *, const char *, int, void *);

/*
 * Prints the picture of a window (fPrintArea 2: its client area, else the whole window) on the
 * default printer, on an A4 page with half-inch margins: fPrintOpt 1 fits it to the page keeping
 * its shape, 2 stretches it to the page, 3 scales it by wXScale and wYScale (a screen pixel
 * being 1/96 inch). The job takes the name szJobName.
 */
unsigned short DLLPrintWindow(void *hWnd, unsigned short fPrintArea, unsigned short fPrintOpt,
	unsigned short wXScale, unsigned short wYScale, const char *szJobName, int bDefaultPrinter)
{
	void *cups = dlopen("libcups.so.2", RTLD_LAZY);
	fnGetDefault getDefault = cups ? (fnGetDefault)dlsym(cups, "cupsGetDefault") : NULL;
	fnPrintFile printFile = cups ? (fnPrintFile)dlsym(cups, "cupsPrintFile") : NULL;
	const char *printer = getDefault && printFile ? getDefault() : NULL;
	if(printer == NULL)
		return ERR_GETDC;
	picture pic;
	int err = capture((unsigned long)hWnd, fPrintArea == 2, &pic);
	if(err != 0)
	{
		free(pic.rgb);
		return err;
	}
	const double pw = 595, ph = 842, m = 36;
	double w = pic.width * 0.75, h = pic.height * 0.75;
	if(fPrintOpt == 3)
	{
		w *= wXScale;
		h *= wYScale;
	}
	else if(fPrintOpt == 2)
	{
		w = pw - 2 * m;
		h = ph - 2 * m;
	}
	else
	{
		double k = (pw - 2 * m) / w < (ph - 2 * m) / h ? (pw - 2 * m) / w : (ph - 2 * m) / h;
		w *= k;
		h *= k;
	}
	char file[] = "/tmp/InstallLibXXXXXX";
	int fd = mkstemp(file);
	FILE *f = fd < 0 ? NULL : fdopen(fd, "w");
	if(f == NULL)
	{
		free(pic.rgb);
		return ERR_STARTDOC;
	}
	const char *title = szJobName == NULL ? "" : szJobName;
	fprintf(f, "%%!PS-Adobe-3.0\n%%%%Title: %s\n%%%%BoundingBox: 0 0 595 842\n%%%%Pages: 1\n"
		"%%%%EndComments\n%%%%Page: 1 1\ngsave\n%.2f %.2f translate\n%.2f %.2f scale\n"
		"/line %d string def\n%d %d 8 [%d 0 0 -%d 0 %d]\n{currentfile line readhexstring pop}\n"
		"false 3 colorimage\n", title, m, ph - m - h, w, h, pic.width * 3, pic.width, pic.height,
		pic.width, pic.height, pic.height);
	size_t total = (size_t)pic.width * pic.height * 3;
	for(size_t i = 0; i < total; i++)
		fprintf(f, (i % 32 == 31 || i == total - 1) ? "%02x\n" : "%02x", pic.rgb[i]);
	fprintf(f, "grestore\nshowpage\n%%%%EOF\n");
	free(pic.rgb);
	int ok = fclose(f) == 0;
	int job = ok ? printFile(printer, file, title, 0, NULL) : 0;
	unlink(file);
	return job > 0 ? 0 : ERR_STARTDOC;
}

void DLLGetDibError(int ErrNo, char *szError, int nSize)
{
	const char *s;
	switch(ErrNo)
	{
		case 0: s = "No error"; break;
		case ERR_MEMORY: s = "Not enough memory for the picture"; break;
		case ERR_OPEN: s = "The picture file could not be written"; break;
		case ERR_GETDC: s = "There is no display or no printer"; break;
		case ERR_STARTDOC: s = "The print job could not be started"; break;
		case ERR_INVALIDHANDLE: s = "The window cannot be seen"; break;
		default: s = "Unknown error"; break;
	}
	if(szError != NULL && nSize > 0)
		snprintf(szError, nSize, "%s", s);
}
