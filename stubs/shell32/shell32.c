/* Stand-in for shell32.dll's SHFileOperationW, as ConvertToPDF calls it to delete its temporary folder:
 * FO_DELETE removes each path of the double-null-terminated list pFrom with everything below it.
 * The strings are UTF-16, as Mono marshals LPWStr. Other operations answer E_NOTIMPL. */
#define _XOPEN_SOURCE 700
#include <ftw.h>
#include <stdio.h>
#include "oleaut32.h"

#define FO_DELETE 3

typedef struct {
	void *hwnd;
	uint32_t wFunc;
	const uint16_t *pFrom;
	const uint16_t *pTo;
	uint16_t fFlags;
	int32_t fAnyOperationsAborted;
	void *hNameMappings;
	const uint16_t *lpszProgressTitle;
} SHFILEOPSTRUCTW;

static int remove_entry(const char *path, const struct stat *st, int type, struct FTW *ftw)
{
	(void)st; (void)type; (void)ftw;
	return remove(path);
}

/* one UTF-16 path as UTF-8; returns where the next path starts */
static const uint16_t *utf8_path(const uint16_t *s, char *out, size_t size)
{
	size_t n = 0;
	for (; *s; s++) {
		uint32_t c = *s;
		if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
		if (n + 4 >= size)
			continue;
		if (c < 0x80) out[n++] = (char)c;
		else if (c < 0x800) { out[n++] = (char)(0xC0 | c >> 6); out[n++] = (char)(0x80 | (c & 0x3F)); }
		else if (c < 0x10000) { out[n++] = (char)(0xE0 | c >> 12); out[n++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
		else { out[n++] = (char)(0xF0 | c >> 18); out[n++] = (char)(0x80 | ((c >> 12) & 0x3F)); out[n++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
	}
	out[n] = 0;
	return s + 1;
}

EXPORT int SHFileOperationW(SHFILEOPSTRUCTW *op)
{
	char path[4096];
	int result = 0;
	if (op->wFunc != FO_DELETE)
		return E_NOTIMPL;
	op->fAnyOperationsAborted = 0;
	for (const uint16_t *p = op->pFrom; *p; ) {
		p = utf8_path(p, path, sizeof path);
		if (nftw(path, remove_entry, 16, FTW_DEPTH | FTW_PHYS) != 0)
			result = 1;
	}
	return result;
}
