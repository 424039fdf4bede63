/* Stand-in for the native IproPlus engine: WFHandler, WFDescInfo, WFProcInfo, WFProgress, WFInfoTags, WFInfoTag,
 * WFSteps, WFStep, WFObjects and WFObject. A workflow's steps are the engine's own operations on the
 * handler's document: load its input image files, recognise the pages, convert them to its output files.
 * A workflow file is text:
 *   Workflow\t<friendly name>
 *   step\t<step CLSID>
 *   input\t<image file>\t<page indexes, comma separated; empty: all>
 *   output\t<file>\t<converter name>
 * Stop and Pause take effect between steps (Stop also between pages): a stopped run ends ready (WFEXEC_READY),
 * a paused one goes on from its next step at the next StartWorkflow. */
#include <ctype.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include "page.h"

static const IID IID_IWFHandlerEvents = { 0x82B59C18, 0xB198, 0x4A4E, { 0x96, 0x0D, 0x97, 0x8E, 0xE3, 0xD6, 0xDA, 0x25 } };
static const IID IID_IWFProgressEvents = { 0x0EB3DA6D, 0x2CEA, 0x4170, { 0x9C, 0x74, 0x4B, 0xA5, 0x46, 0xA9, 0xED, 0xC6 } };
static const IID IID_IWFStepProgressEvents =
	{ 0xD567AD3B, 0x67A7, 0x4C47, { 0xAC, 0x6E, 0xE1, 0xE9, 0x00, 0xBB, 0x5A, 0x30 } };

/* the Document slots the steps use (the order of the Document wrapper's vtable) */
#define DOC_LOAD_IMAGE 92
/* the Engine slot that hands out its Converters */
#define ENGINE_GET_CONVERTERS 12

/* the steps the engine has, by WFSTEP_TYPE: load, recognise, export; then its objects: input and output files */
static const char *const clsids[] = { "{6F1D3A20-5B7C-4E8A-9D21-3C4B5A6E7F01}",
	"{6F1D3A20-5B7C-4E8A-9D21-3C4B5A6E7F02}", "{6F1D3A20-5B7C-4E8A-9D21-3C4B5A6E7F03}",
	"{6F1D3A20-5B7C-4E8A-9D21-3C4B5A6E7F11}", "{6F1D3A20-5B7C-4E8A-9D21-3C4B5A6E7F12}" };
#define NKINDS 3

typedef struct {
	Object base;
	int32_t type;                 /* WFSTEP_TYPE */
	int32_t ui;                   /* UIStepIntervention's mode: interactive when not 0 */
} Step;

enum { OBJ_INPUT, OBJ_OUTPUT, OBJ_PAGE };  /* OBJ_PAGE: a page of the document, by its unique ID in pages[0] */

typedef struct {
	Object base;
	int kind;
	char *file, *converter;       /* converter: outputs */
	int32_t *pages;               /* inputs: page indexes in the file, NULL: all */
	int npages;
} WFObject;

typedef struct {
	Object base;
	char *text, *token;
	int32_t code, severity, unique_id;
	Object *object, *step;        /* may be NULL */
} InfoTag;

typedef struct {
	Object base;
	Document *doc;                /* the handler's document, NULL for the engine's descriptions */
	char *friendly, *file;
	int32_t origin;
	Collection *steps, *objects, *tags;
	int32_t *page_ids, *page_steps;  /* the pages the last run processed, and the last step on each */
	int npages;
	CDList cd;                    /* meta data (type 0) and workflow parameters (type 1) */
} Desc;

typedef struct Handler Handler;

typedef struct {
	Object base;
	Handler *h;
	int32_t state, step;          /* step: the running step, -1 */
} ProcInfo;

struct Handler {
	Object base;
	Document *doc;
	Desc *desc;
	Object *progress;
	ProcInfo *proc;
	VARIANT_BOOL running;         /* from start to end, paused or not */
	volatile int stop, pause, paused;
	int32_t next, option;         /* next: the step the run goes on with */
	void *window;
	pthread_t thread;             /* the run's */
	CDList temp;                  /* temporary parameters (type 0) */
};

/* ---- WFStep, WFObject, WFSteps, WFObjects, WFInfoTag(s) ---- */

VTABLE(step_vtbl, 0)
VTABLE_END
static const ClassInfo step_class = { "WFStep", step_vtbl, 0, NULL, { NULL } };

static void object_destroy(Object *o)
{
	WFObject *w = (WFObject *)o;
	free(w->file);
	free(w->converter);
	free(w->pages);
}

VTABLE(object_vtbl, 0)
VTABLE_END
static const ClassInfo object_class = { "WFObject", object_vtbl, 0, object_destroy, { NULL } };

VTABLE(steps_vtbl, 0)
VTABLE_END
static const ClassInfo steps_class = { "WFSteps", steps_vtbl, 0, coll_destroy, { NULL } };

VTABLE(objects_vtbl, 0)
VTABLE_END
static const ClassInfo objects_class = { "WFObjects", objects_vtbl, 0, coll_destroy, { NULL } };

static void tag_destroy(Object *o)
{
	free(((InfoTag *)o)->text);
	free(((InfoTag *)o)->token);
}

GET_STR_SLOT(tag, InfoTag, InfoText, o->text)
GET_STR_SLOT(tag, InfoTag, InfoToken, o->token)
GET_SLOT(tag, InfoTag, Code, int32_t, o->code)
GET_SLOT(tag, InfoTag, Severity, int32_t, o->severity)
GET_SLOT(tag, InfoTag, UniqueID, int32_t, o->unique_id)
GET_OBJ_SLOT(tag, InfoTag, WFObject, o->object)
GET_OBJ_SLOT(tag, InfoTag, WFStep, o->step)

VTABLE(tag_vtbl, 7)
	SLOT(0, tag_GetInfoText) SLOT(1, tag_GetInfoToken) SLOT(2, tag_GetCode) SLOT(3, tag_GetSeverity)
	SLOT(4, tag_GetUniqueID) SLOT(5, tag_GetWFObject) SLOT(6, tag_GetWFStep)
VTABLE_END
static const ClassInfo tag_class = { "WFInfoTag", tag_vtbl, 7, tag_destroy, { NULL } };

VTABLE(tags_vtbl, 3)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count)
VTABLE_END
static const ClassInfo tags_class = { "WFInfoTags", tags_vtbl, 3, coll_destroy, { NULL } };

/* ---- WFDescInfo ---- */

static void desc_destroy(Object *o)
{
	Desc *d = (Desc *)o;
	free(d->friendly);
	free(d->file);
	free(d->page_ids);
	free(d->page_steps);
	cd_clear(&d->cd);
}

static Step *step_new(Desc *d, int32_t type)
{
	Step *s = obj_new_owned(sizeof(Step), &step_class, &d->base);
	s->type = type;
	coll_add(d->steps, &s->base);
	return s;
}

static WFObject *object_new(Desc *d, int kind, const char *file, const char *converter)
{
	WFObject *w = obj_new_owned(sizeof(WFObject), &object_class, &d->base);
	w->kind = kind;
	w->file = str_dup(file);
	w->converter = converter ? str_dup(converter) : NULL;
	coll_add(d->objects, &w->base);
	return w;
}

static int clsid_index(const char *clsid)
{
	for (int i = 0; i < (int)(sizeof clsids / sizeof clsids[0]); i++)
		if (strcmp(clsids[i], clsid) == 0)
			return i;
	return -1;
}

static int bstr_clsid(BSTR clsid)
{
	char *s = str_of(clsid);
	int i = clsid_index(s);
	free(s);
	return i;
}

/* parameters and meta data: named values of a CDList */
static HRESULT param_set(CDList *l, int32_t type, BSTR name, VARIANT *v)
{
	char *n = str_of(name);
	HRESULT hr = cd_set(l, type, n, v);
	free(n);
	return hr;
}

static HRESULT param_get(CDList *l, int32_t type, BSTR name, VARIANT *v)
{
	char *n = str_of(name);
	CDItem *it = cd_find(l, type, n);
	free(n);
	memset(v, 0, sizeof *v);
	return it ? VariantCopy(v, &it->value) : IPRO_E_NOT_FOUND;
}

GET_STR_SLOT(desc, Desc, FriendlyName, o->friendly)

static HRESULT desc_SetFriendlyName(Desc *d, BSTR value)
{
	free(d->friendly);
	d->friendly = str_of(value);
	return S_OK;
}

GET_STR_SLOT(desc, Desc, FileName, o->file)
GET_SLOT(desc, Desc, Origin, int32_t, o->origin)
GET_SLOT(desc, Desc, StepCount, int32_t, o->steps->count)

static int desc_page_step(Desc *d, int32_t unique_id)
{
	for (int i = 0; i < d->npages; i++)
		if (d->page_ids[i] == unique_id)
			return d->page_steps[i];
	return -1;
}

static HRESULT desc_PageInWF(Desc *d, int32_t index, VARIANT_BOOL *out)
{
	if (!d->doc || index < 0 || index >= doc_page_count(d->doc))
		return IPRO_E_PARAMETER;
	*out = desc_page_step(d, doc_page(d->doc, index)->unique_id) >= 0 ? VARIANT_TRUE : VARIANT_FALSE;
	return S_OK;
}

static HRESULT desc_QueryStepInfo(Desc *d, int32_t index, VARIANT_BOOL *interactive, BSTR *iid, int32_t *type)
{
	Step *s;
	*iid = NULL;
	if (index < 0 || index >= d->steps->count)
		return IPRO_E_NOT_FOUND;
	s = (Step *)d->steps->items[index];
	*interactive = s->ui ? VARIANT_TRUE : VARIANT_FALSE;
	*type = s->type;
	return out_bstr(clsids[s->type], iid);
}

static HRESULT desc_QueryInfoTagsSeverity(Desc *d, int32_t *out)
{
	*out = WFS_INFO;
	for (int i = 0; i < d->tags->count; i++)
		if (((InfoTag *)d->tags->items[i])->severity > *out)
			*out = ((InfoTag *)d->tags->items[i])->severity;
	return S_OK;
}

GET_OBJ_SLOT(desc, Desc, WFSteps, &o->steps->base)
GET_OBJ_SLOT(desc, Desc, WFObjects, &o->objects->base)
GET_OBJ_SLOT(desc, Desc, WFInfoTags, &o->tags->base)

static HRESULT desc_GetAvailableWFStepCLSIDs(Desc *d, SAFEARRAY **out)
{
	*out = SafeArrayCreateVector(VT_BSTR, 0, NKINDS);
	for (int i = 0; i < NKINDS; i++)
		((BSTR *)(*out)->pvData)[i] = bstr(clsids[i]);
	return S_OK;
}

static HRESULT desc_AddWFStep(Desc *d, BSTR clsid, void **out)
{
	int type = bstr_clsid(clsid);
	*out = NULL;
	return type < 0 || type >= NKINDS ? IPRO_E_PARAMETER : obj_out(&step_new(d, type)->base, out);
}

static HRESULT desc_AddWFObject(Desc *d, BSTR clsid, void **out)
{
	int kind = bstr_clsid(clsid) - NKINDS;
	*out = NULL;
	return kind < OBJ_INPUT || kind > OBJ_OUTPUT ? IPRO_E_PARAMETER : obj_out(&object_new(d, kind, "", "")->base, out);
}

static HRESULT desc_PageInWFByID(Desc *d, int32_t unique_id, VARIANT_BOOL *out)
{
	*out = desc_page_step(d, unique_id) >= 0 ? VARIANT_TRUE : VARIANT_FALSE;
	return S_OK;
}

static HRESULT desc_SetMetaData(Desc *d, BSTR name, VARIANT v)
{
	return param_set(&d->cd, 0, name, &v);
}

static HRESULT desc_GetMetaData(Desc *d, BSTR name, VARIANT *v)
{
	return param_get(&d->cd, 0, name, v);
}

static HRESULT desc_QueryWFParam(Desc *d, BSTR name, VARIANT *v)
{
	return param_get(&d->cd, 1, name, v);
}

/* Code 39: the bars (5, two wide) of 1-9 and 0, each group of ten with its one wide space at S2, S3, S4, S1 */
static const char c39[] = "1234567890ABCDEFGHIJKLMNOPQRSTUVWXYZ-. *";
static const uint8_t c39_bars[] = { 0x11, 0x09, 0x18, 0x05, 0x14, 0x0C, 0x03, 0x12, 0x0A, 0x06 };

/* the workflow's barcode: its friendly name in Code 39 on a page, NULL for a name Code 39 can't carry */
static PIX *barcode(Desc *d)
{
	int n = strlen(d->friendly), x = 50;
	PIX *pix = n ? pixCreate(100 + (n + 2) * 32, 200, 1) : NULL;
	for (int i = -1; pix && i <= n; i++) {
		const char *c = strchr(c39, i < 0 || i == n ? '*' : toupper((unsigned char)d->friendly[i]));
		int k = c ? c - c39 : 39;
		if (k == 39 && i >= 0 && i < n) {
			pixDestroy(&pix);
			break;
		}
		for (int e = 0; e < 9; e++) {   /* bar, space, bar ... bar: narrow 2, wide 6 pixels */
			int w = (e % 2 ? e / 2 == (k / 10 + 1) % 4 : (c39_bars[k % 10] >> (4 - e / 2)) & 1) ? 6 : 2;
			if (e % 2 == 0)
				pixRasterop(pix, x, 50, w, 100, PIX_SET, NULL, 0, 0);
			x += w;
		}
		x += 2;
	}
	return pix;
}

static HRESULT desc_GetBarcodeCompatible(Desc *d, VARIANT_BOOL *out)
{
	PIX *pix = barcode(d);
	*out = pix ? VARIANT_TRUE : VARIANT_FALSE;
	pixDestroy(&pix);
	return S_OK;
}

/* into the file (named after the workflow when empty), in the format of its extension */
static HRESULT desc_SaveBarcode(Desc *d, BSTR *file)
{
	PIX *pix = barcode(d);
	char *name = str_of(*file);
	HRESULT hr = !pix ? IPRO_E_PARAMETER : S_OK;
	if (pix && !*name) {
		free(name);
		name = str_printf("%s.png", d->friendly);
		SysFreeString(*file);
		*file = bstr(name);
	}
	if (pix && pixWriteImpliedFormat(name, pix, 0, 0))
		hr = IPRO_E_FILE;
	pixDestroy(&pix);
	free(name);
	return hr;
}

/* the printer, a device these machines lack: the stand-in's printed page is a PNG file in the temporary folder */
static HRESULT desc_PrintBarcode(Desc *d)
{
	char *name = str_printf("%s/%s (printed).png", getenv("TMPDIR") ? getenv("TMPDIR") : "/tmp", d->friendly);
	BSTR file = bstr(name);
	HRESULT hr = desc_SaveBarcode(d, &file);
	SysFreeString(file);
	free(name);
	return hr;
}

static HRESULT desc_save(Desc *d, const char *file)
{
	FILE *f = fopen(file, "w");
	if (!f)
		return IPRO_E_FILE;
	fprintf(f, "Workflow\t%s\n", d->friendly);
	for (int i = 0; i < d->steps->count; i++)
		fprintf(f, "step\t%s\n", clsids[((Step *)d->steps->items[i])->type]);
	for (int i = 0; i < d->objects->count; i++) {
		WFObject *w = (WFObject *)d->objects->items[i];
		if (w->kind == OBJ_INPUT) {
			fprintf(f, "input\t%s\t", w->file);
			for (int k = 0; k < w->npages; k++)
				fprintf(f, "%s%d", k ? "," : "", w->pages[k]);
			fputc('\n', f);
		} else if (w->kind == OBJ_OUTPUT)
			fprintf(f, "output\t%s\t%s\n", w->file, w->converter);
	}
	fclose(f);
	free(d->file);
	d->file = str_dup(file);
	return S_OK;
}

static HRESULT desc_Save(Desc *d, BSTR file, BSTR friendly)
{
	char *name = str_of(file);
	HRESULT hr;
	free(d->friendly);
	d->friendly = str_of(friendly);
	hr = desc_save(d, name);
	free(name);
	return hr;
}

VTABLE(desc_vtbl, 23)
	SLOT(0, desc_GetFriendlyName) SLOT(1, desc_SetFriendlyName) SLOT(2, desc_GetFileName) SLOT(3, desc_GetOrigin)
	SLOT(4, desc_GetStepCount) SLOT(5, desc_PageInWF) SLOT(6, desc_GetBarcodeCompatible) SLOT(7, desc_SetMetaData)
	SLOT(8, desc_GetMetaData) SLOT(9, desc_QueryWFParam) SLOT(10, desc_QueryStepInfo) SLOT(11, desc_PrintBarcode)
	SLOT(12, desc_SaveBarcode) SLOT(13, desc_QueryInfoTagsSeverity) SLOT(14, desc_PageInWFByID)
	SLOT(15, desc_GetWFSteps) SLOT(16, desc_GetWFObjects) SLOT(17, desc_GetWFInfoTags)
	SLOT(18, desc_GetAvailableWFStepCLSIDs) SLOT(19, desc_AddWFStep) SLOT(20, desc_AddWFObject) SLOT(21, desc_Save)
VTABLE_END
static const ClassInfo desc_class = { "WFDescInfo", desc_vtbl, 23, desc_destroy, { NULL } };

/* a new description owned by the engine or (doc given) by the handler's document */
static Desc *desc_new(Object *owner, Document *doc)
{
	Desc *d = obj_new_owned(sizeof(Desc), &desc_class, owner);
	d->doc = doc;
	d->friendly = str_dup("");
	d->file = str_dup("");
	d->origin = WFORIGIN_NEW;
	d->steps = obj_new_owned(sizeof(Collection), &steps_class, owner);
	d->objects = obj_new_owned(sizeof(Collection), &objects_class, owner);
	d->tags = obj_new_owned(sizeof(Collection), &tags_class, owner);
	return d;
}

static HRESULT desc_load(Desc *d, const char *file)
{
	FILE *f = fopen(file, "r");
	char line[4096], *a, *b;
	if (!f)
		return IPRO_E_FILE;
	if (!fgets(line, sizeof line, f) || strncmp(line, "Workflow\t", 9) != 0) {
		fclose(f);
		return IPRO_E_FILE_FORMAT;
	}
	line[strcspn(line, "\n")] = 0;
	free(d->friendly);
	d->friendly = str_dup(line + 9);
	while (fgets(line, sizeof line, f)) {
		line[strcspn(line, "\n")] = 0;
		if (!(a = strchr(line, '\t')))
			continue;
		*a++ = 0;
		if ((b = strchr(a, '\t')))
			*b++ = 0;
		if (strcmp(line, "step") == 0 && clsid_index(a) >= 0 && clsid_index(a) < NKINDS)
			step_new(d, clsid_index(a));
		else if (strcmp(line, "input") == 0) {
			WFObject *w = object_new(d, OBJ_INPUT, a, NULL);
			for (char *s = b ? strtok(b, ",") : NULL; s; s = strtok(NULL, ",")) {
				w->pages = realloc(w->pages, (w->npages + 1) * sizeof(int32_t));
				w->pages[w->npages++] = atoi(s);
			}
		} else if (strcmp(line, "output") == 0)
			object_new(d, OBJ_OUTPUT, a, b ? b : "");
	}
	fclose(f);
	free(d->file);
	d->file = str_dup(file);
	d->origin = WFORIGIN_FILE;
	return S_OK;
}

/* Engine.GetWFFileInfo and Engine.GetEmptyWFInfo */
Object *wf_desc_info_new(Object *engine, const char *file_name)
{
	Desc *d = desc_new(engine, NULL);
	if (file_name && desc_load(d, file_name) < 0)
		return NULL;
	return &d->base;
}

/* ---- WFProgress, WFProcInfo ---- */

VTABLE(progress_vtbl, 0)
VTABLE_END
static const ClassInfo progress_class = { "WFProgress", progress_vtbl, 0, NULL,
	{ &IID_IWFProgressEvents, &IID_IWFStepProgressEvents } };

/* the index in the document of the page of that unique ID, or -1 */
static int page_of_id(Document *doc, int32_t unique_id)
{
	for (int i = 0; i < doc_page_count(doc); i++)
		if (doc_page(doc, i)->unique_id == unique_id)
			return i;
	return -1;
}

static HRESULT proc_page(ProcInfo *p, int32_t index, Page **page)
{
	*page = index >= 0 && index < doc_page_count(p->h->doc) ? doc_page(p->h->doc, index) : NULL;
	return *page ? S_OK : IPRO_E_PARAMETER;
}

static HRESULT proc_PageBusy(ProcInfo *p, int32_t index, VARIANT_BOOL *out)
{
	Page *page;
	HRESULT hr = proc_page(p, index, &page);
	*out = hr == S_OK && p->state == WFEXEC_RUNNING && desc_page_step(p->h->desc, page->unique_id) >= 0
		? VARIANT_TRUE : VARIANT_FALSE;
	return hr;
}

static HRESULT proc_WFStepBusy(ProcInfo *p, int32_t index, VARIANT_BOOL *out)
{
	*out = p->state == WFEXEC_RUNNING && p->step == index ? VARIANT_TRUE : VARIANT_FALSE;
	return S_OK;
}

static HRESULT proc_PageProcType(ProcInfo *p, int32_t index, VARIANT *type, int32_t *step)
{
	Page *page;
	HRESULT hr = proc_page(p, index, &page);
	memset(type, 0, sizeof *type);
	*step = hr == S_OK ? desc_page_step(p->h->desc, page->unique_id) : -1;
	if (*step >= 0)
		variant_set_int(type, ((Step *)p->h->desc->steps->items[*step])->type);
	return hr;
}

GET_SLOT(proc, ProcInfo, WFExecState, int32_t, o->state)

static HRESULT proc_PageBusyByID(ProcInfo *p, int32_t unique_id, VARIANT_BOOL *out)
{
	return proc_PageBusy(p, page_of_id(p->h->doc, unique_id), out);
}

static HRESULT proc_PageProcTypeByID(ProcInfo *p, int32_t unique_id, VARIANT *type, int32_t *step)
{
	return proc_PageProcType(p, page_of_id(p->h->doc, unique_id), type, step);
}

/* the running step, NULL */
static Step *proc_step(ProcInfo *p)
{
	return p->state == WFEXEC_RUNNING && p->step >= 0 ? (Step *)p->h->desc->steps->items[p->step] : NULL;
}

static HRESULT proc_ActiveUIStep(ProcInfo *p, int32_t index, VARIANT_BOOL *out)
{
	Step *s = proc_step(p);
	*out = s && s->ui && p->step == index ? VARIANT_TRUE : VARIANT_FALSE;
	return S_OK;
}

static HRESULT proc_IsWFStepBusyEx(ProcInfo *p, BSTR clsid, BSTR iid, int32_t type, VARIANT_BOOL *out)
{
	Step *s = proc_step(p);
	if (type < 0 || type >= NKINDS)
		return IPRO_E_PARAMETER;
	*out = s && s->type == type && bstr_clsid(clsid) == type ? VARIANT_TRUE : VARIANT_FALSE;
	return S_OK;
}

/* the document index of the run's page at that position */
static HRESULT proc_QueryNewDocPage(ProcInfo *p, int32_t position, int32_t *index)
{
	Desc *d = p->h->desc;
	*index = position >= 0 && position < d->npages ? page_of_id(p->h->doc, d->page_ids[position]) : -1;
	return *index < 0 ? IPRO_E_PARAMETER : S_OK;
}

VTABLE(proc_vtbl, 9)
	SLOT(0, proc_PageBusy) SLOT(1, proc_WFStepBusy) SLOT(2, proc_PageProcType) SLOT(3, proc_ActiveUIStep)
	SLOT(4, proc_GetWFExecState) SLOT(5, proc_IsWFStepBusyEx) SLOT(6, proc_QueryNewDocPage)
	SLOT(7, proc_PageBusyByID) SLOT(8, proc_PageProcTypeByID)
VTABLE_END
static const ClassInfo proc_class = { "WFProcInfo", proc_vtbl, 9, NULL, { NULL } };

/* ---- running a workflow ---- */

typedef HRESULT (*HandlerEventFn)(void *, Handler *);
typedef HRESULT (*HandlerIntEventFn)(void *, Handler *, int32_t);

static void set_state(Handler *h, int32_t state)
{
	h->proc->state = state;
	FIRE(h, &IID_IWFHandlerEvents, 6, HandlerIntEventFn, h, state);
}

/* the run's end: its state, the WorkflowEnd event */
static void finish(Handler *h, int32_t state)
{
	h->running = VARIANT_FALSE;
	h->stop = h->pause = h->paused = h->next = 0;
	set_state(h, state);
	FIRE(h, &IID_IWFHandlerEvents, 1, HandlerEventFn, h);
}

/* until the run ends or pauses, unless asked from the run's own thread */
static void wait_run(Handler *h)
{
	while (h->running && !h->paused && !pthread_equal(h->thread, pthread_self()))
		usleep(1000);
}

static void info(Handler *h, int32_t severity, int32_t code, const char *token, Object *object, Object *step,
		char *text)
{
	InfoTag *t = obj_new_owned(sizeof(InfoTag), &tag_class, &h->base);
	t->text = text;
	t->token = str_dup(token);
	t->code = code;
	t->severity = severity;
	t->unique_id = next_unique_id();
	t->object = object;
	t->step = step;
	coll_add(h->desc->tags, &t->base);
	FIRE(h, &IID_IWFHandlerEvents, 2, HRESULT (*)(void *, Handler *, int32_t, InfoTag *), h, severity, t);
}

static void step_state(Handler *h, int32_t step, int32_t state)
{
	FIRE(h->progress, &IID_IWFStepProgressEvents, 1, HRESULT (*)(void *, Handler *, int32_t, int32_t), h, step,
		state);
}

static void mark_page(Desc *d, Page *p, int32_t step)
{
	for (int i = 0; i < d->npages; i++)
		if (d->page_ids[i] == p->unique_id) {
			d->page_steps[i] = step;
			return;
		}
	d->page_ids = realloc(d->page_ids, (d->npages + 1) * sizeof(int32_t));
	d->page_steps = realloc(d->page_steps, (d->npages + 1) * sizeof(int32_t));
	d->page_ids[d->npages] = p->unique_id;
	d->page_steps[d->npages++] = step;
}

/* the run's pages as a Pages argument (VT_ARRAY | VT_I4 of their indexes in the document) */
static VARIANT run_pages(Handler *h)
{
	VARIANT v = { .vt = VT_ARRAY | VT_I4 };
	int n = 0;
	v.parray = SafeArrayCreateVector(VT_I4, 0, h->desc->npages);
	for (int i = 0; i < doc_page_count(h->doc); i++)
		if (desc_page_step(h->desc, doc_page(h->doc, i)->unique_id) >= 0)
			((int32_t *)v.parray->pvData)[n++] = i;
	v.parray->rgsabound[0].cElements = n;
	return v;
}

/* the converter of that name in the Converters of the document's engine, AddRef'ed, or NULL */
static Object *converter_named(Document *doc, const char *name)
{
	Object *engine = doc_engine(doc), *c = NULL;
	Collection *all;
	VARIANT v;
	int i;
	if (!engine || COM_CALL(engine, 3 + ENGINE_GET_CONVERTERS, HRESULT (*)(void *, void **), (void **)&all) < 0)
		return NULL;
	variant_set_str(&v, name);
	if ((i = coll_find(all, &v, NULL)) >= 0)
		obj_out(all->items[i], (void **)&c);
	VariantClear(&v);
	obj_Release(&all->base);
	return c;
}

static HRESULT run_step(Handler *h, int index)
{
	Step *s = (Step *)h->desc->steps->items[index];
	Collection *objects = h->desc->objects;
	HRESULT hr = S_OK;
	int32_t type = s->type;
	for (int i = 0, k; hr >= 0 && i < objects->count; i++) {
		WFObject *w = (WFObject *)objects->items[i];
		if (type == WFSTEP_LOAD && w->kind == OBJ_PAGE && (k = page_of_id(h->doc, w->pages[0])) >= 0)
			mark_page(h->desc, doc_page(h->doc, k), index);
		else if (type == WFSTEP_LOAD && w->kind == OBJ_INPUT) {
			int before = doc_page_count(h->doc);
			BSTR file = bstr(w->file);
			for (int k = 0; hr >= 0 && k < (w->npages ? w->npages : 1); k++)
				hr = COM_CALL(h->doc, 3 + DOC_LOAD_IMAGE, HRESULT (*)(void *, BSTR, int32_t, int32_t, void **),
					file, -1, w->npages ? w->pages[k] : -1, NULL);
			SysFreeString(file);
			for (int k = before; k < doc_page_count(h->doc); k++)
				mark_page(h->desc, doc_page(h->doc, k), index);
			info(h, hr < 0 ? WFS_ERROR : WFS_INFO, hr < 0 ? hr : 0, hr < 0 ? "LOAD_FAILED" : "LOADED", &w->base,
				&s->base, str_printf("%d pages loaded from %s", doc_page_count(h->doc) - before, w->file));
		} else if (type == WFSTEP_EXPORT && w->kind == OBJ_OUTPUT) {
			VARIANT pages = run_pages(h);
			Object *converter = converter_named(h->doc, w->converter);
			hr = converter ? convert_results(h->doc, NULL, w->file, converter, &pages) : IPRO_E_NOT_FOUND;
			if (converter)
				obj_Release(converter);
			VariantClear(&pages);
			info(h, hr < 0 ? WFS_ERROR : WFS_INFO, hr < 0 ? hr : 0, hr < 0 ? "EXPORT_FAILED" : "EXPORTED",
				&w->base, &s->base, str_printf("%s written with %s", w->file, w->converter));
			if (hr >= 0)
				FIRE(h, &IID_IWFHandlerEvents, 5, HRESULT (*)(void *, Handler *, WFObject *, int32_t), h, w, index);
		}
	}
	for (int i = 0; type == WFSTEP_OCR && hr >= 0 && !h->stop && i < doc_page_count(h->doc); i++) {
		Page *p = doc_page(h->doc, i);
		if (desc_page_step(h->desc, p->unique_id) < 0)
			continue;
		if ((hr = doc_recognize_page(h->doc, i)) >= 0)
			mark_page(h->desc, p, index);
		FIRE(h->progress, &IID_IWFStepProgressEvents, 0, HRESULT (*)(void *, Handler *, int32_t, int32_t), h, index,
			100 * (i + 1) / doc_page_count(h->doc));
	}
	if (type == WFSTEP_OCR && hr < 0)
		info(h, WFS_ERROR, hr, "RECOGNITION_FAILED", NULL, &s->base, str_printf("recognition failed"));
	return hr;
}

/* the steps from the next one on, until the last, a failure, a stop or a pause; an interactive step between
 * the EnterInteractiveMode and LeaveInteractiveMode events */
static void *run(void *arg)
{
	Handler *h = arg;
	Desc *d = h->desc;
	HRESULT hr = S_OK;
	h->thread = pthread_self();
	set_state(h, WFEXEC_RUNNING);
	for (int i; hr >= 0 && !h->stop && !h->pause && (i = h->next) < d->steps->count; h->next++) {
		int ui = ((Step *)d->steps->items[i])->ui;
		h->proc->step = i;
		step_state(h, i, WFEXEC_RUNNING);
		if (ui)
			FIRE(h, &IID_IWFHandlerEvents, 3, HandlerIntEventFn, h, i);
		hr = run_step(h, i);
		if (ui)
			FIRE(h, &IID_IWFHandlerEvents, 4, HandlerIntEventFn, h, i);
		step_state(h, i, hr < 0 ? WFEXEC_FAILED : WFEXEC_FINISHED);
		FIRE(h->progress, &IID_IWFProgressEvents, 0, HandlerIntEventFn, h, 100 * (i + 1) / d->steps->count);
	}
	h->proc->step = -1;
	if (hr >= 0 && h->pause && !h->stop && h->next < d->steps->count) {
		h->pause = 0;
		h->paused = 1;
		set_state(h, WFEXEC_READY);
	} else
		finish(h, hr < 0 ? WFEXEC_FAILED : h->next < d->steps->count ? WFEXEC_READY : WFEXEC_FINISHED);
	obj_Release(&h->base);
	return NULL;
}

/* ---- WFHandler ---- */

GET_SLOT(handler, Handler, Running, VARIANT_BOOL, o->running)
GET_OBJ_SLOT(handler, Handler, WFDescInfo, &o->desc->base)
GET_OBJ_SLOT(handler, Handler, WFProcInfo, &o->proc->base)

static HRESULT handler_CreateNewWF(Handler *h, void **out)
{
	if (h->running)
		return IPRO_E_READONLY;
	h->desc = desc_new((Object *)h->doc, h->doc);
	return out ? obj_out(&h->desc->base, out) : S_OK;
}

static HRESULT handler_CreateWF(Handler *h, int32_t type, BSTR in_iid, BSTR out_iid)
{
	return handler_CreateNewWF(h, NULL);
}

/* with no steps of its own the workflow loads its inputs, recognises and exports to its outputs */
static HRESULT handler_FinalizeWF(Handler *h, VARIANT_BOOL apply_temp_params, void **out)
{
	Desc *d = h->desc;
	int inputs = 0, outputs = 0;
	for (int i = 0; i < d->objects->count; i++)
		((WFObject *)d->objects->items[i])->kind == OBJ_OUTPUT ? outputs++ : inputs++;
	for (int i = 0; apply_temp_params && i < h->temp.count; i++)
		cd_set(&d->cd, 1, h->temp.items[i].name, &h->temp.items[i].value);
	if (!d->steps->count) {
		if (inputs)
			step_new(d, WFSTEP_LOAD);
		step_new(d, WFSTEP_OCR);
		if (outputs)
			step_new(d, WFSTEP_EXPORT);
	}
	return obj_out(&d->base, out);
}

static HRESULT handler_LoadWF(Handler *h, BSTR file, void **out)
{
	char *name = str_of(file);
	Desc *d = desc_new((Object *)h->doc, h->doc);
	HRESULT hr = h->running ? IPRO_E_READONLY : desc_load(d, name);
	free(name);
	*out = NULL;
	if (hr < 0)
		return hr;
	h->desc = d;
	return obj_out(&d->base, out);
}

static HRESULT handler_SaveWF(Handler *h, BSTR file)
{
	char *name = str_of(file);
	HRESULT hr = desc_save(h->desc, name);
	free(name);
	return hr;
}

/* a new run, or a paused one going on */
static HRESULT handler_StartWorkflow(Handler *h, VARIANT_BOOL sync, int32_t mode, void **out)
{
	if (h->running && !h->paused)
		return IPRO_E_READONLY;
	if (!h->desc->steps->count)
		return IPRO_E_PARAMETER;
	h->proc->state = WFEXEC_RUNNING;
	h->thread = pthread_self();
	if (!h->running) {
		h->running = VARIANT_TRUE;
		coll_clear(h->desc->tags);
		h->desc->npages = 0;
		FIRE(h, &IID_IWFHandlerEvents, 0, HandlerEventFn, h);
	}
	h->paused = 0;
	obj_AddRef(&h->base);
	if (sync || pthread_create(&h->thread, NULL, run, h) != 0)
		run(h);
	else
		pthread_detach(h->thread);
	return obj_out(&h->proc->base, out);
}

static HRESULT handler_StopWorkflow(Handler *h)
{
	if (h->paused)
		finish(h, WFEXEC_READY);
	else if (h->running) {
		h->stop = 1;
		wait_run(h);
	}
	return S_OK;
}

static HRESULT handler_PauseWorkflow(Handler *h, VARIANT_BOOL sync)
{
	if (h->running && !h->paused) {
		h->pause = 1;
		if (sync)
			wait_run(h);
	}
	return S_OK;
}

static HRESULT handler_UIStepIntervention(Handler *h, int32_t index, int32_t mode)
{
	if (index < 0 || index >= h->desc->steps->count)
		return IPRO_E_PARAMETER;
	((Step *)h->desc->steps->items[index])->ui = mode;
	return S_OK;
}

static HRESULT handler_AddPageByIndex(Handler *h, int32_t index)
{
	WFObject *w;
	if (index < 0 || index >= doc_page_count(h->doc))
		return IPRO_E_PARAMETER;
	w = object_new(h->desc, OBJ_PAGE, "", NULL);
	w->pages = malloc(sizeof(int32_t));
	w->pages[0] = doc_page(h->doc, index)->unique_id;
	w->npages = 1;
	return S_OK;
}

/* the pages whose PAGESTATE has every flag of set and none of unset */
static HRESULT handler_AddPagesByState(Handler *h, int32_t set, int32_t unset)
{
	for (int i = 0; i < doc_page_count(h->doc); i++) {
		int32_t state = page_state(doc_page(h->doc, i));
		if ((state & set) == set && !(state & unset))
			handler_AddPageByIndex(h, i);
	}
	return S_OK;
}

static HRESULT handler_QueryStepSupport(Handler *h, BSTR clsid, BSTR iid, VARIANT_BOOL *out)
{
	int type = bstr_clsid(clsid);
	*out = type >= 0 && type < NKINDS ? VARIANT_TRUE : VARIANT_FALSE;
	return S_OK;
}

static HRESULT handler_RemoveAllWFObjects(Handler *h)
{
	if (h->running)
		return IPRO_E_READONLY;
	coll_clear(h->desc->objects);
	return S_OK;
}

GET_SET_SLOTS(handler, Handler, WFHOption, int32_t, option)
GET_SET_SLOTS(handler, Handler, WindowHandle, void *, window)

/* a forced temporary parameter is the workflow's at once, the others when FinalizeWF applies them */
static HRESULT handler_SetTempParam(Handler *h, BSTR name, VARIANT v, VARIANT_BOOL force)
{
	HRESULT hr = param_set(&h->temp, 0, name, &v);
	return hr >= 0 && force ? param_set(&h->desc->cd, 1, name, &v) : hr;
}

static HRESULT handler_GetTempParam(Handler *h, BSTR name, VARIANT *v)
{
	return param_get(&h->temp, 0, name, v);
}

static HRESULT handler_ClearTempParams(Handler *h)
{
	cd_clear(&h->temp);
	return S_OK;
}

static HRESULT handler_SetWFParam(Handler *h, BSTR name, VARIANT v)
{
	return param_set(&h->desc->cd, 1, name, &v);
}

static HRESULT handler_GetWFParam(Handler *h, BSTR name, VARIANT *v)
{
	return param_get(&h->desc->cd, 1, name, v);
}

static HRESULT handler_AddWFInput(Handler *h, VARIANT input, VARIANT pages)
{
	char *file = variant_str(&input);
	WFObject *w;
	if (!file)
		return IPRO_E_PARAMETER;
	w = object_new(h->desc, OBJ_INPUT, file, NULL);
	free(file);
	if (pages.vt == (VT_ARRAY | VT_I4)) {
		w->npages = pages.parray->rgsabound[0].cElements;
		w->pages = malloc((w->npages + 1) * sizeof(int32_t));
		memcpy(w->pages, pages.parray->pvData, w->npages * sizeof(int32_t));
	} else if (pages.vt != VT_ERROR && pages.vt != VT_EMPTY) {
		w->pages = malloc(sizeof(int32_t));
		if (!variant_int(&pages, w->pages))
			return IPRO_E_PARAMETER;
		w->npages = 1;
	}
	return S_OK;
}

static HRESULT handler_AddWFOutput(Handler *h, BSTR file, BSTR converter)
{
	char *name = str_of(file), *conv = str_of(converter);
	object_new(h->desc, OBJ_OUTPUT, name, conv);
	free(name);
	free(conv);
	return S_OK;
}

GET_OBJ_SLOT(handler, Handler, WFProgress, o->progress)

VTABLE(handler_vtbl, 29)
	SLOT(0, handler_GetRunning) SLOT(1, handler_GetWFDescInfo) SLOT(2, handler_GetWFProcInfo)
	SLOT(3, handler_SetWFHOption) SLOT(4, handler_GetWFHOption) SLOT(5, handler_SetTempParam)
	SLOT(6, handler_GetTempParam) SLOT(7, handler_ClearTempParams) SLOT(8, handler_SetWFParam)
	SLOT(9, handler_GetWFParam) SLOT(10, handler_CreateWF) SLOT(11, handler_FinalizeWF)
	SLOT(12, handler_LoadWF) SLOT(13, handler_SaveWF) SLOT(14, handler_StartWorkflow) SLOT(15, handler_StopWorkflow)
	SLOT(16, handler_PauseWorkflow) SLOT(17, handler_UIStepIntervention) SLOT(18, handler_AddPagesByState)
	SLOT(19, handler_AddPageByIndex) SLOT(20, handler_AddWFInput) SLOT(21, handler_AddWFOutput)
	SLOT(22, handler_QueryStepSupport) SLOT(23, handler_RemoveAllWFObjects) SLOT(24, handler_GetWFProgress)
	SLOT(25, handler_SetWindowHandle) SLOT(26, handler_GetWindowHandle) SLOT(27, handler_CreateNewWF)
VTABLE_END

static void handler_destroy(Object *o)
{
	cd_clear(&((Handler *)o)->temp);
}

static const ClassInfo handler_class = { "WFHandler", handler_vtbl, 29, handler_destroy, { &IID_IWFHandlerEvents } };

static Handler *handler_of(Document *doc)
{
	Object *d = (Object *)doc;
	for (int i = 0; i < d->nowned; i++)
		if (d->owned[i]->cls == &handler_class)
			return (Handler *)d->owned[i];
	return NULL;
}

/* Document.EnableUIMode: whether the document's workflow runs; wait: until it ends or pauses */
int document_wf_busy(Document *doc, int wait)
{
	Handler *h = handler_of(doc);
	int busy = h && h->running && !h->paused;
	if (busy && wait)
		wait_run(h);
	return busy;
}

/* Document.ExecuteWorkflow: the workflow file run on the document by its handler; a failed run's first error */
HRESULT document_execute_workflow(Document *doc, BSTR file)
{
	Handler *h;
	void *o;
	HRESULT hr;
	document_wf_handler(doc, (void **)&h);
	if ((hr = handler_LoadWF(h, file, &o)) >= 0) {
		obj_Release(o);
		if ((hr = handler_StartWorkflow(h, VARIANT_TRUE, 0, &o)) >= 0)
			obj_Release(o);
	}
	for (int i = 0; hr >= 0 && i < h->desc->tags->count; i++)
		if (((InfoTag *)h->desc->tags->items[i])->severity == WFS_ERROR)
			hr = ((InfoTag *)h->desc->tags->items[i])->code;
	obj_Release(&h->base);
	return hr;
}

/* Document.WFHandler: the document's one handler (owned by the document), made on first use */
HRESULT document_wf_handler(Document *doc, void **out)
{
	Handler *h = handler_of(doc);
	Object *d = (Object *)doc;
	if (!h) {
		h = obj_new_owned(sizeof(Handler), &handler_class, d);
		h->doc = doc;
		h->desc = desc_new(d, doc);
		h->progress = obj_new_owned(sizeof(Object), &progress_class, d);
		h->proc = obj_new_owned(sizeof(ProcInfo), &proc_class, d);
		h->proc->h = h;
		h->proc->step = -1;
	}
	return obj_out(&h->base, out);
}
