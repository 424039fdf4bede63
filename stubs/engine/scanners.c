/* Stand-in for the native IproPlus engine: Scanners and Scanner (job IP-13). The engine has one device, a
 * flatbed whose scan is a blank page of the configured paper size and resolution; sizes are in 1/1000 inch. */
#include <stdlib.h>
#include <string.h>
#include "page.h"

static const IID IID_IScannersEvents = { 0x343DE685, 0x5EE5, 0x4BFD, { 0x91, 0x00, 0x02, 0x59, 0x61, 0x22, 0xD1, 0x70 } };
static const IID IID_IScannerEvents = { 0xB7206C11, 0xB524, 0x49EC, { 0xA5, 0x49, 0x4E, 0x86, 0x3A, 0x4D, 0x8D, 0x1F } };

#define SCANNER_NAME "Stand-in flatbed"
#define E_ABORT ((HRESULT)0x80004004)

/* the papers it takes, as RSDSUPPORTEDPAPER records */
typedef struct { int32_t pp, width, height; } SupportedPaper;
static const SupportedPaper papers[] = {
	{ PP_A4, 8268, 11693 },
	{ PP_LETTER, 8500, 11000 },
};
static RecordInfo paper_record = RECORD_INFO("E3A7C9B1-4F2D-4A86-B5E0-9C1D6F8A2B37", SupportedPaper);

typedef struct {
	Object base;
	Object *engine, *scanners;
	VARIANT_BOOL initialized, scanning, selected;
	int32_t resolution, width, height;
} Scanner;

typedef HRESULT (*ScannerEventFn)(void *, Scanner *, int32_t);

static HRESULT paper_size(int32_t pp, int32_t *width, int32_t *height)
{
	for (size_t i = 0; i < sizeof papers / sizeof papers[0]; i++)
		if (papers[i].pp == pp) {
			*width = papers[i].width;
			*height = papers[i].height;
			return S_OK;
		}
	return IPRO_E_PARAMETER;
}

/* ---- Scanner ---- */

GET_STR_SLOT(scanner, Scanner, Name, SCANNER_NAME)
GET_SLOT(scanner, Scanner, Initialized, VARIANT_BOOL, o->initialized)
GET_SLOT(scanner, Scanner, Scanning, VARIANT_BOOL, o->scanning)
GET_SLOT(scanner, Scanner, Resolution, int32_t, o->resolution)

static HRESULT scanner_SetResolution(Scanner *s, int32_t value)
{
	if (value < 50 || value > 1200)
		return IPRO_E_PARAMETER;
	s->resolution = value;
	return S_OK;
}

GET_OBJ_SLOT(scanner, Scanner, Engine, o->engine)

static HRESULT scanner_Init(Scanner *s, VARIANT_BOOL async, BSTR file)
{
	s->initialized = VARIANT_TRUE;
	FIRE(s, &IID_IScannerEvents, 0, ScannerEventFn, s, 0);
	return S_OK;
}

static HRESULT scanner_SetPaperSize(Scanner *s, int32_t width, int32_t height)
{
	if (width <= 0 || height <= 0 || width > 8500 || height > 14000)
		return IPRO_E_PARAMETER;
	s->width = width;
	s->height = height;
	return S_OK;
}

static HRESULT scanner_GetPaperSize(Scanner *s, int32_t *width, int32_t *height)
{
	*width = s->width;
	*height = s->height;
	return S_OK;
}

static HRESULT scanner_IsPaperSizeSupported(Scanner *s, int32_t pp, VARIANT_BOOL portrait, int32_t source,
		VARIANT_BOOL *out)
{
	int32_t w, h;
	*out = source == PS_FLATBED && paper_size(pp, &w, &h) == S_OK && portrait ? VARIANT_TRUE : VARIANT_FALSE;
	return S_OK;
}

static HRESULT scanner_GetStandardPaperSize(Scanner *s, int32_t pp, int32_t *width, int32_t *height)
{
	return paper_size(pp, width, height);
}

static HRESULT scanner_SupportedPapers(Scanner *s, int32_t source, SAFEARRAY **out)
{
	int n = source == PS_FLATBED ? (int)(sizeof papers / sizeof papers[0]) : 0;
	*out = record_array(&paper_record, n);
	memcpy((*out)->pvData, papers, n * sizeof papers[0]);
	return S_OK;
}

static HRESULT scanner_Select(Scanner *s)
{
	s->selected = VARIANT_TRUE;
	FIRE(s->scanners, &IID_IScannersEvents, 2, HRESULT (*)(void *, Object *, Scanner *), s->scanners, s);
	return S_OK;
}

GET_SLOT(scanner, Scanner, Selected, VARIANT_BOOL, o->selected)

/* one scan: progress events (a handler may cancel), then ScanFinished; the blank page, or NULL */
static PIX *scan(Scanner *s, HRESULT *hr)
{
	PIX *pix = NULL;
	VARIANT_BOOL go = VARIANT_TRUE;
	*hr = S_OK;
	if (!s->initialized)
		*hr = IPRO_E_PARAMETER;
	s->scanning = VARIANT_TRUE;
	for (int pct = 0; *hr == S_OK && pct <= 100; pct += 50) {
		FIRE(s, &IID_IScannerEvents, 3, HRESULT (*)(void *, Scanner *, int32_t, VARIANT_BOOL *), s, pct, &go);
		if (!go)
			*hr = E_ABORT;
	}
	if (*hr == S_OK) {
		pix = pixCreate(s->width * s->resolution / 1000, s->height * s->resolution / 1000, 1);
		pixSetResolution(pix, s->resolution, s->resolution);
	}
	s->scanning = VARIANT_FALSE;
	FIRE(s, &IID_IScannerEvents, 1, ScannerEventFn, s, *hr);
	return pix;
}

static HRESULT scanner_ScanPages(Scanner *s, BSTR file, int32_t format, VARIANT_BOOL async, VARIANT_BOOL append)
{
	HRESULT hr;
	PIX *pix = scan(s, &hr);
	char *name = str_of(file);
	if (pix)
		hr = pix_save(pix, name, format, append != 0);
	pixDestroy(&pix);
	free(name);
	return hr;
}

VTABLE(scanner_vtbl, 69)
	SLOT(0, scanner_GetName) SLOT(2, scanner_GetInitialized) SLOT(3, scanner_GetScanning)
	SLOT(15, scanner_GetResolution) SLOT(16, scanner_SetResolution) SLOT(36, scanner_GetEngine)
	SLOT(37, scanner_Init) SLOT(51, scanner_SetPaperSize) SLOT(52, scanner_GetPaperSize)
	SLOT(50, scanner_IsPaperSizeSupported) SLOT(58, scanner_ScanPages) SLOT(61, scanner_GetStandardPaperSize)
	SLOT(65, scanner_Select) SLOT(66, scanner_GetSelected) SLOT(67, scanner_SupportedPapers)
VTABLE_END
static const ClassInfo scanner_class = { "Scanner", scanner_vtbl, 69, NULL, { &IID_IScannerEvents } };

/* Document.ScanImage: the scanner's blank page into the document */
HRESULT document_scan_image(Document *d, Object *scanner, int32_t pos, Page **first)
{
	Scanner *s = (Scanner *)scanner;
	HRESULT hr;
	PIX *pix;
	Page *p;
	*first = NULL;
	if (!s)
		return IPRO_E_PARAMETER;
	if (s->base.cls != &scanner_class)
		return E_INVALIDARG;
	if (!(pix = scan(s, &hr)))
		return hr;
	p = page_new(pix, NULL, 0);
	hr = doc_insert_page(d, pos, p);
	if (hr >= 0)
		*first = p;
	obj_Release(&p->base);
	return hr;
}

/* ---- Scanners ---- */

static HRESULT scanners_GetItem(Collection *c, VARIANT item, void **out)
{
	return coll_ItemByVariant(c, item, out);
}

static HRESULT scanners_Selected(Collection *c, void *setting, void **out)
{
	for (int i = 0; i < c->count; i++)
		if (((Scanner *)c->items[i])->selected)
			return obj_out(c->items[i], out);
	return obj_out(NULL, out);
}

/* the setup wizard the engine shows over hwnd: its page's Help raises the engine's OnHelp, then the wizard ends */
static HRESULT scanners_ScannerWizard(Collection *c, BSTR application, void *hwnd, VARIANT_BOOL async)
{
	engine_help(c->engine, 0, hwnd, 0, 0);
	FIRE(c, &IID_IScannersEvents, 0, HRESULT (*)(void *, Collection *, int32_t), c, 0);
	return S_OK;
}

static const char *scanner_name(Object *o)
{
	return SCANNER_NAME;
}

VTABLE(scanners_vtbl, 12)
	SLOT(0, coll_NewEnum) SLOT(1, scanners_GetItem) SLOT(2, coll_Count) SLOT(5, coll_GetEngine)
	SLOT(6, scanners_ScannerWizard) SLOT(10, scanners_Selected)
VTABLE_END
static const ClassInfo scanners_class = { "Scanners", scanners_vtbl, 12, coll_destroy, { &IID_IScannersEvents } };

Object *scanners_new(Object *engine)
{
	Collection *c = obj_new_owned(sizeof(Collection), &scanners_class, engine);
	Scanner *s = obj_new_owned(sizeof(Scanner), &scanner_class, engine);
	c->engine = engine;
	c->name_of = scanner_name;
	s->engine = engine;
	s->scanners = &c->base;
	s->resolution = 300;
	paper_size(PP_A4, &s->width, &s->height);
	coll_add(c, &s->base);
	return &c->base;
}
