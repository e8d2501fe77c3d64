/*
 * Stands in for shell32.dll's SHGetFolderPath under Mono on Linux, as src/EPFolder.cs declares
 * it (no CharSet: the path comes back as UTF-8 char*, at most MAX_PATH bytes). App.config maps
 * shell32.dll here with Mono's dllmap. Each CSIDL the code asks for is this machine's folder
 * (where Mono's Environment.GetFolderPath maps one, the same folder):
 *   WINDOWS             the Windows directory of kernel32.c ($WINDIR, else $HOME)
 *   SYSTEM              /usr/lib
 *   PROGRAM_FILES       /opt
 *   PROGRAM_FILES_COMMON /usr/local/share
 *   PERSONAL            $HOME
 *   MYPICTURES          $HOME/Pictures
 *   LOCAL_APPDATA       $XDG_DATA_HOME, else $HOME/.local/share
 *   APPDATA             $XDG_CONFIG_HOME, else $HOME/.config
 *   INTERNET_CACHE, COOKIES $XDG_CACHE_HOME, else $HOME/.cache
 *   HISTORY             $XDG_STATE_HOME, else $HOME/.local/state
 *   COMMON_APPDATA      /usr/share
 *   COMMON_DOCUMENTS    /usr/share/doc
 *   COMMON_ADMINTOOLS   /usr/sbin
 *   ADMINTOOLS          $HOME/.local/bin
 * It returns S_OK when the folder exists, S_FALSE when it does not (the path is given all the
 * same), E_INVALIDARG with an empty path for any other CSIDL.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define MAX_PATH 260
#define S_OK 0
#define S_FALSE 1
#define E_INVALIDARG ((int)0x80070057)

extern unsigned GetWindowsDirectory(char *buf, unsigned size);

static void xdg(char *buf, const char *name, const char *home, const char *sub)
{
	const char *s = getenv(name);
	if(s && *s)
		snprintf(buf, MAX_PATH, "%s", s);
	else
		snprintf(buf, MAX_PATH, "%s/%s", home, sub);
}

int SHGetFolderPath(void *hwnd, int csidl, void *token, unsigned flags, char *path)
{
	char buf[MAX_PATH] = "";
	const char *home = getenv("HOME");
	struct stat st;
	if(!home || !*home)
		home = "/";
	switch(csidl & 0xff)
	{
		case 0x24: GetWindowsDirectory(buf, MAX_PATH); break;
		case 0x25: strcpy(buf, "/usr/lib"); break;
		case 0x26: strcpy(buf, "/opt"); break;
		case 0x2b: strcpy(buf, "/usr/local/share"); break;
		case 0x05: snprintf(buf, MAX_PATH, "%s", home); break;
		case 0x27: snprintf(buf, MAX_PATH, "%s/Pictures", home); break;
		case 0x1c: xdg(buf, "XDG_DATA_HOME", home, ".local/share"); break;
		case 0x1a: xdg(buf, "XDG_CONFIG_HOME", home, ".config"); break;
		case 0x20:
		case 0x21: xdg(buf, "XDG_CACHE_HOME", home, ".cache"); break;
		case 0x22: xdg(buf, "XDG_STATE_HOME", home, ".local/state"); break;
		case 0x23: strcpy(buf, "/usr/share"); break;
		case 0x2e: strcpy(buf, "/usr/share/doc"); break;
		case 0x2f: strcpy(buf, "/usr/sbin"); break;
		case 0x30: snprintf(buf, MAX_PATH, "%s/.local/bin", home); break;
		default:
			path[0] = 0;
			return E_INVALIDARG;
	}
	strcpy(path, buf);
	return stat(buf, &st) == 0 && S_ISDIR(st.st_mode) ? S_OK : S_FALSE;
}
