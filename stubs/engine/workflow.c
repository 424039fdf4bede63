/* Stand-in for the native IproPlus engine: WFHandler, WFDescInfo, WFProcInfo, WFProgress, WFInfoTags, WFInfoTag,
 * WFSteps, WFStep, WFObjects and WFObject (job IP-16). A workflow's steps are the engine's own operations on the
 * handler's document: load its input image files, recognise the pages, convert them to its output files.
 * A workflow file is text:
 *   Workflow\t<friendly name>
 *   step\t<step CLSID>
 *   input\t<image file>\t<page indexes, comma separated; empty: all>
 *   output\t<file>\t<converter name> */
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include "page.h"

static const IID IID_IWFHandlerEvents = { 0x82B59C18, 0xB198, 0x4A4E, { 0x96, 0x0D, 0x97, 0x8E, 0xE3, 0xD6, 0xDA, 0x25 } };
static const IID IID_IWFProgressEvents = { 0x0EB3DA6D, 0x2CEA, 0x4170, { 0x9C, 0x74, 0x4B, 0xA5, 0x46, 0xA9, 0xED, 0xC6 } };
static const IID IID_IWFStepProgressEvents =
	{ 0xD567AD3B, 0x67A7, 0x4C47, { 0xAC, 0x6E, 0xE1, 0xE9, 0x00, 0xBB, 0x5A, 0x30 } };

/* the Document slots the steps use (the order of the Document wrapper's vtable) */
#define DOC_LOAD_IMAGE 92
/* the Engine slot that hands out its Converters */
#define ENGINE_GET_CONVERTERS 12

/* the steps the engine has, by WFSTEP_TYPE: load, recognise, export */
static const char *const step_clsids[] = { "{6F1D3A20-5B7C-4E8A-9D21-3C4B5A6E7F01}",
	"{6F1D3A20-5B7C-4E8A-9D21-3C4B5A6E7F02}", "{6F1D3A20-5B7C-4E8A-9D21-3C4B5A6E7F03}" };
#define NKINDS ((int)(sizeof step_clsids / sizeof step_clsids[0]))

typedef struct {
	Object base;
	int32_t type;                 /* WFSTEP_TYPE */
} Step;

enum { OBJ_INPUT, OBJ_OUTPUT };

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
	VARIANT_BOOL running;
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

static int step_type(const char *clsid)
{
	for (int i = 0; i < NKINDS; i++)
		if (strcmp(step_clsids[i], clsid) == 0)
			return i;
	return -1;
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
	*interactive = VARIANT_FALSE;
	*type = s->type;
	return out_bstr(step_clsids[s->type], iid);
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
		((BSTR *)(*out)->pvData)[i] = bstr(step_clsids[i]);
	return S_OK;
}

static HRESULT desc_AddWFStep(Desc *d, BSTR clsid, void **out)
{
	char *s = str_of(clsid);
	int type = step_type(s);
	free(s);
	*out = NULL;
	return type < 0 ? IPRO_E_PARAMETER : obj_out(&step_new(d, type)->base, out);
}

static HRESULT desc_save(Desc *d, const char *file)
{
	FILE *f = fopen(file, "w");
	if (!f)
		return IPRO_E_FILE;
	fprintf(f, "Workflow\t%s\n", d->friendly);
	for (int i = 0; i < d->steps->count; i++)
		fprintf(f, "step\t%s\n", step_clsids[((Step *)d->steps->items[i])->type]);
	for (int i = 0; i < d->objects->count; i++) {
		WFObject *w = (WFObject *)d->objects->items[i];
		if (w->kind == OBJ_INPUT) {
			fprintf(f, "input\t%s\t", w->file);
			for (int k = 0; k < w->npages; k++)
				fprintf(f, "%s%d", k ? "," : "", w->pages[k]);
			fputc('\n', f);
		} else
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
	SLOT(4, desc_GetStepCount) SLOT(5, desc_PageInWF)
	SLOT(10, desc_QueryStepInfo) SLOT(13, desc_QueryInfoTagsSeverity)
	SLOT(15, desc_GetWFSteps) SLOT(16, desc_GetWFObjects) SLOT(17, desc_GetWFInfoTags)
	SLOT(18, desc_GetAvailableWFStepCLSIDs) SLOT(19, desc_AddWFStep) SLOT(21, desc_Save)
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
		if (strcmp(line, "step") == 0 && step_type(a) >= 0)
			step_new(d, step_type(a));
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

VTABLE(proc_vtbl, 9)
	SLOT(0, proc_PageBusy) SLOT(1, proc_WFStepBusy) SLOT(2, proc_PageProcType) SLOT(4, proc_GetWFExecState)
VTABLE_END
static const ClassInfo proc_class = { "WFProcInfo", proc_vtbl, 9, NULL, { NULL } };

/* ---- running a workflow ---- */

typedef HRESULT (*HandlerEventFn)(void *, Handler *);
typedef HRESULT (*HandlerIntEventFn)(void *, Handler *, int32_t);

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
	for (int i = 0; hr >= 0 && i < objects->count; i++) {
		WFObject *w = (WFObject *)objects->items[i];
		if (type == WFSTEP_LOAD && w->kind == OBJ_INPUT) {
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
	for (int i = 0; type == WFSTEP_OCR && hr >= 0 && i < doc_page_count(h->doc); i++) {
		Page *p = doc_page(h->doc, i);
		if (desc_page_step(h->desc, p->unique_id) < 0)
			continue;
		if ((hr = page_recognize(p)) >= 0)
			mark_page(h->desc, p, index);
		FIRE(h->progress, &IID_IWFStepProgressEvents, 0, HRESULT (*)(void *, Handler *, int32_t, int32_t), h, index,
			100 * (i + 1) / doc_page_count(h->doc));
	}
	if (type == WFSTEP_OCR && hr < 0)
		info(h, WFS_ERROR, hr, "RECOGNITION_FAILED", NULL, &s->base, str_printf("recognition failed"));
	return hr;
}

static void *run(void *arg)
{
	Handler *h = arg;
	Desc *d = h->desc;
	HRESULT hr = S_OK;
	h->proc->state = WFEXEC_RUNNING;
	FIRE(h, &IID_IWFHandlerEvents, 0, HandlerEventFn, h);
	FIRE(h, &IID_IWFHandlerEvents, 6, HandlerIntEventFn, h, WFEXEC_RUNNING);
	for (int i = 0; hr >= 0 && i < d->steps->count; i++) {
		h->proc->step = i;
		step_state(h, i, WFEXEC_RUNNING);
		hr = run_step(h, i);
		step_state(h, i, hr < 0 ? WFEXEC_FAILED : WFEXEC_FINISHED);
		FIRE(h->progress, &IID_IWFProgressEvents, 0, HandlerIntEventFn, h, 100 * (i + 1) / d->steps->count);
	}
	h->proc->step = -1;
	h->proc->state = hr < 0 ? WFEXEC_FAILED : WFEXEC_FINISHED;
	h->running = VARIANT_FALSE;
	FIRE(h, &IID_IWFHandlerEvents, 6, HandlerIntEventFn, h, h->proc->state);
	FIRE(h, &IID_IWFHandlerEvents, 1, HandlerEventFn, h);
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
		((WFObject *)d->objects->items[i])->kind == OBJ_INPUT ? inputs++ : outputs++;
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

static HRESULT handler_StartWorkflow(Handler *h, VARIANT_BOOL sync, int32_t mode, void **out)
{
	if (h->running)
		return IPRO_E_READONLY;
	if (!h->desc->steps->count)
		return IPRO_E_PARAMETER;
	h->running = VARIANT_TRUE;
	coll_clear(h->desc->tags);
	h->desc->npages = 0;
	obj_AddRef(&h->base);
	if (sync)
		run(h);
	else {
		pthread_t thread;
		if (pthread_create(&thread, NULL, run, h) != 0)
			run(h);
		else
			pthread_detach(thread);
	}
	return obj_out(&h->proc->base, out);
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
	SLOT(10, handler_CreateWF) SLOT(11, handler_FinalizeWF)
	SLOT(12, handler_LoadWF) SLOT(13, handler_SaveWF) SLOT(14, handler_StartWorkflow) SLOT(20, handler_AddWFInput)
	SLOT(21, handler_AddWFOutput) SLOT(24, handler_GetWFProgress)
	SLOT(27, handler_CreateNewWF)
VTABLE_END
static const ClassInfo handler_class = { "WFHandler", handler_vtbl, 29, NULL, { &IID_IWFHandlerEvents } };

/* Document.WFHandler: the document's one handler (owned by the document), made on first use */
HRESULT document_wf_handler(Document *doc, void **out)
{
	Object *d = (Object *)doc;
	Handler *h = NULL;
	for (int i = 0; i < d->nowned && !h; i++)
		if (d->owned[i]->cls == &handler_class)
			h = (Handler *)d->owned[i];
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
