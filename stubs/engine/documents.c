/* Stand-in for the native IproPlus engine: the Documents collection and the Document object, with the
 * document file that Save writes and Open reads back (its settings, properties, custom data, pages, zones, words). */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "page.h"

static IID IID_IDocumentsEvents, IID_IDocumentEvents, IID_IDocumentCheckEvents;

__attribute__((constructor)) static void documents_iids(void)
{
	guid_parse("277A1866-4427-459F-9B9F-A31882F33E0E", &IID_IDocumentsEvents);
	guid_parse("2B115926-1E3D-43CD-9C9B-2113963D01C7", &IID_IDocumentEvents);
	guid_parse("B5FF4DF8-CE01-4F3A-AEFA-6030DAF74959", &IID_IDocumentCheckEvents);
}

/* the document's plain settings: name, kind (0 int, 1 bool, 2 string; 3 int, 4 string kept for other slots) */
#define DOC_PROPS(X) \
	X(AutoZoning_Column, 0) X(AutoZoning_Form, 1) X(AutoZoning_Graphics, 0) X(AutoZoning_Table, 0) \
	X(Binarization, 0) X(Brightness, 0) X(BrightnessThreshold, 0) X(Check, 1) X(Conversion, 0) X(Correction, 1) \
	X(DecompMethod, 0) X(DefaultFillingMethod, 0) X(DefaultRecognitionModule, 0) X(Deskew, 0) \
	X(DespeckleMode, 1) X(DownSample, 1) X(FaxCorrection, 1) X(Filter, 0) X(FilterPlus, 2) X(FindBarZones, 1) \
	X(HNRBoxHeight, 0) X(HNRBoxSpace, 0) X(HNRBoxWidth, 0) X(HNRSpaceIncluded, 1) X(HNRStyle, 0) \
	X(Inversion, 0) X(KeepOCRImage, 1) X(KeepOriginalImage, 1) X(LanguagePlus, 2) X(LegalPleading, 1) \
	X(LookForHeaderFooter, 1) X(LookForHyperlinks, 1) X(MORFax, 1) X(MissingSymbol, 2) \
	X(NongriddedTableDetect, 1) X(OCRThreadCount, 0) X(OMRFill, 1) X(OMRFrame, 0) X(OMRSensitivity, 0) \
	X(RejectionSymbol, 2) X(ResEnhancement, 0) X(RetainColors, 0) X(Rotation, 0) X(SingleLanguageDetection, 1) \
	X(Slope, 0) X(SpellLanguage, 0) X(TradeOff, 0) X(UILang, 0) X(ZoningFlags, 0) \
	X(PreprocessTemplate, 4) X(PreprocessTemplateEmbedded, 3) X(TrainingData, 4) X(TrainingDataEmbedded, 3) \
	X(ZoneTemplate, 4) X(ZoneTemplateEmbedded, 3) X(UserDictionary, 4) X(UserDictionaryEmbedded, 3) \
	X(DropoutRed, 3) X(DropoutGreen, 3) X(DropoutBlue, 3) X(Author, 4) X(Subject, 4) X(Keywords, 4)
#define PROP_ENUM(n, k) P_##n,
enum { DOC_PROPS(PROP_ENUM) P_COUNT };
#define PROP_INFO(n, k) { #n, k },
static const struct { const char *name; int kind; } props[] = { DOC_PROPS(PROP_INFO) };

struct Document {
	Object base;
	int32_t unique_id;
	VARIANT_BOOL active, modified;
	char *title, *file_name;
	int32_t ival[P_COUNT];
	char *sval[P_COUNT];
	VARIANT section_name;
	Object *thumb_info;
	uint32_t thumb_color;
	void *window;
	Object *pages;        /* owned by the document */
	Object *engine, *documents;  /* not referenced; NULL outside the engine's Documents */
	Object *barcodes, *languages, *dictionaries, *settings;  /* the engine's objects for the document */
	CDList cd;
};

Object *pages_new(Document *d);
int doc_active_page(Document *d);
HRESULT document_execute_workflow(Document *d, BSTR file);
int document_wf_busy(Document *d, int wait);

typedef struct {
	Collection c;
	int32_t mode;
} Documents;

static const ClassInfo document_class;

static void doc_defaults(Document *d)
{
	for (int i = 0; i < P_COUNT; i++) {
		d->ival[i] = 0;
		free(d->sval[i]);
		d->sval[i] = str_dup("");
	}
	d->ival[P_OCRThreadCount] = 1;
	d->ival[P_Brightness] = 50;
	free(d->sval[P_MissingSymbol]);
	d->sval[P_MissingSymbol] = str_dup("^");
	free(d->sval[P_RejectionSymbol]);
	d->sval[P_RejectionSymbol] = str_dup("~");
	VariantClear(&d->section_name);
}

void doc_modified(Document *d)
{
	if (d)
		d->modified = VARIANT_TRUE;
}

Object *doc_pages(Document *d)
{
	return d->pages;
}

Object *doc_engine(Document *d)
{
	return d ? d->engine : NULL;
}

static void doc_destroy(Object *o)
{
	Document *d = (Document *)o;
	for (int i = 0; i < P_COUNT; i++)
		free(d->sval[i]);
	free(d->title);
	free(d->file_name);
	VariantClear(&d->section_name);
	if (d->thumb_info)
		obj_Release(d->thumb_info);
	cd_clear(&d->cd);
}

static Document *doc_new(void)
{
	Document *d = obj_new(sizeof(Document), &document_class);
	d->unique_id = next_unique_id();
	d->title = str_printf("Document %d", d->unique_id);
	d->file_name = str_dup("");
	doc_defaults(d);
	d->pages = pages_new(d);
	return d;
}

/* ---- the plain settings ---- */

#define PROP_SLOTS_0(n) \
static HRESULT doc_Get##n(Document *d, int32_t *v) { if (!v) return E_POINTER; *v = d->ival[P_##n]; return S_OK; } \
static HRESULT doc_Set##n(Document *d, int32_t v) { d->ival[P_##n] = v; doc_modified(d); return S_OK; }
#define PROP_SLOTS_1(n) \
static HRESULT doc_Get##n(Document *d, VARIANT_BOOL *v) { if (!v) return E_POINTER; *v = (VARIANT_BOOL)d->ival[P_##n]; return S_OK; } \
static HRESULT doc_Set##n(Document *d, VARIANT_BOOL v) { d->ival[P_##n] = v; doc_modified(d); return S_OK; }
#define PROP_SLOTS_2(n) \
static HRESULT doc_Get##n(Document *d, BSTR *v) { return out_bstr(d->sval[P_##n], v); } \
static HRESULT doc_Set##n(Document *d, BSTR v) { free(d->sval[P_##n]); d->sval[P_##n] = str_of(v); doc_modified(d); return S_OK; }
#define PROP_SLOTS_3(n)
#define PROP_SLOTS_4(n)
#define PROP_SLOTS(n, k) PROP_SLOTS_##k(n)
#define IS_STR(k) ((k) == 2 || (k) == 4)
DOC_PROPS(PROP_SLOTS)

#define NAMED_SLOTS(n) \
static HRESULT doc_Get##n(Document *d, BSTR *name, VARIANT_BOOL *embedded) \
{ if (!embedded) return E_POINTER; *embedded = (VARIANT_BOOL)d->ival[P_##n##Embedded]; return out_bstr(d->sval[P_##n], name); } \
static HRESULT doc_Set##n(Document *d, BSTR name, VARIANT_BOOL embedded) \
{ free(d->sval[P_##n]); d->sval[P_##n] = str_of(name); d->ival[P_##n##Embedded] = embedded; doc_modified(d); return S_OK; }
NAMED_SLOTS(PreprocessTemplate)
NAMED_SLOTS(TrainingData)
NAMED_SLOTS(ZoneTemplate)

static HRESULT doc_GetUserDictionary(Document *d, BSTR *name, VARIANT_BOOL *embedded, VARIANT *section)
{
	if (!embedded || !section)
		return E_POINTER;
	*embedded = (VARIANT_BOOL)d->ival[P_UserDictionaryEmbedded];
	memset(section, 0, sizeof *section);
	VariantCopy(section, &d->section_name);
	return out_bstr(d->sval[P_UserDictionary], name);
}

static HRESULT doc_SetUserDictionary(Document *d, BSTR name, VARIANT_BOOL embedded, VARIANT section)
{
	free(d->sval[P_UserDictionary]);
	d->sval[P_UserDictionary] = str_of(name);
	d->ival[P_UserDictionaryEmbedded] = embedded;
	VariantClear(&d->section_name);
	if (section.vt != VT_ERROR)
		VariantCopy(&d->section_name, &section);
	doc_modified(d);
	return S_OK;
}

static HRESULT doc_GetDropoutColorWeights(Document *d, int32_t *r, int32_t *g, int32_t *b)
{
	if (!r || !g || !b)
		return E_POINTER;
	*r = d->ival[P_DropoutRed], *g = d->ival[P_DropoutGreen], *b = d->ival[P_DropoutBlue];
	return S_OK;
}

static HRESULT doc_SetDropoutColorWeights(Document *d, int32_t r, int32_t g, int32_t b)
{
	d->ival[P_DropoutRed] = r, d->ival[P_DropoutGreen] = g, d->ival[P_DropoutBlue] = b;
	doc_modified(d);
	return S_OK;
}

static HRESULT doc_GetDocumentProperty(Document *d, int32_t type, BSTR *v)
{
	if (type < DP_AUTHOR || type > DP_KEYWORDS)
		return IPRO_E_PARAMETER;
	return out_bstr(d->sval[P_Author + type], v);
}

static HRESULT doc_SetDocumentProperty(Document *d, int32_t type, BSTR v)
{
	if (type < DP_AUTHOR || type > DP_KEYWORDS)
		return IPRO_E_PARAMETER;
	free(d->sval[P_Author + type]);
	d->sval[P_Author + type] = str_of(v);
	doc_modified(d);
	return S_OK;
}

static HRESULT doc_GetThumbnailImgInfo(Document *d, void **info, uint32_t *color)
{
	if (!color)
		return E_POINTER;
	*color = d->thumb_color;
	return obj_out(d->thumb_info, info);
}

static HRESULT doc_SetThumbnailImgInfo(Document *d, Object *info, uint32_t color)
{
	if (info)
		obj_AddRef(info);
	if (d->thumb_info)
		obj_Release(d->thumb_info);
	d->thumb_info = info;
	d->thumb_color = color;
	if (info) {
		int32_t w = 0, h = 0;
		COM_CALL(info, 3, HRESULT (*)(void *, int32_t *), &w);
		COM_CALL(info, 5, HRESULT (*)(void *, int32_t *), &h);
		FIRE(d, &IID_IDocumentEvents, 3, HRESULT (*)(void *, void *, int32_t, int32_t, int32_t, uint32_t), d,
			d->unique_id, w, h, color);
	}
	return S_OK;
}

static HRESULT doc_GetWindowHandle(Document *d, void **v)
{
	if (!v)
		return E_POINTER;
	*v = d->window;
	return S_OK;
}

static HRESULT doc_SetWindowHandle(Document *d, void *v)
{
	d->window = v;
	return S_OK;
}

GET_SLOT(doc, Document, Active, VARIANT_BOOL, o->active)

static HRESULT doc_SetActive(Document *d, VARIANT_BOOL v)
{
	Collection *ds = (Collection *)d->documents;
	if (v && ds)
		for (int i = 0; i < ds->count; i++)
			((Document *)ds->items[i])->active = VARIANT_FALSE;
	d->active = v ? VARIANT_TRUE : VARIANT_FALSE;
	if (v && ds)
		FIRE(ds, &IID_IDocumentsEvents, 6, HRESULT (*)(void *, void *, int32_t), d, d->unique_id);
	return S_OK;
}

GET_STR_SLOT(doc, Document, Title, o->title)

static HRESULT doc_SetTitle(Document *d, BSTR v)
{
	free(d->title);
	d->title = str_of(v);
	doc_modified(d);
	FIRE(d, &IID_IDocumentEvents, 5, HRESULT (*)(void *, void *, int32_t, BSTR), d, d->unique_id, v);
	if (d->documents)
		FIRE(d->documents, &IID_IDocumentsEvents, 7, HRESULT (*)(void *, void *, int32_t, BSTR), d, d->unique_id, v);
	return S_OK;
}

GET_STR_SLOT(doc, Document, FileName, o->file_name)
GET_STR_SLOT(doc, Document, WorkingFileName, o->file_name)
GET_SLOT(doc, Document, Modified, VARIANT_BOOL, o->modified)

static HRESULT doc_ClearModified(Document *d)
{
	d->modified = VARIANT_FALSE;
	return S_OK;
}

GET_SLOT(doc, Document, UniqueID, int32_t, o->unique_id)
GET_OBJ_SLOT(doc, Document, Engine, o->engine)

/* the engine's barcode types, recognition languages, vertical dictionaries and settings, made once a document */
static HRESULT doc_engine_object(Document *d, Object **slot, Object *(*make)(Object *, Object *), void **v)
{
	if (!d->engine)
		return IPRO_E_NOT_FOUND;
	if (!*slot)
		*slot = make(d->engine, &d->base);
	return obj_out(*slot, v);
}

static HRESULT doc_GetBarcodeTypes(Document *d, void **v)
{
	return doc_engine_object(d, &d->barcodes, barcode_types_new, v);
}

static HRESULT doc_GetRecognitionLanguages(Document *d, void **v)
{
	return doc_engine_object(d, &d->languages, recognition_languages_new, v);
}

static HRESULT doc_GetVerticalDictionaries(Document *d, void **v)
{
	return doc_engine_object(d, &d->dictionaries, vertical_dictionaries_new, v);
}

static HRESULT doc_GetSettingManager(Document *d, void **v)
{
	return doc_engine_object(d, &d->settings, setting_manager_new, v);
}

static HRESULT doc_GetWFHandler(Document *d, void **v)
{
	return document_wf_handler ? document_wf_handler(d, v) : E_NOTIMPL;
}

GET_OBJ_SLOT(doc, Document, Pages, o->pages)

static HRESULT doc_GetActivePage(Document *d, void **v)
{
	int i = doc_active_page(d);
	return obj_out(i >= 0 ? (Object *)doc_page(d, i) : NULL, v);
}

static HRESULT doc_GetStatistics(Document *d, void **v)
{
	if (!v)
		return E_POINTER;
	*v = statistics_new(NULL, d);
	return S_OK;
}

static HRESULT doc_SetDefaults(Document *d)
{
	doc_defaults(d);
	doc_modified(d);
	FIRE(d, &IID_IDocumentEvents, 6, HRESULT (*)(void *, void *, int32_t), d, d->unique_id);
	return S_OK;
}

/* ---- settings files: one "name=value" line a setting ---- */

static void esc_write(FILE *f, const char *s)
{
	for (; *s; s++)
		if (*s == '%' || *s == '\n' || *s == '\r' || *s == ' ' || *s == '\t' || *s == '=')
			fprintf(f, "%%%02X", (unsigned char)*s);
		else
			fputc(*s, f);
}

static char *esc_read(const char *s)
{
	char *out = malloc(strlen(s) + 1), *p = out;
	unsigned c;
	for (; *s && *s != '\n' && *s != ' '; s++)
		if (*s == '%' && sscanf(s + 1, "%2x", &c) == 1) {
			*p++ = (char)c;
			s += 2;
		} else
			*p++ = *s;
	*p = 0;
	return out;
}

static void settings_write(Document *d, FILE *f)
{
	for (int i = 0; i < P_COUNT; i++) {
		fprintf(f, "%s=", props[i].name);
		if (IS_STR(props[i].kind))
			esc_write(f, d->sval[i]);
		else
			fprintf(f, "%d", d->ival[i]);
		fputc('\n', f);
	}
}

static int settings_line(Document *d, const char *line)
{
	const char *eq = strchr(line, '=');
	for (int i = 0; eq && i < P_COUNT; i++)
		if (strlen(props[i].name) == (size_t)(eq - line) && strncmp(line, props[i].name, eq - line) == 0) {
			if (IS_STR(props[i].kind)) {
				free(d->sval[i]);
				d->sval[i] = esc_read(eq + 1);
			} else
				d->ival[i] = atoi(eq + 1);
			return 1;
		}
	return 0;
}

static HRESULT doc_SaveSettings(Document *d, BSTR file)
{
	char *name = str_of(file);
	FILE *f = fopen(name, "w");
	free(name);
	if (!f)
		return IPRO_E_FILE;
	fputs("[IproPlus Document Settings]\n", f);
	settings_write(d, f);
	fclose(f);
	return S_OK;
}

static HRESULT doc_LoadSettings(Document *d, BSTR file)
{
	char *name = str_of(file), line[4096];
	FILE *f = fopen(name, "r");
	free(name);
	if (!f)
		return IPRO_E_FILE;
	if (!fgets(line, sizeof line, f) || strcmp(line, "[IproPlus Document Settings]\n") != 0) {
		fclose(f);
		return IPRO_E_FILE_FORMAT;
	}
	while (fgets(line, sizeof line, f))
		settings_line(d, line);
	fclose(f);
	doc_modified(d);
	FIRE(d, &IID_IDocumentEvents, 6, HRESULT (*)(void *, void *, int32_t), d, d->unique_id);
	return S_OK;
}

/* ---- custom data ---- */

HRESULT cd_set(CDList *l, int32_t type, const char *name, const VARIANT *v)
{
	CDItem *it = cd_find(l, type, name);
	if (!it) {
		l->items = realloc(l->items, (l->count + 1) * sizeof(CDItem));
		it = &l->items[l->count++];
		it->type = type;
		it->name = str_dup(name);
		memset(&it->value, 0, sizeof it->value);
	}
	VariantClear(&it->value);
	return v->vt == VT_ERROR ? S_OK : VariantCopy(&it->value, v);
}

CDItem *cd_find(CDList *l, int32_t type, const char *name)
{
	for (int i = 0; i < l->count; i++)
		if (l->items[i].type == type && strcmp(l->items[i].name, name) == 0)
			return &l->items[i];
	return NULL;
}

int cd_count(CDList *l, int32_t type)
{
	int n = 0;
	for (int i = 0; i < l->count; i++)
		n += l->items[i].type == type;
	return n;
}

CDItem *cd_at(CDList *l, int32_t type, int index)
{
	for (int i = 0; i < l->count; i++)
		if (l->items[i].type == type && index-- == 0)
			return &l->items[i];
	return NULL;
}

HRESULT cd_remove(CDList *l, int32_t type, const char *name)
{
	CDItem *it = cd_find(l, type, name);
	if (!it)
		return IPRO_E_NOT_FOUND;
	free(it->name);
	VariantClear(&it->value);
	memmove(it, it + 1, (l->items + --l->count - it) * sizeof(CDItem));
	return S_OK;
}

void cd_clear(CDList *l)
{
	for (int i = 0; i < l->count; i++) {
		free(l->items[i].name);
		VariantClear(&l->items[i].value);
	}
	free(l->items);
	l->items = NULL;
	l->count = 0;
}

static HRESULT doc_CDCount(Document *d, int32_t type, int32_t *n)
{
	if (!n)
		return E_POINTER;
	*n = cd_count(&d->cd, type);
	return S_OK;
}

static HRESULT doc_CDName(Document *d, int32_t type, int32_t index, BSTR *name)
{
	CDItem *it = cd_at(&d->cd, type, index);
	return it ? out_bstr(it->name, name) : IPRO_E_NOT_FOUND;
}

static HRESULT doc_CDNameEx(Document *d, int32_t type, int32_t index, BSTR *name, BSTR *path)
{
	CDItem *it = cd_at(&d->cd, type, index);
	if (!it)
		return IPRO_E_NOT_FOUND;
	out_bstr(d->file_name, path);
	return out_bstr(it->name, name);
}

static HRESULT doc_CDSetData(Document *d, int32_t type, BSTR name, VARIANT data)
{
	char *n = str_of(name);
	HRESULT hr = cd_set(&d->cd, type, n, &data);
	free(n);
	doc_modified(d);
	return hr;
}

static HRESULT doc_CDGetData(Document *d, int32_t type, BSTR name, VARIANT *data)
{
	char *n = str_of(name);
	CDItem *it = cd_find(&d->cd, type, n);
	free(n);
	if (!data)
		return E_POINTER;
	memset(data, 0, sizeof *data);
	return it ? VariantCopy(data, &it->value) : IPRO_E_NOT_FOUND;
}

static HRESULT doc_CDRemove(Document *d, int32_t type, BSTR name)
{
	char *n = str_of(name);
	HRESULT hr = cd_remove(&d->cd, type, n);
	free(n);
	doc_modified(d);
	return hr;
}

/* CDExport writes an element's bytes (a string as UTF-8, a byte array as is); CDImport reads a file's bytes */
static HRESULT doc_CDExport(Document *d, int32_t type, BSTR name, BSTR file)
{
	char *n = str_of(name), *fn = str_of(file), *s = NULL;
	CDItem *it = cd_find(&d->cd, type, n);
	FILE *f = it ? fopen(fn, "wb") : NULL;
	HRESULT hr = !it ? IPRO_E_NOT_FOUND : !f ? IPRO_E_FILE : S_OK;
	if (f) {
		if (it->value.vt == (VT_ARRAY | VT_UI1))
			fwrite(it->value.parray->pvData, 1, it->value.parray->rgsabound[0].cElements, f);
		else if ((s = variant_str(&it->value)))
			fputs(s, f);
		else
			hr = IPRO_E_PARAMETER;
		fclose(f);
	}
	free(s);
	free(n);
	free(fn);
	return hr;
}

static HRESULT doc_CDImport(Document *d, int32_t type, BSTR name, BSTR file)
{
	char *n = str_of(name), *fn = str_of(file);
	FILE *f = fopen(fn, "rb");
	HRESULT hr = IPRO_E_FILE;
	if (f) {
		long size;
		VARIANT v = { .vt = VT_ARRAY | VT_UI1 };
		fseek(f, 0, SEEK_END);
		size = ftell(f);
		rewind(f);
		v.parray = SafeArrayCreateVector(VT_UI1, 0, size);
		hr = fread(v.parray->pvData, 1, size, f) == (size_t)size ? cd_set(&d->cd, type, n, &v) : IPRO_E_FILE;
		SafeArrayDestroy(v.parray);
		fclose(f);
		doc_modified(d);
	}
	free(n);
	free(fn);
	return hr;
}

/* ---- the document file ---- */

static void var_write(FILE *f, const VARIANT *v)
{
	int32_t i;
	char *s;
	if (v->vt == VT_R8 || v->vt == VT_R4)
		fprintf(f, "d %.17g", v->vt == VT_R8 ? v->dblVal : v->fltVal);
	else if (v->vt == VT_BOOL)
		fprintf(f, "b %d", v->boolVal);
	else if (variant_int(v, &i))
		fprintf(f, "i %d", i);
	else if ((s = variant_str(v))) {
		fputs("s ", f);
		esc_write(f, s);
		free(s);
	} else if (v->vt == (VT_ARRAY | VT_UI1)) {
		fputs("x ", f);
		for (ULONG k = 0; k < v->parray->rgsabound[0].cElements; k++)
			fprintf(f, "%02x", ((uint8_t *)v->parray->pvData)[k]);
	} else
		fputs("e", f);
}

static void var_read(const char *s, VARIANT *v)
{
	memset(v, 0, sizeof *v);
	if (s[0] == 'd')
		v->vt = VT_R8, v->dblVal = atof(s + 2);
	else if (s[0] == 'b')
		v->vt = VT_BOOL, v->boolVal = (VARIANT_BOOL)atoi(s + 2);
	else if (s[0] == 'i')
		variant_set_int(v, atoi(s + 2));
	else if (s[0] == 's') {
		char *t = esc_read(s + 2);
		variant_set_str(v, t);
		free(t);
	} else if (s[0] == 'x') {
		size_t n = strcspn(s + 2, "\n") / 2;
		unsigned c;
		v->vt = VT_ARRAY | VT_UI1;
		v->parray = SafeArrayCreateVector(VT_UI1, 0, n);
		for (size_t k = 0; k < n && sscanf(s + 2 + 2 * k, "%2x", &c) == 1; k++)
			((uint8_t *)v->parray->pvData)[k] = (uint8_t)c;
	}
}

static void cd_write(FILE *f, CDList *l)
{
	for (int i = 0; i < l->count; i++) {
		fprintf(f, "cd %d ", l->items[i].type);
		esc_write(f, l->items[i].name);
		fputc(' ', f);
		var_write(f, &l->items[i].value);
		fputc('\n', f);
	}
}

static int next_int(const char **s)
{
	int v = 0, n = 0;
	sscanf(*s, " %d%n", &v, &n);
	*s += n;
	return v;
}

static char *next_str(const char **s)
{
	char *t;
	*s += strspn(*s, " ");
	t = esc_read(*s);
	*s += strcspn(*s, " \n");
	if (strcmp(t, "-") == 0)
		t[0] = 0;
	return t;
}

static void cd_read(CDList *l, const char *line)
{
	int32_t type = next_int(&line);
	char *name = next_str(&line);
	VARIANT v;
	var_read(line + strspn(line, " "), &v);
	cd_set(l, type, name, &v);
	VariantClear(&v);
	free(name);
}

static void zone_write(FILE *f, Zone *z)
{
	fprintf(f, "zone %d %d %d %d %d %d %d", z->kind, z->type, z->module, z->filling, z->filter, z->block, z->nrects);
	for (int i = 0; i < z->nrects; i++)
		fprintf(f, " %d %d %d %d", z->rects[i].left, z->rects[i].top, z->rects[i].right, z->rects[i].bottom);
	fputc(' ', f);
	esc_write(f, *z->dict_section ? z->dict_section : "-");
	fputc(' ', f);
	esc_write(f, *z->form_field ? z->form_field : "-");
	for (int i = 0; i < ZF_COUNT; i++)
		fprintf(f, " %d", z->flags[i]);
	fputc('\n', f);
}

static void zone_read(Page *p, const char *line)
{
	int kind = next_int(&line), type = next_int(&line), module = next_int(&line), filling = next_int(&line);
	int filter = next_int(&line), block = next_int(&line), n = next_int(&line);
	Zone *z = NULL;
	for (int i = 0; i < n; i++) {
		IPRORECT r;
		r.left = next_int(&line), r.top = next_int(&line), r.right = next_int(&line), r.bottom = next_int(&line);
		if (!z)
			z = zone_new(p, kind, type, r);
		else {
			z->rects = realloc(z->rects, (z->nrects + 1) * sizeof(IPRORECT));
			z->rects[z->nrects++] = r;
		}
	}
	if (!z)
		return;
	z->module = module, z->filling = filling, z->filter = filter, z->block = block;
	free(z->dict_section);
	z->dict_section = next_str(&line);
	free(z->form_field);
	z->form_field = next_str(&line);
	for (int i = 0; i < ZF_COUNT; i++)
		z->flags[i] = (VARIANT_BOOL)next_int(&line);
}

static HRESULT doc_write(Document *d, const char *file)
{
	FILE *f = fopen(file, "wb");
	if (!f)
		return IPRO_E_FILE;
	fputs("[IproPlus Document]\ntitle ", f);
	esc_write(f, d->title);
	fputc('\n', f);
	settings_write(d, f);
	cd_write(f, &d->cd);
	for (int i = 0; i < doc_page_count(d); i++) {
		Page *p = doc_page(d, i);
		l_uint8 *data = NULL;
		size_t size = 0;
		fprintf(f, "page %d %d %d %d %d %d %d %d ", p->origin_page, p->selected, p->preprocessed, p->pre_rotation,
			p->pre_slope, p->recognized, p->bookmarked, p->frames);
		esc_write(f, *p->origin ? p->origin : "-");
		fputc(' ', f);
		esc_write(f, *p->note ? p->note : "-");
		fputc('\n', f);
		cd_write(f, &p->cd);
		for (int k = 0; k < p->user_zones->count; k++)
			zone_write(f, (Zone *)p->user_zones->items[k]);
		for (int k = 0; k < p->ocr_zones->count; k++)
			zone_write(f, (Zone *)p->ocr_zones->items[k]);
		for (int k = 0; k < p->bg_zones->count; k++)
			zone_write(f, (Zone *)p->bg_zones->items[k]);
		for (int k = 0; k < p->nwords; k++) {
			ocr_word *w = &p->words[k];
			fprintf(f, "word %d %d %d %d %d %d %d ", w->left, w->top, w->right, w->bottom, w->block, w->line,
				w->conf);
			esc_write(f, w->text);
			fputc('\n', f);
		}
		fputs("stats", f);
		for (int k = 0; k < ST_COUNT; k++)
			fprintf(f, " %d", p->stats[k]);
		fputc('\n', f);
		if (pixWriteMem(&data, &size, p->pix, IFF_PNG) == 0) {
			fprintf(f, "image %zu\n", size);
			fwrite(data, 1, size, f);
			fputc('\n', f);
		}
		free(data);
	}
	return fclose(f) == 0 ? S_OK : IPRO_E_FILE;
}

static HRESULT doc_read(Document *d, const char *file)
{
	char line[8192];
	FILE *f = fopen(file, "rb");
	Page *p = NULL;
	if (!f)
		return IPRO_E_FILE;
	if (!fgets(line, sizeof line, f) || strcmp(line, "[IproPlus Document]\n") != 0) {
		fclose(f);
		return IPRO_E_FILE_FORMAT;
	}
	while (doc_page_count(d))
		doc_remove_page(d, doc_page_count(d) - 1);
	cd_clear(&d->cd);
	doc_defaults(d);
	while (fgets(line, sizeof line, f)) {
		int a[7];
		size_t size;
		if (strncmp(line, "title ", 6) == 0) {
			free(d->title);
			d->title = esc_read(line + 6);
		} else if (strncmp(line, "cd ", 3) == 0)
			cd_read(p ? &p->cd : &d->cd, line + 3);
		else if (strncmp(line, "page ", 5) == 0) {
			const char *l = line + 5;
			int32_t origin_page = next_int(&l);
			char *origin;
			for (int k = 0; k < 7; k++)
				a[k] = next_int(&l);
			origin = next_str(&l);
			p = page_new(NULL, origin, origin_page);
			p->selected = (VARIANT_BOOL)a[0], p->preprocessed = (VARIANT_BOOL)a[1];
			p->pre_rotation = a[2], p->pre_slope = a[3];
			p->recognized = (VARIANT_BOOL)a[4], p->bookmarked = (VARIANT_BOOL)a[5], p->frames = a[6];
			free(p->note);
			p->note = next_str(&l);
			free(origin);
		} else if (p && strncmp(line, "zone ", 5) == 0)
			zone_read(p, line + 5);
		else if (p && strncmp(line, "word ", 5) == 0) {
			const char *l = line + 5;
			ocr_word *w;
			char *t;
			p->words = realloc(p->words, (p->nwords + 1) * sizeof(ocr_word));
			w = &p->words[p->nwords++];
			w->left = next_int(&l), w->top = next_int(&l), w->right = next_int(&l), w->bottom = next_int(&l);
			w->block = next_int(&l), w->line = next_int(&l), w->conf = next_int(&l);
			t = next_str(&l);
			snprintf(w->text, sizeof w->text, "%s", t);
			free(t);
		} else if (p && strncmp(line, "stats", 5) == 0) {
			char *s = line + 5;
			for (int k = 0; k < ST_COUNT; k++)
				p->stats[k] = (int32_t)strtol(s, &s, 10);
		} else if (p && sscanf(line, "image %zu", &size) == 1) {
			l_uint8 *data = malloc(size);
			if (fread(data, 1, size, f) == size && (p->pix = pixReadMem(data, size)))
				p->original = pixClone(p->pix);
			free(data);
			if (p->pix)
				doc_insert_page(d, -1, p);
			obj_Release(&p->base);
			p = NULL;
		} else if (!p)
			settings_line(d, line);
	}
	fclose(f);
	if (p)
		obj_Release(&p->base);
	return S_OK;
}

/* FileName and WorkingFileName become file (taken): the Documents' DocumentChanged event when they change */
static void doc_set_file(Document *d, char *file)
{
	char *old = d->file_name;
	d->file_name = file;
	if (d->documents && strcmp(old, file)) {
		BSTR was = bstr(old), now = bstr(file);
		FIRE(d->documents, &IID_IDocumentsEvents, 8, HRESULT (*)(void *, void *, int32_t, BSTR, BSTR), d,
			d->unique_id, was, now);
		SysFreeString(was);
		SysFreeString(now);
	}
	free(old);
}

static HRESULT doc_Save(Document *d, VARIANT name)
{
	char *file = variant_str(&name);
	HRESULT hr;
	if (!file || !*file) {
		free(file);
		file = str_dup(d->file_name);
	}
	if ((hr = *file ? doc_write(d, file) : IPRO_E_PARAMETER) < 0) {
		free(file);
		return hr;
	}
	doc_set_file(d, file);
	d->modified = VARIANT_FALSE;
	FIRE(d, &IID_IDocumentEvents, 1, HRESULT (*)(void *, void *, int32_t), d, d->unique_id);
	return S_OK;
}

static HRESULT doc_Open(Document *d, BSTR name)
{
	char *file = str_of(name);
	HRESULT hr = doc_read(d, file);
	if (hr < 0) {
		free(file);
		return hr;
	}
	doc_set_file(d, file);
	d->modified = VARIANT_FALSE;
	FIRE(d, &IID_IDocumentEvents, 0, HRESULT (*)(void *, void *, int32_t), d, d->unique_id);
	return S_OK;
}

static HRESULT doc_Close(Document *d)
{
	Collection *ds = (Collection *)d->documents;
	int i;
	obj_AddRef(&d->base);
	FIRE(d, &IID_IDocumentEvents, 2, HRESULT (*)(void *, void *, int32_t), d, d->unique_id);
	if (ds && (i = coll_index_of(ds, &d->base)) >= 0) {
		FIRE(ds, &IID_IDocumentsEvents, 2, HRESULT (*)(void *, void *, int32_t), d, d->unique_id);
		d->documents = d->engine = NULL;
		coll_remove_at(ds, i);
	}
	while (doc_page_count(d))
		doc_remove_page(d, doc_page_count(d) - 1);
	obj_Release(&d->base);
	return S_OK;
}

static HRESULT doc_CleanBuffers(Document *d)
{
	for (int i = 0; i < doc_page_count(d); i++) {
		Page *p = doc_page(d, i);
		if (p->original && p->original != p->pix && !d->ival[P_KeepOriginalImage]) {
			pixDestroy(&p->original);
			p->original = pixClone(p->pix);
		}
	}
	return S_OK;
}

static HRESULT doc_EnableUIMode(Document *d, VARIANT_BOOL enable)
{
	VARIANT_BOOL stop = VARIANT_FALSE;
	if (!d->documents)
		return S_OK;
	if (enable && document_wf_busy(d, 0)) {  /* UI mode waits for the document's workflow to end or pause */
		FIRE(d->documents, &IID_IDocumentsEvents, 3, HRESULT (*)(void *, void *, int32_t), d, d->unique_id);
		document_wf_busy(d, 1);
	}
	if (enable)
		FIRE(d->documents, &IID_IDocumentsEvents, 4, HRESULT (*)(void *, void *, int32_t, VARIANT_BOOL *), d,
			d->unique_id, &stop);
	else
		FIRE(d->documents, &IID_IDocumentsEvents, 5, HRESULT (*)(void *, void *, int32_t), d, d->unique_id);
	return S_OK;
}

/* ---- pages: images in, recognition, zones, results out ---- */

static HRESULT doc_LoadImage(Document *d, BSTR file, int32_t pos, int32_t index, void **first)
{
	char *name = str_of(file);
	PIXA *pixa = image_read_pages(name);
	FILE *f = pixa ? NULL : fopen(name, "rb");
	int n = pixa ? pixaGetCount(pixa) : 0;
	HRESULT hr = pixa ? (index >= n ? IPRO_E_PARAMETER : S_OK) : f ? IPRO_E_FILE_FORMAT : IPRO_E_FILE;
	if (f)
		fclose(f);
	if (first)
		*first = NULL;
	if (pos < 0 || pos > doc_page_count(d))
		pos = doc_page_count(d);
	for (int i = 0; hr == S_OK && i < n; i++) {
		Page *p;
		if (index >= 0 && i != index)
			continue;
		p = page_new(pixaGetPix(pixa, i, L_COPY), name, i);
		p->frames = n;
		doc_insert_page(d, pos++, p);
		if (first && !*first)
			obj_out(&p->base, first);
		obj_Release(&p->base);
	}
	pixaDestroy(&pixa);
	free(name);
	return hr;
}

static HRESULT doc_LoadBitmap(Document *d, Object *bitmap, int32_t pos, void **first)
{
	PIX *pix = bitmap ? memory_bitmap_pix(bitmap) : NULL;
	Page *p;
	if (!pix)
		return IPRO_E_PARAMETER;
	p = page_new(pixCopy(NULL, pix), "", 0);
	doc_insert_page(d, pos, p);
	obj_out(&p->base, first);
	obj_Release(&p->base);
	return S_OK;
}

static HRESULT doc_ScanImage(Document *d, Object *scanner, int32_t pos, void **first)
{
	Page *p = NULL;
	HRESULT hr;
	if (!document_scan_image)
		return E_NOTIMPL;
	hr = document_scan_image(d, scanner, pos, &p);
	if (first)
		*first = p;
	return hr;
}

typedef HRESULT (*page_op)(Page *p);

static HRESULT doc_each(Document *d, VARIANT *pages, page_op op)
{
	int *idx, n = pages_of(d, pages, &idx);
	HRESULT hr = n < 0 ? IPRO_E_PARAMETER : S_OK;
	for (int i = 0; hr >= 0 && i < n; i++)
		hr = op(doc_page(d, idx[i]));
	free(idx);
	return hr;
}

/* a template file applied to each of the pages */
static HRESULT doc_each_file(Document *d, VARIANT *pages, BSTR name, HRESULT (*op)(Page *, const char *))
{
	char *file = str_of(name);
	int *idx, n = pages_of(d, pages, &idx);
	HRESULT hr = n < 0 ? IPRO_E_PARAMETER : S_OK;
	for (int i = 0; hr >= 0 && i < n; i++)
		hr = op(doc_page(d, idx[i]), file);
	free(idx);
	free(file);
	return hr;
}

/* ImagePreprocess: the document's Rotation (ROT_AUTO: the turn DetectSkew finds), then its Deskew (DSK_AUTO: the
 * slope DetectSkew finds), then its Conversion (CNV_BW, CNV_GRAY), by the page's Image operations */
HRESULT page_preprocess(Page *p)
{
	Document *d = p->doc;
	Object *img = image_new(p);
	int32_t old = page_state(p), rot = d ? d->ival[P_Rotation] : ROT_NO, slope = 0, found, conv;
	HRESULT hr = S_OK;
	if (rot == ROT_AUTO)
		COM_CALL(img, 3 + 10, HRESULT (*)(void *, int32_t *, int32_t *), &found, &rot);
	if (rot != ROT_NO)
		hr = COM_CALL(img, 3 + 14, HRESULT (*)(void *, int32_t), rot);
	if (hr >= 0 && d && d->ival[P_Deskew] == DSK_AUTO) {
		COM_CALL(img, 3 + 10, HRESULT (*)(void *, int32_t *, int32_t *), &slope, &found);
		if (slope)
			hr = COM_CALL(img, 3 + 11, HRESULT (*)(void *, int32_t), slope);
	}
	conv = d ? d->ival[P_Conversion] : CNV_NO;
	if (hr >= 0 && (conv == CNV_BW || conv == CNV_GRAY))
		hr = COM_CALL(img, 3 + 15, HRESULT (*)(void *, int32_t, int32_t, int32_t, int32_t), conv,
			d->ival[P_Brightness], d->ival[P_BrightnessThreshold], 0);
	obj_Release(img);
	if (hr >= 0)
		p->preprocessed = VARIANT_TRUE, p->pre_rotation = rot, p->pre_slope = slope;
	page_state_changed(p, old);
	return hr;
}

static HRESULT doc_ImagePreprocess(Document *d, VARIANT pages)
{
	return doc_each(d, &pages, page_preprocess);
}

/* a page recognised; with Check on, each word goes to the OnCheck event, whose opinion (CHECKWORDRETURNCODE,
 * 0 impossible to 4 sure, first from the word's confidence) becomes the word's confidence when it changes */
HRESULT doc_recognize_page(Document *d, int index)
{
	Page *p = doc_page(d, index);
	HRESULT hr = page_recognize(p);
	for (int i = 0; hr >= 0 && d->ival[P_Check] && i < p->nwords; i++) {
		ocr_word *w = &p->words[i];
		int32_t was = w->conf / 25, opinion = was;
		BSTR word = bstr(w->text);
		FIRE(d, &IID_IDocumentCheckEvents, 0, HRESULT (*)(void *, void *, int32_t, int32_t, BSTR, int32_t *), d,
			index, w->block, word, &opinion);
		SysFreeString(word);
		if (opinion != was && opinion >= 0 && opinion <= 4)
			w->conf = opinion * 25;
	}
	return hr;
}

/* the OnCanContinue event before each page: a handler answering no stops it there */
static HRESULT doc_Recognize(Document *d, VARIANT pages)
{
	int *idx, n = pages_of(d, &pages, &idx);
	HRESULT hr = n < 0 ? IPRO_E_PARAMETER : S_OK;
	VARIANT_BOOL go = VARIANT_TRUE;
	for (int i = 0; hr >= 0 && i < n; i++) {
		FIRE(d, &IID_IDocumentEvents, 7, HRESULT (*)(void *, void *, int32_t, VARIANT_BOOL *), d, d->unique_id, &go);
		if (!go)
			break;
		hr = doc_recognize_page(d, idx[i]);
	}
	free(idx);
	FIRE(d, &IID_IDocumentEvents, 4, HRESULT (*)(void *, void *, int32_t), d, d->unique_id);
	return hr;
}

/* a preprocess template: its Image operations (pages.c) */
static HRESULT doc_ApplyPreprocessTemplate(Document *d, BSTR name, VARIANT_BOOL embedded, VARIANT pages)
{
	return doc_each_file(d, &pages, name, page_apply_preprocess_template);
}

/* a recognised word is the wanted one, punctuation around it left out */
static int word_is(const char *word, const char *wanted, int matchcase)
{
	size_t len;
	while (ispunct((unsigned char)*word))
		word++;
	for (len = strlen(word); len && ispunct((unsigned char)word[len - 1]); len--)
		;
	return len == strlen(wanted) && (matchcase ? strncmp(word, wanted, len) : strncasecmp(word, wanted, len)) == 0;
}

/* the first word of the list (a string or strings) from that page and word on, with WordEnvLen words each side,
 * as a BSTR (NULL: none); Flags 1: match case */
static HRESULT doc_GetFindText(Document *d, int32_t page, int32_t pos, VARIANT list, int32_t flags, int32_t env,
			       BSTR *out)
{
	BSTR *wanted = list.vt == VT_BSTR ? &list.bstrVal : list.vt == (VT_ARRAY | VT_BSTR) ? list.parray->pvData : NULL;
	int nwanted = list.vt == VT_BSTR ? 1 : wanted ? (int)list.parray->rgsabound[0].cElements : 0;
	*out = NULL;
	if (!nwanted || page < 0 || page >= doc_page_count(d) || pos < 0 || env < 0)
		return IPRO_E_PARAMETER;
	for (; page < doc_page_count(d); page++, pos = 0) {
		Page *p = doc_page(d, page);
		for (; pos < p->nwords; pos++)
			for (int k = 0; k < nwanted; k++) {
				char *w = str_of(wanted[k]), *text;
				int hit = word_is(p->words[pos].text, w, flags & 1);
				free(w);
				if (!hit)
					continue;
				text = str_dup("");
				for (int j = pos > env ? pos - env : 0; j < p->nwords && j <= pos + env; j++) {
					char *t = str_printf("%s%s%s", text, *text ? " " : "", p->words[j].text);
					free(text);
					text = t;
				}
				*out = bstr(text);
				free(text);
				return S_OK;
			}
	}
	return S_OK;
}

static HRESULT doc_LocateZones(Document *d, VARIANT pages)
{
	return doc_each(d, &pages, page_locate_zones);
}

static HRESULT doc_ConvertResults(Document *d, BSTR file, Object *converter, VARIANT pages)
{
	char *name = str_of(file);
	HRESULT hr = convert_results(d, NULL, name, converter, &pages);
	free(name);
	return hr;
}

static HRESULT doc_ProcessPages(Document *d, VARIANT images, BSTR output, Object *converter)
{
	VARIANT all = { .vt = VT_ERROR, .scode = DISP_E_PARAMNOTFOUND };
	HRESULT hr = S_OK;
	int first = doc_page_count(d);
	if (images.vt == VT_BSTR)
		hr = doc_LoadImage(d, images.bstrVal, -1, -1, NULL);
	else if (images.vt == (VT_ARRAY | VT_BSTR))
		for (ULONG i = 0; hr >= 0 && i < images.parray->rgsabound[0].cElements; i++)
			hr = doc_LoadImage(d, ((BSTR *)images.parray->pvData)[i], -1, -1, NULL);
	for (int i = first; hr >= 0 && i < doc_page_count(d); i++)
		hr = doc_recognize_page(d, i);
	if (hr >= 0)
		hr = doc_ConvertResults(d, output, converter, all);
	return hr;
}

static HRESULT doc_SaveImages(Document *d, BSTR file, int32_t format, VARIANT multi, VARIANT range, VARIANT base,
			      VARIANT digits, VARIANT image)
{
	char *name = str_of(file), *dot;
	int *idx, n = pages_of(d, &range, &idx);
	int32_t one_file = 1, first = 1, width = 3, which = II_CURRENT;
	HRESULT hr = n <= 0 ? IPRO_E_PARAMETER : S_OK;
	variant_int(&multi, &one_file);
	variant_int(&base, &first);
	variant_int(&digits, &width);
	variant_int(&image, &which);
	if (one_file && is_tiff_format(format) == 0 && n > 1)
		hr = IPRO_E_PARAMETER;
	dot = strrchr(name, '.');
	for (int i = 0; hr >= 0 && i < n; i++) {
		Page *p = doc_page(d, idx[i]);
		PIX *pix = which == II_ORIGINAL && p->original ? p->original : p->pix;
		if (one_file)
			hr = pix_save(pix, name, format, i > 0);
		else {
			char *each = str_printf("%.*s%0*d%s", dot ? (int)(dot - name) : (int)strlen(name), name, width,
						first + i, dot ? dot : "");
			hr = pix_save(pix, each, format, 0);
			free(each);
		}
	}
	free(idx);
	free(name);
	return hr;
}

static HRESULT doc_ApplyZoneTemplate(Document *d, BSTR name, VARIANT_BOOL embedded, VARIANT pages)
{
	return doc_each_file(d, &pages, name, page_apply_zone_template);
}

static HRESULT doc_ApplyFormTemplate(Document *d, BSTR name, VARIANT_BOOL embedded, VARIANT pages)
{
	int *idx, n = pages_of(d, &pages, &idx);
	char *s = str_of(name);
	HRESULT hr = !page_apply_form_template ? E_NOTIMPL : n < 0 ? IPRO_E_PARAMETER : S_OK;
	for (int i = 0; hr >= 0 && i < n; i++)
		hr = page_apply_form_template(doc_page(d, idx[i]), s, embedded);
	free(idx);
	free(s);
	return hr;
}

VTABLE(document_vtbl, 162)
	SLOT(0, doc_ApplyFormTemplate) SLOT(1, doc_ApplyPreprocessTemplate) SLOT(2, doc_ApplyZoneTemplate) SLOT(3, doc_CDCount) SLOT(4, doc_CDExport) SLOT(5, doc_CDGetData)
	SLOT(6, doc_CDImport) SLOT(7, doc_CDName) SLOT(8, doc_CDNameEx) SLOT(9, doc_CDRemove) SLOT(10, doc_CDSetData)
	SLOT(11, doc_CleanBuffers) SLOT(12, doc_ClearModified) SLOT(13, doc_Close) SLOT(14, doc_ConvertResults)
	SLOT(15, doc_EnableUIMode) SLOT(16, document_execute_workflow) SLOT(17, doc_GetActive) SLOT(18, doc_GetActivePage)
	SLOT(19, doc_GetAutoZoning_Column) SLOT(20, doc_GetAutoZoning_Form) SLOT(21, doc_GetAutoZoning_Graphics)
	SLOT(22, doc_GetAutoZoning_Table) SLOT(23, doc_GetBarcodeTypes) SLOT(24, doc_GetBinarization) SLOT(25, doc_GetBrightness)
	SLOT(26, doc_GetBrightnessThreshold) SLOT(27, doc_GetCheck) SLOT(28, doc_GetConversion)
	SLOT(29, doc_GetCorrection) SLOT(30, doc_GetDecompMethod) SLOT(31, doc_GetDefaultFillingMethod)
	SLOT(32, doc_GetDefaultRecognitionModule) SLOT(33, doc_GetDeskew) SLOT(34, doc_GetDespeckleMode)
	SLOT(35, doc_GetDocumentProperty) SLOT(36, doc_GetDownSample) SLOT(37, doc_GetDropoutColorWeights)
	SLOT(38, doc_GetEngine) SLOT(39, doc_GetFaxCorrection) SLOT(40, doc_GetFileName) SLOT(41, doc_GetFilter)
	SLOT(42, doc_GetFilterPlus) SLOT(43, doc_GetFindBarZones) SLOT(44, doc_GetFindText) SLOT(45, doc_GetHNRBoxHeight)
	SLOT(46, doc_GetHNRBoxSpace) SLOT(47, doc_GetHNRBoxWidth) SLOT(48, doc_GetHNRSpaceIncluded)
	SLOT(49, doc_GetHNRStyle) SLOT(50, doc_GetInversion) SLOT(51, doc_GetKeepOCRImage)
	SLOT(52, doc_GetKeepOriginalImage) SLOT(53, doc_GetLanguagePlus) SLOT(54, doc_GetLegalPleading)
	SLOT(55, doc_GetLookForHeaderFooter) SLOT(56, doc_GetLookForHyperlinks) SLOT(57, doc_GetMORFax)
	SLOT(58, doc_GetMissingSymbol) SLOT(59, doc_GetModified) SLOT(60, doc_GetNongriddedTableDetect)
	SLOT(61, doc_GetOCRThreadCount) SLOT(62, doc_GetOMRFill) SLOT(63, doc_GetOMRFrame)
	SLOT(64, doc_GetOMRSensitivity) SLOT(65, doc_GetPages) SLOT(66, doc_GetPreprocessTemplate) SLOT(67, doc_GetRecognitionLanguages)
	SLOT(68, doc_GetRejectionSymbol) SLOT(69, doc_GetResEnhancement) SLOT(70, doc_GetRetainColors)
	SLOT(71, doc_GetRotation) SLOT(72, doc_GetSettingManager) SLOT(73, doc_GetSingleLanguageDetection) SLOT(74, doc_GetSlope)
	SLOT(75, doc_GetSpellLanguage) SLOT(76, doc_GetStatistics) SLOT(77, doc_GetThumbnailImgInfo)
	SLOT(78, doc_GetTitle) SLOT(79, doc_GetTradeOff) SLOT(80, doc_GetTrainingData) SLOT(81, doc_GetUILang)
	SLOT(82, doc_GetUniqueID) SLOT(83, doc_GetUserDictionary) SLOT(84, doc_GetVerticalDictionaries) SLOT(85, doc_GetWFHandler) SLOT(86, doc_GetWindowHandle)
	SLOT(87, doc_GetWorkingFileName) SLOT(88, doc_GetZoneTemplate) SLOT(89, doc_GetZoningFlags)
	SLOT(90, doc_ImagePreprocess) SLOT(91, doc_LoadBitmap) SLOT(92, doc_LoadImage) SLOT(93, doc_LoadSettings)
	SLOT(94, doc_LocateZones) SLOT(95, doc_Open) SLOT(96, doc_ProcessPages) SLOT(97, doc_Recognize)
	SLOT(98, doc_Save) SLOT(99, doc_SaveImages) SLOT(100, doc_SaveSettings) SLOT(101, doc_ScanImage)
	SLOT(102, doc_SetActive) SLOT(103, doc_SetAutoZoning_Column) SLOT(104, doc_SetAutoZoning_Form)
	SLOT(105, doc_SetAutoZoning_Graphics) SLOT(106, doc_SetAutoZoning_Table) SLOT(107, doc_SetBinarization)
	SLOT(108, doc_SetBrightness) SLOT(109, doc_SetBrightnessThreshold) SLOT(110, doc_SetCheck)
	SLOT(111, doc_SetConversion) SLOT(112, doc_SetCorrection) SLOT(113, doc_SetDecompMethod)
	SLOT(114, doc_SetDefaultFillingMethod) SLOT(115, doc_SetDefaultRecognitionModule) SLOT(116, doc_SetDefaults)
	SLOT(117, doc_SetDeskew) SLOT(118, doc_SetDespeckleMode) SLOT(119, doc_SetDocumentProperty)
	SLOT(120, doc_SetDownSample) SLOT(121, doc_SetDropoutColorWeights) SLOT(122, doc_SetFaxCorrection)
	SLOT(123, doc_SetFilter) SLOT(124, doc_SetFilterPlus) SLOT(125, doc_SetFindBarZones)
	SLOT(126, doc_SetHNRBoxHeight) SLOT(127, doc_SetHNRBoxSpace) SLOT(128, doc_SetHNRBoxWidth)
	SLOT(129, doc_SetHNRSpaceIncluded) SLOT(130, doc_SetHNRStyle) SLOT(131, doc_SetInversion)
	SLOT(132, doc_SetKeepOCRImage) SLOT(133, doc_SetKeepOriginalImage) SLOT(134, doc_SetLanguagePlus)
	SLOT(135, doc_SetLegalPleading) SLOT(136, doc_SetLookForHeaderFooter) SLOT(137, doc_SetLookForHyperlinks)
	SLOT(138, doc_SetMORFax) SLOT(139, doc_SetMissingSymbol) SLOT(140, doc_SetNongriddedTableDetect)
	SLOT(141, doc_SetOCRThreadCount) SLOT(142, doc_SetOMRFill) SLOT(143, doc_SetOMRFrame)
	SLOT(144, doc_SetOMRSensitivity) SLOT(145, doc_SetPreprocessTemplate) SLOT(146, doc_SetRejectionSymbol)
	SLOT(147, doc_SetResEnhancement) SLOT(148, doc_SetRetainColors) SLOT(149, doc_SetRotation)
	SLOT(150, doc_SetSingleLanguageDetection) SLOT(151, doc_SetSlope) SLOT(152, doc_SetSpellLanguage)
	SLOT(153, doc_SetThumbnailImgInfo) SLOT(154, doc_SetTitle) SLOT(155, doc_SetTradeOff)
	SLOT(156, doc_SetTrainingData) SLOT(157, doc_SetUILang) SLOT(158, doc_SetUserDictionary)
	SLOT(159, doc_SetWindowHandle) SLOT(160, doc_SetZoneTemplate) SLOT(161, doc_SetZoningFlags)
VTABLE_END
static const ClassInfo document_class = { "Document", document_vtbl, 162, doc_destroy,
	{ &IID_IDocumentEvents, &IID_IDocumentCheckEvents } };

/* ---- Documents ---- */

static void documents_destroy(Object *o)
{
	Collection *ds = (Collection *)o;
	for (int i = 0; i < ds->count; i++)
		((Document *)ds->items[i])->documents = ((Document *)ds->items[i])->engine = NULL;
	coll_destroy(o);
}

static HRESULT documents_Add(Documents *ds, void **out)
{
	Document *d = doc_new();
	d->engine = ds->c.engine;
	d->documents = &ds->c.base;
	coll_add(&ds->c, &d->base);
	obj_Release(&d->base);
	FIRE(ds, &IID_IDocumentsEvents, 0, HRESULT (*)(void *, void *, int32_t), d, d->unique_id);
	return obj_out(&d->base, out);
}

static HRESULT documents_Remove(Documents *ds, VARIANT item)
{
	int i = coll_find(&ds->c, &item, &document_class);
	Document *d;
	if (i < 0)
		return IPRO_E_NOT_FOUND;
	d = (Document *)ds->c.items[i];
	obj_AddRef(&d->base);
	d->documents = d->engine = NULL;
	coll_remove_at(&ds->c, i);
	FIRE(ds, &IID_IDocumentsEvents, 1, HRESULT (*)(void *, void *, int32_t), d, d->unique_id);
	obj_Release(&d->base);
	return S_OK;
}

ITEM_BY_UNIQUE_ID(documents, Documents, int32_t, &o->c, Document, unique_id)

GET_SET_SLOTS(documents, Documents, ActiveDocumentMode, int32_t, mode)

VTABLE(documents_vtbl, 9)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, documents_Add)
	SLOT(4, documents_Remove) SLOT(5, coll_GetEngine) SLOT(6, documents_GetActiveDocumentMode)
	SLOT(7, documents_SetActiveDocumentMode) SLOT(8, documents_ItemByUniqueID)
VTABLE_END
static const ClassInfo documents_class = { "Documents", documents_vtbl, 9, documents_destroy,
	{ &IID_IDocumentsEvents } };

Object *documents_new(Object *engine)
{
	Documents *ds = obj_new_owned(sizeof(Documents), &documents_class, engine);
	ds->c.engine = engine;
	return &ds->c.base;
}
