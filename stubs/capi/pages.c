/* Stand-in for the page, page file, image format, table cell, barcode and scanner calls of the OmniPage C API
 * kernel library "kernelapi" (built into libkernelapi.so with kernelapi.c). A page is its image file and the words
 * that Debian's tesseract reads on it (../common/ocr.c); the scanner is a device stand-in whose scan is a blank
 * BMP page of the configured paper size, scan area and resolution. */
#include "capi.h"
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static unsigned processed; /* pages recognised since the start */

/* ---- pages ---- */

char *capi_appendf(char **out, size_t *len, const char *fmt, ...)
{
	va_list ap;
	int n;
	va_start(ap, fmt);
	n = vsnprintf(NULL, 0, fmt, ap);
	va_end(ap);
	*out = realloc(*out, *len + n + 1);
	va_start(ap, fmt);
	vsnprintf(*out + *len, n + 1, fmt, ap);
	va_end(ap);
	*len += n;
	return *out;
}

capi_page *capi_page_new(const char *image)
{
	capi_page *p = calloc(1, sizeof *p);
	p->image = strdup(image);
	return p;
}

capi_page *capi_page_copy(const capi_page *p)
{
	capi_page *c = capi_page_new(p->image);
	c->recognized = p->recognized, c->nwords = p->nwords, c->sflags = p->sflags;
	c->words = p->nwords ? memcpy(malloc(p->nwords * sizeof(ocr_word)), p->words, p->nwords * sizeof(ocr_word)) : NULL;
	return c;
}

void capi_page_free(capi_page *p)
{
	if (p)
		free(p->image), free(p->file), free(p->words), free(p);
}

RECERR capi_page_recognize(capi_page *p)
{
	int n;
	if (p->recognized)
		return REC_OK;
	if ((n = ocr_recognize(p->image, &p->words)) < 0)
		return API_OCR_ERR;
	p->nwords = n, p->recognized = 1;
	processed++;
	return REC_OK;
}

/* "page <image>", then with letters "recognized" and a "word l t r b block line conf text" line a word, then "end" */
void capi_page_save(const capi_page *p, char **out, size_t *len, int letters)
{
	int k;
	capi_appendf(out, len, "page %s\n", p->image);
	if (letters && p->recognized) {
		capi_appendf(out, len, "recognized\n");
		for (k = 0; k < p->nwords; k++) {
			const ocr_word *w = &p->words[k];
			capi_appendf(out, len, "word %d %d %d %d %d %d %d %s\n", w->left, w->top, w->right, w->bottom, w->block, w->line, w->conf, w->text);
		}
	}
	capi_appendf(out, len, "end\n");
}

capi_page *capi_page_parse(char **cursor)
{
	char *line = *cursor, *next;
	capi_page *p = NULL;
	for (; *line; line = next) {
		next = line + strcspn(line, "\n");
		if (*next)
			*next++ = 0;
		if (strncmp(line, "page ", 5) == 0 && p == NULL) {
			p = capi_page_new(line + 5);
		} else if (p && strcmp(line, "recognized") == 0) {
			p->recognized = 1;
		} else if (p && strncmp(line, "word ", 5) == 0) {
			ocr_word w;
			int pos = 0;
			if (sscanf(line + 5, "%d %d %d %d %d %d %d %n", &w.left, &w.top, &w.right, &w.bottom, &w.block, &w.line, &w.conf, &pos) < 7)
				continue;
			snprintf(w.text, sizeof w.text, "%s", line + 5 + pos);
			p->words = realloc(p->words, (p->nwords + 1) * sizeof w);
			p->words[p->nwords++] = w;
		} else if (p && strcmp(line, "end") == 0) {
			*cursor = next;
			return p;
		}
	}
	*cursor = line;
	capi_page_free(p);
	return NULL;
}

CAPI_EXPORT RECERR kRecFreeImg(capi_page *p)
{
	if (p == NULL)
		return API_PARAMETER_ERR;
	capi_page_free(p);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecDuplicateImg(int sid, capi_page *in, capi_page **out)
{
	(void)sid;
	if (in == NULL)
		return API_PARAMETER_ERR;
	*out = capi_page_copy(in);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecGetProcessedPageCount(unsigned *count)
{
	*count = processed;
	return REC_OK;
}

/* ---- page files: the page written as capi_page_save does; letters only with SFLAGS_SAVELETTERS ---- */

static RECERR write_page_file(capi_page *p, const char *file)
{
	char *out = NULL;
	size_t len = 0;
	int rc;
	capi_page_save(p, &out, &len, p->sflags & 1);
	if (p->sflags & 2) /* SFLAGS_SAVEFRAMES: the zones, one a block of words */
		for (int k = 0; k < p->nwords; k++)
			if (k == 0 || p->words[k].block != p->words[k - 1].block)
				capi_appendf(&out, &len, "zone %d\n", p->words[k].block);
	rc = capi_write_file(file, out, len, 0);
	free(out);
	return rc == 0 ? REC_OK : API_FILEOPEN_ERR;
}

CAPI_EXPORT RECERR kRecCreatePageFileW(int sid, capi_page *p, const WCHR *file)
{
	char *f = capi_u8(file);
	RECERR rc = p == NULL || f == NULL ? API_PARAMETER_ERR : write_page_file(p, f);
	(void)sid;
	if (rc == REC_OK) {
		free(p->file);
		p->file = f;
	} else {
		free(f);
	}
	return rc;
}

CAPI_EXPORT RECERR kRecOpenPageFileXW(int sid, const WCHR *file, capi_page **page, unsigned flags)
{
	char *f = capi_u8(file), *text = f ? capi_read_file(f, NULL) : NULL, *cursor = text;
	(void)sid, (void)flags;
	*page = text ? capi_page_parse(&cursor) : NULL;
	free(text);
	if (*page == NULL)
		return free(f), API_FILEOPEN_ERR;
	(*page)->file = f;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSavePageFile(int sid, capi_page *p)
{
	(void)sid;
	return p == NULL || p->file == NULL ? API_PARAMETER_ERR : write_page_file(p, p->file);
}

CAPI_EXPORT RECERR kRecClosePageFile(int sid, capi_page *p)
{
	RECERR rc = kRecSavePageFile(sid, p);
	if (rc == REC_OK)
		free(p->file), p->file = NULL;
	return rc;
}

CAPI_EXPORT RECERR kRecClosePageFileNoSave(int sid, capi_page *p)
{
	(void)sid;
	if (p == NULL || p->file == NULL)
		return API_PARAMETER_ERR;
	free(p->file), p->file = NULL;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecGetSerializationFlag(capi_page *p, int bit, int *value)
{
	if (p == NULL || bit < 0 || bit > 1)
		return API_PARAMETER_ERR;
	*value = (p->sflags >> bit) & 1;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSetSerializationFlag(capi_page *p, int bit, int value)
{
	if (p == NULL || bit < 0 || bit > 1)
		return API_PARAMETER_ERR;
	p->sflags = value ? p->sflags | 1 << bit : p->sflags & ~(1 << bit);
	return REC_OK;
}

/* ---- image formats, table cells, barcode types ---- */

static const char *const extensions[] = { "tif;tiff", "tif;tiff", "png", "jpg;jpeg", "bmp", "pdf" };

CAPI_EXPORT RECERR kRecGetImgFileExtensions(IMF_FORMAT format, WCHR **out)
{
	if ((int)format < 0 || format >= sizeof extensions / sizeof *extensions)
		return *out = NULL, API_PARAMETER_ERR;
	*out = capi_u16(extensions[format]);
	return REC_OK;
}

/* a zone is a block of words, its cells the words: row the line within the block, column the word within the line */
CAPI_EXPORT RECERR kRecGetOCRCellInfo(capi_page *p, IMAGEINDEX ii, int zone, int cell, CELL_INFO *info)
{
	int k, z = -1, first = -1, row = 0, col = 0;
	RECERR rc;
	if (p == NULL || (int)ii < 0 || ii > II_ORIGINAL)
		return API_PARAMETER_ERR;
	if ((rc = capi_page_recognize(p)) != REC_OK)
		return rc;
	for (k = 0; k < p->nwords; k++) {
		if (k == 0 || p->words[k].block != p->words[k - 1].block)
			z++, first = k, row = 0, col = 0;
		else if (p->words[k].line != p->words[k - 1].line)
			row++, col = 0;
		else
			col++;
		if (z == zone && k - first == cell) {
			info->rect.left = p->words[k].left, info->rect.top = p->words[k].top;
			info->rect.right = p->words[k].right, info->rect.bottom = p->words[k].bottom;
			info->row = row, info->col = col;
			return REC_OK;
		}
	}
	return API_PARAMETER_ERR;
}

CAPI_EXPORT RECERR kRecGetAutoBarTypes(int sid, BAR_ENA *ena)
{
	const int *v;
	int k;
	RECERR rc = kRecSettingGetIntArray(sid, capi_setting("Kernel.Barcode.AutoTypes"), &v);
	for (k = 0; rc == REC_OK && k < BAR_SLOTS; k++)
		ena[k] = v[k] ? BAR_EN : BAR_DIS;
	return rc;
}

/* ---- the scanner: one device; paper size and area in 1/1000 inch, kept in the settings "Kernel.Scanner.*" ---- */

static const char scanner_name[] = "CAPI stand-in scanner";
static int scan_ready;
static char scan_ini[4096];
void capi_scan_quit(void)
{
	scan_ready = 0;
}

static const struct { RSDPP paper; RSDPO orientation; RSDPS source; } device_sizes[] = {
	{ PP_A4, PO_PORTRAIT, PS_FLATBED },	{ PP_A4, PO_LANDSCAPE, PS_FLATBED }, { PP_LETTER, PO_PORTRAIT, PS_FLATBED },
	{ PP_LETTER, PO_LANDSCAPE, PS_FLATBED }, { PP_LEGAL, PO_PORTRAIT, PS_FLATBED }, { PP_A5, PO_PORTRAIT, PS_FLATBED },
	{ PP_A4, PO_PORTRAIT, PS_ADF },		{ PP_LETTER, PO_PORTRAIT, PS_ADF },
};
#define NSIZES (int)(sizeof device_sizes / sizeof *device_sizes)

CAPI_EXPORT RECERR kRecScanInit(void *hwnd, const WCHR *ini, SCAN_INI where, const WCHR *custid)
{
	char *i = capi_u8(ini);
	(void)hwnd, (void)custid;
	if (!capi_ready() || (where == SI_FILE && (i == NULL || *i == 0)))
		return free(i), capi_ready() ? API_PARAMETER_ERR : API_INIT_ERR;
	snprintf(scan_ini, sizeof scan_ini, "%s", where == SI_FILE ? i : "");
	free(i);
	scan_ready = 1;
	return REC_OK;
}

static RECERR scanner_names(int *n, WCHR **names)
{
	if (!scan_ready)
		return *n = 0, *names = NULL, API_INIT_ERR;
	*n = 1;
	*names = capi_u16(scanner_name);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecGetAllScanners(int *n, WCHR **names)
{
	return scanner_names(n, names);
}

CAPI_EXPORT RECERR kRecGetScanners(int sid, int *n, WCHR **names)
{
	(void)sid;
	return scanner_names(n, names);
}

CAPI_EXPORT RECERR kRecDeleteScannerNames(WCHR *names)
{
	free(names);
	return REC_OK;
}

static RECERR select_scanner(int sid, const char *name)
{
	if (!scan_ready)
		return API_INIT_ERR;
	return name && strcmp(name, scanner_name) == 0 ? kRecSettingSetString(sid, capi_setting("Kernel.Scanner.Selected"), name) : API_PARAMETER_ERR;
}

CAPI_EXPORT RECERR kRecSetScannerSelected(int sid, const WCHR *name, void *reserved)
{
	char *n = capi_u8(name);
	RECERR rc = select_scanner(sid, n);
	(void)reserved;
	free(n);
	return rc;
}

CAPI_EXPORT RECERR kRecGetScannerSelected(int sid, const WCHR **name)
{
	return scan_ready ? kRecSettingGetUString(sid, capi_setting("Kernel.Scanner.Selected"), name) : API_INIT_ERR;
}

/* the scanner in use: the selected one, else the only device */
CAPI_EXPORT RECERR kRecGetScanner(int sid, const WCHR **name)
{
	const char *sel;
	RECERR rc = scan_ready ? kRecSettingGetString(sid, capi_setting("Kernel.Scanner.Selected"), &sel) : API_INIT_ERR;
	if (rc == REC_OK && *sel == 0)
		rc = select_scanner(sid, scanner_name);
	return rc == REC_OK ? kRecGetScannerSelected(sid, name) : rc;
}

/* the wizard has nothing to ask: it chooses the device for settings ID 0 */
CAPI_EXPORT RECERR kRecScannerWizard(void *hwnd, const WCHR *product)
{
	const WCHR *name;
	(void)hwnd, (void)product;
	return kRecGetScanner(0, &name);
}

CAPI_EXPORT RECERR kRecScannerWizardByName(void *hwnd, const WCHR *scanner, const WCHR *product, int silent)
{
	(void)hwnd, (void)product, (void)silent;
	return kRecSetScannerSelected(0, scanner, NULL);
}

static RECERR identity(int sid, WCHR *buf, int len, const char *text)
{
	const WCHR *name;
	RECERR rc = kRecGetScanner(sid, &name);
	if (rc == REC_OK)
		capi_u16cpy(buf, text, len);
	return rc;
}

CAPI_EXPORT RECERR kRecGetScannerManufacturer(int sid, WCHR *buf, int len)
{
	return identity(sid, buf, len, "Galtarix OmniPage CSDK stand-ins");
}

CAPI_EXPORT RECERR kRecGetScannerModel(int sid, WCHR *buf, int len)
{
	return identity(sid, buf, len, scanner_name);
}

CAPI_EXPORT RECERR kRecGetScannerVersion(int sid, WCHR *buf, int len)
{
	char v[16];
	snprintf(v, sizeof v, "%d", CAPI_VERSION);
	return identity(sid, buf, len, v);
}

/* *size: the room in the arrays; NULL arrays ask for the count */
CAPI_EXPORT RECERR kRecGetScannerSizesSupported(int sid, size_t *size, RSDPP *papers, RSDPO *orientations, RSDPS source)
{
	const WCHR *name;
	size_t n = 0;
	int k;
	RECERR rc = kRecGetScanner(sid, &name);
	if (rc != REC_OK)
		return rc;
	for (k = 0; k < NSIZES; k++)
		if (device_sizes[k].source == source) {
			if (papers && orientations && n < *size)
				papers[n] = device_sizes[k].paper, orientations[n] = device_sizes[k].orientation;
			n++;
		}
	if (papers == NULL || n <= *size)
		*size = n;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSetScanPaperSize(int sid, const SIZE *size)
{
	int v[2] = { size->cx, size->cy };
	if (!scan_ready)
		return API_INIT_ERR;
	return size->cx <= 0 || size->cy <= 0 ? API_PARAMETER_ERR : kRecSettingSetIntArray(sid, capi_setting("Kernel.Scanner.PaperSize"), v);
}

CAPI_EXPORT RECERR kRecSetScanArea(int sid, const RECT *r)
{
	int v[4] = { r->left, r->top, r->right, r->bottom };
	if (!scan_ready)
		return API_INIT_ERR;
	return r->left < 0 || r->top < 0 || r->right < r->left || r->bottom < r->top ? API_PARAMETER_ERR
										   : kRecSettingSetIntArray(sid, capi_setting("Kernel.Scanner.Area"), v);
}

static void put16(unsigned char *p, unsigned v) { p[0] = v, p[1] = v >> 8; }
static void put32(unsigned char *p, unsigned v) { put16(p, v), put16(p + 2, v >> 16); }

/* a white 1-bit BMP image (palette black, white) */
static RECERR write_blank(const char *file, int w, int h, int dpi)
{
	int stride = (w + 31) / 32 * 4, head = 62;
	size_t size = head + (size_t)stride * h;
	unsigned char *b = calloc(1, size);
	RECERR rc;
	b[0] = 'B', b[1] = 'M', put32(b + 2, size), put32(b + 10, head), put32(b + 14, 40), put32(b + 18, w), put32(b + 22, h);
	put16(b + 26, 1), put16(b + 28, 1), put32(b + 34, stride * h), put32(b + 38, dpi * 10000 / 254), put32(b + 42, dpi * 10000 / 254);
	put32(b + 46, 2), put32(b + 58, 0xFFFFFF);
	memset(b + head, 0xFF, (size_t)stride * h);
	rc = capi_write_file(file, (char *)b, size, 0) == 0 ? REC_OK : API_FILEOPEN_ERR;
	free(b);
	return rc;
}

/* one blank page: the scan area (or the whole paper) at the scanner resolution */
CAPI_EXPORT RECERR kRecScanPages(int sid, const WCHR *file, IMF_FORMAT format, ONETOUCH_CB cb, void *context)
{
	const int *paper, *area;
	const WCHR *name;
	int dpi, w, h;
	char *f;
	RECERR rc = kRecGetScanner(sid, &name);
	if (rc != REC_OK)
		return rc;
	if (format != FF_BMP)
		return API_PARAMETER_ERR;
	kRecSettingGetInt(sid, capi_setting("Kernel.Scanner.Resolution"), &dpi);
	kRecSettingGetIntArray(sid, capi_setting("Kernel.Scanner.PaperSize"), &paper);
	kRecSettingGetIntArray(sid, capi_setting("Kernel.Scanner.Area"), &area);
	w = area[2] > area[0] ? area[2] - area[0] : paper[0];
	h = area[3] > area[1] ? area[3] - area[1] : paper[1];
	if ((f = capi_u8(file)) == NULL)
		return API_PARAMETER_ERR;
	rc = write_blank(f, (int)((long)w * dpi / 1000), (int)((long)h * dpi / 1000), dpi);
	free(f);
	if (rc == REC_OK && cb)
		cb(0, 100, context);
	return rc;
}
