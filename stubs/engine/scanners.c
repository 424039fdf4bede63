/* Stand-in for the native IproPlus engine: Scanners and Scanner. The engine has one device, a
 * flatbed (no ADF, no transparency unit) whose scan is a blank page of the configured paper size or scan area,
 * resolution, orientation and colour mode; sizes are in 1/1000 inch. The wrappers leave the scanner's mode enums
 * empty: here each mode is 0 or one bit, and an Available* getter answers the bits of the modes the device has
 * (RSDPS: PS_FLATBED; RSDDX: 0 simplex; RSDOR: 0 portrait, 1 landscape; RSDII: 0 black and white, 1 grey,
 * 2 colour; RSDLC: 0 no dropout, 1 red, 2 green, 4 blue; RSDST: 0 no UI; RSDAS: 0 no ADF; RSDRS: bit i for
 * 75, 100, 150, 200, 300, 400, 600, 1200 dpi). The settings are saved as a text file of "name<TAB>value" lines. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "page.h"

static const IID IID_IScannersEvents = { 0x343DE685, 0x5EE5, 0x4BFD, { 0x91, 0x00, 0x02, 0x59, 0x61, 0x22, 0xD1, 0x70 } };
static const IID IID_IScannerEvents = { 0xB7206C11, 0xB524, 0x49EC, { 0xA5, 0x49, 0x4E, 0x86, 0x3A, 0x4D, 0x8D, 0x1F } };

#define SCANNER_NAME "Stand-in flatbed"
#define E_ABORT ((HRESULT)0x80004004)
#define FLATBED_W 8500
#define FLATBED_H 14000
#define LEVEL_MAX 255  /* brightness and contrast: 0 to LEVEL_MAX */

/* the papers it takes, as RSDSUPPORTEDPAPER records */
typedef struct { int32_t pp, width, height; } SupportedPaper;
static const SupportedPaper papers[] = {
	{ PP_A4, 8268, 11693 },
	{ PP_LETTER, 8500, 11000 },
};
static RecordInfo paper_record = RECORD_INFO("E3A7C9B1-4F2D-4A86-B5E0-9C1D6F8A2B37", SupportedPaper);

/* a scanner's settings: name in the settings file, default, and range (a mode: 0 or one bit of hi) */
enum { RESOLUTION, WIDTH, HEIGHT, LEFT, TOP, AREA_W, AREA_H, SOURCE, ADF, DUPLEX, ORIENT, COLOR, DROPOUT, BRIGHT,
	CONTRAST, UI, KEEP, NSET };
static const struct { const char *name; int32_t def, lo, hi, mode; } setting[NSET] = {
	{ "Resolution", 300, 50, 1200 }, { "PaperWidth", 8268, 1, FLATBED_W }, { "PaperHeight", 11693, 1, FLATBED_H },
	{ "AreaLeft", 0, 0, FLATBED_W }, { "AreaTop", 0, 0, FLATBED_H }, { "AreaWidth", 0, 0, FLATBED_W },
	{ "AreaHeight", 0, 0, FLATBED_H }, { "PaperSource", PS_FLATBED, 0, 0, 1 }, { "ADFMode", PS_FLATBED, 0, 0, 1 },
	{ "DuplexMode", 0, 0, 0, 1 }, { "Orientation", 0, 0, 1, 1 }, { "ColorMode", 0, 0, 3, 1 },
	{ "Dropout", 0, 0, 7, 1 }, { "Brightness", 128, 0, LEVEL_MAX }, { "Contrast", 128, 0, LEVEL_MAX },
	{ "UIMode", 0, 0, 0, 1 }, { "KeepUI", 0, 0, 1 },
};

typedef struct Scanner Scanner;
struct Scanner {
	Object base;
	Object *engine, *scanners, *at;  /* at: the setting manager of a CloneAt copy (NULL: the device's own) */
	Scanner *next;                   /* the device's next scanner object (its CloneAt copies) */
	VARIANT_BOOL initialized, scanning, selected;
	int32_t set[NSET];
};
static const ClassInfo scanner_class;

typedef struct {
	Collection c;
	int32_t config;  /* ConfigFileLocation: 0 the default place, 1 the file Init is given (as SCAN_INI) */
	char *customer;
} Scanners;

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

/* settings n from i take the values v, if all settings stay in range */
static HRESULT put(Scanner *s, int i, int n, const int32_t *v)
{
	int32_t t[NSET];
	memcpy(t, s->set, sizeof t);
	memcpy(t + i, v, n * sizeof *v);
	for (int k = 0; k < NSET; k++)
		if (t[k] < setting[k].lo || t[k] > setting[k].hi || (setting[k].mode && t[k] & (t[k] - 1)))
			return IPRO_E_PARAMETER;
	if (t[LEFT] + t[AREA_W] > FLATBED_W || t[TOP] + t[AREA_H] > FLATBED_H)
		return IPRO_E_PARAMETER;
	memcpy(s->set, t, sizeof t);
	return S_OK;
}

static void defaults(Scanner *s)
{
	for (int k = 0; k < NSET; k++)
		s->set[k] = setting[k].def;
}

static HRESULT ready(Scanner *s)
{
	return s->initialized ? S_OK : IPRO_E_PARAMETER;
}

/* a setting's getter and setter; a mode's also answers the modes the device has */
#define SETTING_SLOTS(name, k) GET_SLOT(scanner, Scanner, name, int32_t, o->set[k]) \
	static HRESULT scanner_Set##name(Scanner *s, int32_t v) { return put(s, k, 1, &v); }
#define MODE_SLOTS(name, available, k) SETTING_SLOTS(name, k) \
	GET_SLOT(scanner, Scanner, available, int32_t, setting[k].hi)
#define SIZE_SLOT(name, w, h) static HRESULT scanner_Get##name(Scanner *s, int32_t *width, int32_t *height) \
	{ *width = (w); *height = (h); return S_OK; }

GET_STR_SLOT(scanner, Scanner, Name, SCANNER_NAME)
GET_STR_SLOT(scanner, Scanner, Version, "1.0")
GET_SLOT(scanner, Scanner, Initialized, VARIANT_BOOL, o->initialized)
GET_SLOT(scanner, Scanner, Scanning, VARIANT_BOOL, o->scanning)
GET_SLOT(scanner, Scanner, AvailableUIModes, int32_t, setting[UI].hi)
MODE_SLOTS(PaperSource, AvailablePaperSources, SOURCE)
MODE_SLOTS(ADFMode, AvailableADFModes, ADF)
MODE_SLOTS(DuplexMode, AvailableDuplexModes, DUPLEX)
GET_SLOT(scanner, Scanner, AvailableResolutions, int32_t, 0xff)
SETTING_SLOTS(Resolution, RESOLUTION)
MODE_SLOTS(Orientation, AvailableOrientations, ORIENT)
GET_SLOT(scanner, Scanner, AvailableAutoBrightness, VARIANT_BOOL, VARIANT_FALSE)
GET_SLOT(scanner, Scanner, BrightnessMax, int32_t, LEVEL_MAX)
GET_SLOT(scanner, Scanner, BrightnessDefault, int32_t, setting[BRIGHT].def)
GET_SLOT(scanner, Scanner, ContrastMax, int32_t, LEVEL_MAX)
GET_SLOT(scanner, Scanner, ContrastDefault, int32_t, setting[CONTRAST].def)
MODE_SLOTS(ColorMode, AvailableColorModes, COLOR)
MODE_SLOTS(Dropout, AvailableDropouts, DROPOUT)
GET_SLOT(scanner, Scanner, ADFStatus, int32_t, 0)
GET_SLOT(scanner, Scanner, PaperSizeAdjustable, VARIANT_BOOL, VARIANT_TRUE)
GET_SLOT(scanner, Scanner, MarginsAdjustable, VARIANT_BOOL, VARIANT_TRUE)
GET_OBJ_SLOT(scanner, Scanner, Engine, o->engine)
SIZE_SLOT(ScannerSize, FLATBED_W, FLATBED_H)
SIZE_SLOT(FlatbedSize, FLATBED_W, FLATBED_H)
SIZE_SLOT(ADFSize, 0, 0)
SIZE_SLOT(TransparencySize, 0, 0)
SIZE_SLOT(PaperSize, s->set[WIDTH], s->set[HEIGHT])

/* brightness and contrast, as a level or (percent) a percentage of LEVEL_MAX */
#define LEVEL_SLOTS(name, k) static HRESULT scanner_Get##name(Scanner *s, VARIANT_BOOL percent, int32_t *v) \
	{ *v = percent ? (s->set[k] * 100 + LEVEL_MAX / 2) / LEVEL_MAX : s->set[k]; return S_OK; } \
static HRESULT scanner_Set##name(Scanner *s, VARIANT_BOOL percent, int32_t v) \
	{ v = !percent ? v : v < 0 || v > 100 ? -1 : (v * LEVEL_MAX + 50) / 100; return put(s, k, 1, &v); }
LEVEL_SLOTS(Brightness, BRIGHT)
LEVEL_SLOTS(Contrast, CONTRAST)

static HRESULT scanner_Init(Scanner *s, VARIANT_BOOL async, BSTR file)
{
	s->initialized = VARIANT_TRUE;
	FIRE(s, &IID_IScannerEvents, 0, ScannerEventFn, s, 0);
	return S_OK;
}

static HRESULT scanner_SetDefaults(Scanner *s)
{
	defaults(s);
	return S_OK;
}

static HRESULT scanner_SaveSettings(Scanner *s, BSTR file)
{
	char *name = str_of(file);
	FILE *f = fopen(name, "w");
	free(name);
	if (!f)
		return IPRO_E_FILE;
	fputs("# IproPlus scanner settings: name, value\n", f);
	for (int k = 0; k < NSET; k++)
		fprintf(f, "%s\t%d\n", setting[k].name, s->set[k]);
	return fclose(f) == 0 ? S_OK : IPRO_E_FILE;
}

/* the settings a file names (the others stay), then OnSettingsLoaded */
static HRESULT scanner_LoadSettings(Scanner *s, BSTR file)
{
	char *name = str_of(file), line[128], key[32];
	FILE *f = fopen(name, "r");
	int32_t t[NSET], v;
	HRESULT hr = f ? S_OK : IPRO_E_FILE;
	free(name);
	memcpy(t, s->set, sizeof t);
	while (hr == S_OK && fgets(line, sizeof line, f)) {
		int k = NSET;
		if (*line == '#' || *line == '\n')
			continue;
		if (sscanf(line, "%31s %d", key, &v) == 2)
			for (k = 0; k < NSET && strcmp(key, setting[k].name); k++)
				;
		if (k == NSET)
			hr = IPRO_E_FILE_FORMAT;
		else
			t[k] = v;
	}
	if (f)
		fclose(f);
	if (hr == S_OK && (hr = put(s, 0, NSET, t)) == S_OK)
		FIRE(s->scanners, &IID_IScannersEvents, 1, HRESULT (*)(void *, Object *), s->scanners);
	return hr;
}

/* the device back to idle */
static HRESULT scanner_ResetScanner(Scanner *s)
{
	s->scanning = VARIANT_FALSE;
	return ready(s);
}

/* Reserve/ReleaseScanner: the device is this process's alone; it only has to be initialised */
static HRESULT scanner_Reserve(Scanner *s)
{
	return ready(s);
}

static HRESULT scanner_GetUIMode(Scanner *s, VARIANT_BOOL *keep, int32_t *mode)
{
	*keep = s->set[KEEP] ? VARIANT_TRUE : VARIANT_FALSE;
	*mode = s->set[UI];
	return S_OK;
}

static HRESULT scanner_SetUIMode(Scanner *s, int32_t mode, VARIANT_BOOL keep)
{
	return put(s, UI, 2, (int32_t[]){ mode, keep != 0 });
}

static HRESULT scanner_SetPaperSize(Scanner *s, int32_t width, int32_t height)
{
	return put(s, WIDTH, 2, (int32_t[]){ width, height });
}

static HRESULT scanner_SetScanArea(Scanner *s, int32_t left, int32_t top, int32_t width, int32_t height)
{
	return put(s, LEFT, 4, (int32_t[]){ left, top, width, height });
}

/* the area scanned: the one set, or (no width or height set) the whole paper */
static HRESULT scanner_GetScanArea(Scanner *s, int32_t *left, int32_t *top, int32_t *width, int32_t *height)
{
	int whole = !s->set[AREA_W] || !s->set[AREA_H];
	*left = whole ? 0 : s->set[LEFT];
	*top = whole ? 0 : s->set[TOP];
	*width = s->set[whole ? WIDTH : AREA_W];
	*height = s->set[whole ? HEIGHT : AREA_H];
	return S_OK;
}

/* Preload/Unload/ReloadADF: the device has no ADF, so there is no paper to move */
static HRESULT scanner_NoADF(Scanner *s)
{
	return ready(s);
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

/* the device's scanner object at a setting manager (NULL: the device's own), or NULL */
static Scanner *scanner_at(Scanner *s, Object *sm)
{
	Scanner *d = (Scanner *)((Collection *)s->scanners)->items[0];
	while (d && d->at != sm)
		d = d->next;
	return d;
}

/* the scanner object at that setting manager (made once), with this one's settings */
static Scanner *clone_at(Scanner *s, Object *sm)
{
	Scanner *c = scanner_at(s, sm);
	if (!c) {
		c = obj_new_owned(sizeof(Scanner), &scanner_class, s->engine);
		c->engine = s->engine;
		c->scanners = s->scanners;
		c->at = sm;
		c->initialized = s->initialized;
		c->next = s->next;
		s->next = c;
	}
	memmove(c->set, s->set, sizeof s->set);
	return c;
}

static HRESULT scanner_CloneAt(Scanner *s, Object *sm, void **out)
{
	return obj_out(&clone_at(s, sm)->base, out);
}

static HRESULT scanner_CopyTo(Scanner *s, Object *sm)
{
	clone_at(s, sm);
	return S_OK;
}

static HRESULT scanner_CopyFrom(Scanner *s, Object *sm)
{
	Scanner *from = scanner_at(s, sm);
	if (!from)
		return IPRO_E_NOT_FOUND;
	memcpy(s->set, from->set, sizeof s->set);
	return S_OK;
}

static HRESULT scanner_Select(Scanner *s)
{
	s->selected = VARIANT_TRUE;
	FIRE(s->scanners, &IID_IScannersEvents, 2, HRESULT (*)(void *, Object *, Scanner *), s->scanners, s);
	return S_OK;
}

static HRESULT scanner_Unselect(Scanner *s)
{
	if (s->selected)
		FIRE(s->scanners, &IID_IScannersEvents, 2, HRESULT (*)(void *, Object *, void *), s->scanners, NULL);
	s->selected = VARIANT_FALSE;
	return S_OK;
}

GET_SLOT(scanner, Scanner, Selected, VARIANT_BOOL, o->selected)

/* one page: progress events (a handler may cancel); the blank page (white, the colour mode's depth), or NULL */
static PIX *scan(Scanner *s, HRESULT *hr)
{
	PIX *pix = NULL;
	VARIANT_BOOL go = VARIANT_TRUE;
	int32_t a[4], dpi = s->set[RESOLUTION], land = s->set[ORIENT];
	*hr = ready(s);
	s->scanning = VARIANT_TRUE;
	for (int pct = 0; *hr == S_OK && pct <= 100; pct += 50) {
		FIRE(s, &IID_IScannerEvents, 3, HRESULT (*)(void *, Scanner *, int32_t, VARIANT_BOOL *), s, pct, &go);
		if (!go)
			*hr = E_ABORT;
	}
	if (*hr == S_OK) {
		scanner_GetScanArea(s, a, a + 1, a + 2, a + 3);
		pix = pixCreate(a[land ? 3 : 2] * dpi / 1000, a[land ? 2 : 3] * dpi / 1000,
			(int[]){ 1, 8, 32 }[s->set[COLOR]]);
		if (s->set[COLOR])
			pixSetAll(pix);
		pixSetResolution(pix, dpi, dpi);
	}
	return pix;
}

/* after a page: OnScanContinue asks for another (none without a handler that says so) */
static int scan_more(Scanner *s)
{
	VARIANT_BOOL go = VARIANT_FALSE;
	FIRE(s, &IID_IScannerEvents, 2, HRESULT (*)(void *, Scanner *, VARIANT_BOOL *), s, &go);
	return go != VARIANT_FALSE;
}

static HRESULT scan_finished(Scanner *s, HRESULT hr)
{
	s->scanning = VARIANT_FALSE;
	FIRE(s, &IID_IScannerEvents, 1, ScannerEventFn, s, hr);
	return hr;
}

static HRESULT scanner_ScanPages(Scanner *s, BSTR file, int32_t format, VARIANT_BOOL async, VARIANT_BOOL append)
{
	HRESULT hr;
	PIX *pix;
	char *name = str_of(file);
	do {
		if ((pix = scan(s, &hr)))
			hr = pix_save(pix, name, format, append != 0);
		pixDestroy(&pix);
		append = VARIANT_TRUE;
	} while (hr == S_OK && scan_more(s));
	free(name);
	return scan_finished(s, hr);
}

VTABLE(scanner_vtbl, 69)
	SLOT(0, scanner_GetName) SLOT(1, scanner_GetVersion) SLOT(2, scanner_GetInitialized) SLOT(3, scanner_GetScanning)
	SLOT(4, scanner_GetAvailableUIModes) SLOT(5, scanner_GetAvailablePaperSources) SLOT(6, scanner_GetPaperSource)
	SLOT(7, scanner_SetPaperSource) SLOT(8, scanner_GetAvailableADFModes) SLOT(9, scanner_GetADFMode)
	SLOT(10, scanner_SetADFMode) SLOT(11, scanner_GetAvailableDuplexModes) SLOT(12, scanner_GetDuplexMode)
	SLOT(13, scanner_SetDuplexMode) SLOT(14, scanner_GetAvailableResolutions) SLOT(15, scanner_GetResolution)
	SLOT(16, scanner_SetResolution) SLOT(17, scanner_GetAvailableOrientations) SLOT(18, scanner_GetOrientation)
	SLOT(19, scanner_SetOrientation) SLOT(20, scanner_GetAvailableAutoBrightness) SLOT(21, scanner_GetBrightnessMax)
	SLOT(22, scanner_GetBrightnessDefault) SLOT(23, scanner_GetBrightness) SLOT(24, scanner_SetBrightness)
	SLOT(25, scanner_GetContrastMax) SLOT(26, scanner_GetContrastDefault) SLOT(27, scanner_GetContrast)
	SLOT(28, scanner_SetContrast) SLOT(29, scanner_GetAvailableColorModes) SLOT(30, scanner_GetColorMode)
	SLOT(31, scanner_SetColorMode) SLOT(32, scanner_GetAvailableDropouts) SLOT(33, scanner_GetDropout)
	SLOT(34, scanner_SetDropout) SLOT(35, scanner_GetADFStatus) SLOT(36, scanner_GetEngine) SLOT(37, scanner_Init)
	SLOT(38, scanner_SetDefaults) SLOT(39, scanner_SaveSettings) SLOT(40, scanner_LoadSettings)
	SLOT(41, scanner_ResetScanner) SLOT(42, scanner_Reserve) SLOT(43, scanner_Reserve) SLOT(44, scanner_GetUIMode)
	SLOT(45, scanner_SetUIMode) SLOT(46, scanner_GetScannerSize) SLOT(47, scanner_GetFlatbedSize)
	SLOT(48, scanner_GetADFSize) SLOT(49, scanner_GetTransparencySize) SLOT(50, scanner_IsPaperSizeSupported)
	SLOT(51, scanner_SetPaperSize) SLOT(52, scanner_GetPaperSize) SLOT(53, scanner_SetScanArea)
	SLOT(54, scanner_GetScanArea) SLOT(55, scanner_NoADF) SLOT(56, scanner_NoADF) SLOT(57, scanner_NoADF)
	SLOT(58, scanner_ScanPages) SLOT(59, scanner_GetPaperSizeAdjustable) SLOT(60, scanner_GetMarginsAdjustable)
	SLOT(61, scanner_GetStandardPaperSize) SLOT(62, scanner_CloneAt) SLOT(63, scanner_CopyTo)
	SLOT(64, scanner_CopyFrom) SLOT(65, scanner_Select) SLOT(66, scanner_GetSelected)
	SLOT(67, scanner_SupportedPapers) SLOT(68, scanner_Unselect)
VTABLE_END
static const ClassInfo scanner_class = { "Scanner", scanner_vtbl, 69, NULL, { &IID_IScannerEvents } };

/* Document.ScanImage: the scanner's blank pages into the document (another while OnScanContinue asks for it) */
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
	do {
		if (!(pix = scan(s, &hr)))
			break;
		p = page_new(pix, NULL, 0);
		if ((hr = doc_insert_page(d, pos, p)) >= 0 && !*first)
			*first = p;
		obj_Release(&p->base);
		pos += pos >= 0;
	} while (hr >= 0 && scan_more(s));
	return scan_finished(s, hr);
}

/* ---- Scanners ---- */

static HRESULT scanners_GetItem(Collection *c, VARIANT item, void **out)
{
	return coll_ItemByVariant(c, item, out);
}

static HRESULT scanners_SetConfigFileLocation(Scanners *c, int32_t v)
{
	if (v < 0 || v > 1)
		return IPRO_E_PARAMETER;
	c->config = v;
	return S_OK;
}

GET_SLOT(scanners, Scanners, ConfigFileLocation, int32_t, o->config)

/* Load/SaveSettings: the device's settings */
static HRESULT scanners_LoadSettings(Collection *c, BSTR file)
{
	return scanner_LoadSettings((Scanner *)c->items[0], file);
}

static HRESULT scanners_SaveSettings(Collection *c, BSTR file)
{
	return scanner_SaveSettings((Scanner *)c->items[0], file);
}

static HRESULT scanners_GetPaperSize(Collection *c, int32_t pp, int32_t *width, int32_t *height)
{
	return paper_size(pp, width, height);
}

static HRESULT scanners_Selected(Collection *c, void *setting, void **out)
{
	for (int i = 0; i < c->count; i++)
		if (((Scanner *)c->items[i])->selected)
			return obj_out(c->items[i], out);
	return obj_out(NULL, out);
}

static HRESULT scanners_SetCustomerID(Scanners *c, BSTR id)
{
	free(c->customer);
	c->customer = str_of(id);
	return S_OK;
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

static void scanners_destroy(Object *o)
{
	free(((Scanners *)o)->customer);
	coll_destroy(o);
}

VTABLE(scanners_vtbl, 12)
	SLOT(0, coll_NewEnum) SLOT(1, scanners_GetItem) SLOT(2, coll_Count) SLOT(3, scanners_SetConfigFileLocation)
	SLOT(4, scanners_GetConfigFileLocation) SLOT(5, coll_GetEngine) SLOT(6, scanners_ScannerWizard)
	SLOT(7, scanners_LoadSettings) SLOT(8, scanners_SaveSettings) SLOT(9, scanners_GetPaperSize)
	SLOT(10, scanners_Selected) SLOT(11, scanners_SetCustomerID)
VTABLE_END
static const ClassInfo scanners_class = { "Scanners", scanners_vtbl, 12, scanners_destroy, { &IID_IScannersEvents } };

Object *scanners_new(Object *engine)
{
	Collection *c = obj_new_owned(sizeof(Scanners), &scanners_class, engine);
	Scanner *s = obj_new_owned(sizeof(Scanner), &scanner_class, engine);
	c->engine = engine;
	c->name_of = scanner_name;
	s->engine = engine;
	s->scanners = &c->base;
	defaults(s);
	coll_add(c, &s->base);
	return &c->base;
}
