/*
 * Stands in for kernel32.dll under Mono on Linux: GetPrivateProfileString,
 * WritePrivateProfileString, GetPrivateProfileSection, GetPrivateProfileSectionNames,
 * GetWindowsDirectory and GetTempPath, as src/EPConfig.endnew.cs, src/UtilFiles.cs and
 * src/Utils.cs declare them (no CharSet: Mono passes strings and StringBuilders as UTF-8
 * char*, sizes in bytes). App.config maps kernel32.dll here with Mono's dllmap.
 *
 * INI files follow Windows' rules: "[section]" lines and "key=value" lines; names compare
 * without regard to case; spaces around names and values are dropped, and one pair of
 * matching quotes around a value read by key; lines starting with ';' are comments; the
 * first section of a name counts. A file name without a folder lies in the Windows
 * directory; '\' is taken as '/'. Lists come back as strings each ended by \0, the list by
 * one more \0; a list that does not fit is cut and the call returns size-2, a value that does
 * not fit is cut and returns size-1. Writing creates the file and the section, a key goes
 * after the section's last line that is not blank; other lines stay as they were.
 *
 * The Windows directory is $WINDIR, or $HOME when WINDIR is not set; the temp path is
 * $TMPDIR, $TMP or $TEMP, else /tmp, always ending in '/'.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct
{
	char **v;
	int n;
	int crlf;
} Lines;

enum { BLANK, HEADER, ENTRY, COMMENT };

static const char *windir(void)
{
	const char *s = getenv("WINDIR");
	if(!s || !*s)
		s = getenv("HOME");
	return s && *s ? s : "/";
}

/* The path as a Linux path: '\' becomes '/', a bare file name lies in the Windows directory. */
static char *fixpath(const char *f)
{
	const char *dir = strchr(f, '/') || strchr(f, '\\') ? "" : windir();
	char *p = malloc(strlen(dir) + strlen(f) + 2), *c;
	sprintf(p, *dir ? "%s/%s" : "%s%s", dir, f);
	for(c = p; *c; c++)
		if(*c == '\\')
			*c = '/';
	return p;
}

static void insert(Lines *L, int at, char *s)
{
	L->v = realloc(L->v, (L->n + 1) * sizeof(char *));
	memmove(L->v + at + 1, L->v + at, (L->n - at) * sizeof(char *));
	L->v[at] = s;
	L->n++;
}

static void removelines(Lines *L, int from, int to)
{
	int i;
	for(i = from; i < to; i++)
		free(L->v[i]);
	memmove(L->v + from, L->v + to, (L->n - to) * sizeof(char *));
	L->n -= to - from;
}

static void freelines(Lines *L)
{
	removelines(L, 0, L->n);
	free(L->v);
}

/* Reads the file's lines; a missing file reads as no lines and returns 0. */
static int load(const char *path, Lines *L)
{
	FILE *f = fopen(path, "rb");
	char *data, *s, *e;
	long len;
	L->v = NULL;
	L->n = 0;
	L->crlf = 0;
	if(!f)
		return 0;
	fseek(f, 0, SEEK_END);
	len = ftell(f);
	fseek(f, 0, SEEK_SET);
	data = malloc(len + 1);
	len = (long)fread(data, 1, len, f);
	fclose(f);
	data[len] = 0;
	s = data;
	if(len >= 3 && memcmp(s, "\xEF\xBB\xBF", 3) == 0)
		s += 3;
	while(*s)
	{
		e = strchr(s, '\n');
		if(!e)
			e = s + strlen(s);
		if(e > s && e[-1] == '\r')
			L->crlf = 1;
		insert(L, L->n, strndup(s, e - s - (e > s && e[-1] == '\r')));
		s = *e ? e + 1 : e;
	}
	free(data);
	return 1;
}

static int save(const char *path, Lines *L)
{
	FILE *f = fopen(path, "wb");
	int i;
	if(!f)
		return 0;
	for(i = 0; i < L->n; i++)
		fprintf(f, "%s%s", L->v[i], L->crlf ? "\r\n" : "\n");
	return fclose(f) == 0;
}

static int isblank_(char c)
{
	return c == ' ' || c == '\t' || c == '\r' || c == '\v' || c == '\f';
}

/* Splits a line into a section name (HEADER) or a key and its value (ENTRY; no '=' gives
   v NULL), spaces around each dropped. */
static int parse(const char *s, const char **k, int *kl, const char **v, int *vl)
{
	const char *e;
	while(isblank_(*s))
		s++;
	*v = NULL;
	*vl = 0;
	if(!*s)
		return BLANK;
	if(*s == ';')
		return COMMENT;
	if(*s == '[')
	{
		s++;
		e = strchr(s, ']');
		if(!e)
			e = s + strlen(s);
		while(isblank_(*s))
			s++;
		while(e > s && isblank_(e[-1]))
			e--;
		*k = s;
		*kl = (int)(e - s);
		return HEADER;
	}
	*k = s;
	e = strchr(s, '=');
	if(e)
	{
		*v = e + 1;
		while(isblank_(**v))
			(*v)++;
		*vl = (int)strlen(*v);
		while(*vl > 0 && isblank_((*v)[*vl - 1]))
			(*vl)--;
	}
	else
		e = s + strlen(s);
	while(e > s && isblank_(e[-1]))
		e--;
	*kl = (int)(e - s);
	return ENTRY;
}

static int same(const char *k, int kl, const char *name)
{
	return (int)strlen(name) == kl && strncasecmp(k, name, kl) == 0;
}

static int find_section(Lines *L, const char *name)
{
	const char *k, *v;
	int i, kl, vl;
	for(i = 0; i < L->n; i++)
		if(parse(L->v[i], &k, &kl, &v, &vl) == HEADER && same(k, kl, name))
			return i;
	return -1;
}

/* The line after the section that starts at h: the next header or the end. */
static int section_end(Lines *L, int h)
{
	const char *k, *v;
	int kl, vl;
	for(h++; h < L->n; h++)
		if(parse(L->v[h], &k, &kl, &v, &vl) == HEADER)
			break;
	return h;
}

static int find_key(Lines *L, int h, const char *key)
{
	const char *k, *v;
	int i, kl, vl, e = section_end(L, h);
	for(i = h + 1; i < e; i++)
		if(parse(L->v[i], &k, &kl, &v, &vl) == ENTRY && same(k, kl, key))
			return i;
	return -1;
}

/* A list of \0-ended strings closed by one more \0, filled as Windows fills it. */
typedef struct
{
	char *buf;
	unsigned size, pos;
	int cut;
} List;

/* Adds a, or "a=b" when b is not NULL. */
static void list_add(List *o, const char *a, int al, const char *b, int bl)
{
	unsigned len = al + (b ? 1 + bl : 0), room;
	char *t;
	if(o->cut)
		return;
	if(o->pos + len + 1 < o->size)
		room = len;
	else
	{
		o->cut = 1;
		if(o->pos + 2 > o->size)
			return;
		room = o->size - o->pos - 2;
	}
	t = malloc(len + 1);
	memcpy(t, a, al);
	if(b)
	{
		t[al] = '=';
		memcpy(t + al + 1, b, bl);
	}
	memcpy(o->buf + o->pos, t, room);
	free(t);
	o->pos += room;
	o->buf[o->pos++] = 0;
}

static unsigned list_end(List *o)
{
	if(o->size == 0)
		return 0;
	if(o->size == 1)
	{
		o->buf[0] = 0;
		return 0;
	}
	if(o->cut)
	{
		o->buf[o->size - 1] = 0;
		return o->size - 2;
	}
	o->buf[o->pos] = 0;
	if(o->pos == 0)
		o->buf[1] = 0;
	return o->pos;
}

/* Every section name of the file, or with sect the entries of that section (with values
   when values is set). */
static unsigned list(const char *sect, int values, char *buf, unsigned size, const char *file)
{
	List o = { buf, size, 0, 0 };
	Lines L;
	const char *k, *v;
	int i, kl, vl, t, h, e;
	char *path = fixpath(file);
	load(path, &L);
	free(path);
	if(!sect)
	{
		for(i = 0; i < L.n; i++)
			if(parse(L.v[i], &k, &kl, &v, &vl) == HEADER)
				list_add(&o, k, kl, NULL, 0);
	}
	else if((h = find_section(&L, sect)) >= 0)
	{
		e = section_end(&L, h);
		for(i = h + 1; i < e; i++)
			if((t = parse(L.v[i], &k, &kl, &v, &vl)) == ENTRY)
				list_add(&o, k, kl, values ? v : NULL, vl);
	}
	freelines(&L);
	return list_end(&o);
}

unsigned GetPrivateProfileSectionNames(char *buf, unsigned size, const char *file)
{
	return list(NULL, 0, buf, size, file);
}

unsigned GetPrivateProfileSection(const char *app, char *buf, unsigned size, const char *file)
{
	return list(app ? app : "", 1, buf, size, file);
}

unsigned GetPrivateProfileString(const char *app, const char *key, const char *def, char *buf, unsigned size, const char *file)
{
	Lines L;
	const char *k, *v = NULL;
	int kl, vl = 0, h, i;
	char *path;
	if(size == 0)
		return 0;
	if(!app || !key)
		return list(app, 0, buf, size, file);
	path = fixpath(file);
	load(path, &L);
	free(path);
	if((h = find_section(&L, app)) >= 0 && (i = find_key(&L, h, key)) >= 0)
	{
		parse(L.v[i], &k, &kl, &v, &vl);
		if(!v)
			v = "";
		if(vl >= 2 && (v[0] == '"' || v[0] == '\'') && v[vl - 1] == v[0])
		{
			v++;
			vl -= 2;
		}
	}
	else
	{
		v = def ? def : "";
		vl = (int)strlen(v);
		while(vl > 0 && isblank_(v[vl - 1]))
			vl--;
	}
	if((unsigned)vl > size - 1)
		vl = size - 1;
	memcpy(buf, v, vl);
	buf[vl] = 0;
	freelines(&L);
	return vl;
}

int WritePrivateProfileString(const char *app, const char *key, const char *str, const char *file)
{
	Lines L;
	const char *k, *v;
	int kl, vl, h, i, e, ok;
	char *path, *line;
	if(!app)
		return !key && !str;
	path = fixpath(file);
	load(path, &L);
	h = find_section(&L, app);
	if(h < 0)
	{
		line = malloc(strlen(app) + 3);
		sprintf(line, "[%s]", app);
		insert(&L, L.n, line);
		h = L.n - 1;
	}
	i = find_key(&L, h, key);
	if(i >= 0)
	{
		/* the key keeps the spelling it has in the file */
		parse(L.v[i], &k, &kl, &v, &vl);
		line = malloc(kl + strlen(str) + 2);
		sprintf(line, "%.*s=%s", kl, k, str);
		free(L.v[i]);
		L.v[i] = line;
	}
	else
	{
		e = section_end(&L, h);
		while(e - 1 > h && parse(L.v[e - 1], &k, &kl, &v, &vl) == BLANK)
			e--;
		line = malloc(strlen(key) + strlen(str) + 2);
		sprintf(line, "%s=%s", key, str);
		insert(&L, e, line);
	}
	ok = save(path, &L);
	freelines(&L);
	free(path);
	return ok;
}

/* Windows' rule for both: the length without the \0, or the size needed when it does not fit. */
static unsigned copyout(const char *s, int slash, char *buf, unsigned size)
{
	unsigned n = (unsigned)strlen(s), add = slash && (n == 0 || s[n - 1] != '/');
	if(n + add + 1 > size)
		return n + add + 1;
	memcpy(buf, s, n);
	if(add)
		buf[n++] = '/';
	buf[n] = 0;
	return n;
}

unsigned GetWindowsDirectory(char *buf, unsigned size)
{
	return copyout(windir(), 0, buf, size);
}

unsigned GetTempPath(unsigned size, char *buf)
{
	const char *names[] = { "TMPDIR", "TMP", "TEMP" }, *s = "/tmp";
	int i;
	for(i = 0; i < 3; i++)
		if(getenv(names[i]) && *getenv(names[i]))
		{
			s = getenv(names[i]);
			break;
		}
	return copyout(s, 1, buf, size);
}
