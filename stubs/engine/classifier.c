/* Stand-in for the native IproPlus engine: DocumentClassifierProjects, DocumentClassifierProject,
 * DocumentClassifierClass and DocumentClassifierDocument. A document keeps its page's image size
 * and recognised words (match.h); a page is classified by its best match among each class's documents.
 * Record arrays (DOCCLASSIFICATIONINFO, DCATTRIBUTE, DCMETAWORD, DCNGRAM) travel as the wrappers' array
 * marshalers lay them out: SAFEARRAY(VT_VARIANT) of each record's fields, record after record.
 * A project is saved as text, to a file or into a document's custom data:
 *   DocumentClassifierProject\t<name>
 *   settings\t<threshold>\t<type>\t<classifier>\t<trained>
 *   class\t<hidden>\t<name>            (alien\t... for the alien class: the pages of none of the classes)
 *   document\t<hidden>\t<page>\t<path>\t<width>\t<height>\t<words>   (of the class above)
 *   attribute\t<key>\t<value>          (of the class or document above)
 * A classified page keeps its classification in its custom data (CD_DOCCLASSIFIER, ""):
 * <project>\t<classes>, then <class>\t<confidence> best first. */
#include <stdlib.h>
#include <string.h>
#include "ip.h"
#include "match.h"

enum { DCPT_OPEN, DCPT_CLOSED };  /* DCProjectType, DCMatchDecision */
enum { DCMD_UNDEFINED, DCMD_CORRECT, DCMD_MISCLASSIFIED, DCMD_FALSE_NEGATIVE, DCMD_FALSE_POSITIVE, DCMD_REJECTED };
#define READONLY(p) ((p) && !(p)->editable)  /* a project (or NULL) that refuses changes */

static const IID IID_IDocumentClassifierProjectsEvents =
	{ 0x625B8147, 0x49D5, 0x44C1, { 0xBF, 0xD0, 0xB4, 0xDE, 0x05, 0xDB, 0xBB, 0xBF } };
static const IID IID_IDocumentClassifierProjectEvents =
	{ 0x793377AB, 0xEEE6, 0x425C, { 0x93, 0x41, 0x73, 0xD0, 0x13, 0xAC, 0x99, 0xF5 } };
static const IID IID_IDocumentClassifierClassEvents =
	{ 0xFF07AA74, 0xB926, 0x45AB, { 0x9D, 0x54, 0x07, 0x8B, 0x7A, 0x00, 0x32, 0x2B } };

typedef struct { char *key, *value; } Attr;
typedef struct { Attr *items; int count; } Attrs;
typedef struct { int32_t lang; VARIANT v; } LangValue;   /* a language's array as it was set */
typedef struct { LangValue *items; int count; } LangValues;

typedef struct Project Project;
typedef struct DcClass DcClass;

typedef struct {
	Object base;
	DcClass *cls;                 /* NULL once removed */
	intptr_t unique_id;
	char *path;
	int32_t page;
	PageSig sig;
	Attrs attrs;
	VARIANT_BOOL hidden;
	PIX *pix;                     /* the page's image, NULL when opened from a project file */
} DcDocument;

struct DcClass {
	Collection c;                 /* of DcDocument */
	Project *project;             /* NULL once removed */
	intptr_t unique_id;
	char *name;
	Attrs attrs;
	LangValues ngrams;
	VARIANT_BOOL hidden;
};

struct Project {
	Collection c;                 /* of DcClass */
	Collection *projects;         /* NULL once removed */
	intptr_t unique_id;
	VARIANT_BOOL trained, confident, editable, dirty, cache;
	char *name;
	int32_t threshold, type, classifier;
	Object *settings;             /* the SettingManager handed in, or its own made on first use */
	DcClass *alien;               /* not one of its classes */
	LangValues metawords, stopwords;
	char **warnings;
	int nwarnings;
	DcClass *predicted;           /* the last classification, for WaitForClassification */
	int32_t confidence;
	SAFEARRAY *result;
};

typedef HRESULT (*ItemEventFn)(void *, Object *, intptr_t);

/* its classes or documents changed: to be trained and saved again */
static void project_changed(Project *p)
{
	if (p) {
		p->trained = VARIANT_FALSE;
		p->dirty = VARIANT_TRUE;
	}
}

/* ---- arrays ---- */

static SAFEARRAY *string_array(char **s, int n)
{
	SAFEARRAY *a = SafeArrayCreateVector(VT_BSTR, 0, n);
	for (int i = 0; i < n; i++)
		((BSTR *)a->pvData)[i] = bstr(s[i]);
	return a;
}

static HRESULT out_attrs(Attrs *l, SAFEARRAY **out)
{
	VARIANT *v;
	*out = SafeArrayCreateVector(VT_VARIANT, 0, 2 * l->count);
	v = (*out)->pvData;
	for (int i = 0; i < l->count; i++) {
		variant_set_str(&v[2 * i], l->items[i].key);
		variant_set_str(&v[2 * i + 1], l->items[i].value);
	}
	return S_OK;
}

static Attr *attr_find(Attrs *l, const char *key)
{
	for (int i = 0; i < l->count; i++)
		if (strcmp(l->items[i].key, key) == 0)
			return &l->items[i];
	return NULL;
}

static HRESULT get_attr(Attrs *l, BSTR key, BSTR *out)
{
	char *k = str_of(key);
	Attr *a = attr_find(l, k);
	free(k);
	*out = NULL;
	return a ? out_bstr(a->value, out) : IPRO_E_NOT_FOUND;
}

static void attr_put(Attrs *l, const char *key, const char *value)
{
	Attr *a = attr_find(l, key);
	if (!a) {
		l->items = realloc(l->items, (l->count + 1) * sizeof(Attr));
		a = &l->items[l->count++];
		a->key = str_dup(key);
	} else
		free(a->value);
	a->value = str_dup(value);
}

static HRESULT set_attr(Attrs *l, BSTR key, BSTR value)
{
	char *k = str_of(key), *v = str_of(value);
	attr_put(l, k, v);
	free(k);
	free(v);
	return S_OK;
}

static void attrs_free(Attrs *l)
{
	for (int i = 0; i < l->count; i++) {
		free(l->items[i].key);
		free(l->items[i].value);
	}
	free(l->items);
}

static HRESULT lang_set(LangValues *l, int32_t lang, SAFEARRAY *a)
{
	VARIANT v = { .vt = VT_ARRAY };
	LangValue *x = NULL;
	if (a && SafeArrayGetVartype(a, &v.vt) < 0)
		return E_INVALIDARG;
	v.vt |= VT_ARRAY;
	v.parray = a;
	for (int i = 0; i < l->count && !x; i++)
		if (l->items[i].lang == lang)
			x = &l->items[i];
	if (!x) {
		l->items = realloc(l->items, (l->count + 1) * sizeof(LangValue));
		x = &l->items[l->count++];
		memset(x, 0, sizeof *x);
		x->lang = lang;
	}
	return a ? VariantCopy(&x->v, &v) : VariantClear(&x->v);
}

/* a copy of the language's array, an empty array of vt when none was set */
static HRESULT lang_get(LangValues *l, int32_t lang, VARTYPE vt, SAFEARRAY **out)
{
	VARIANT v;
	for (int i = 0; i < l->count; i++)
		if (l->items[i].lang == lang && l->items[i].v.parray) {
			memset(&v, 0, sizeof v);
			VariantCopy(&v, &l->items[i].v);
			*out = v.parray;
			return S_OK;
		}
	*out = SafeArrayCreateVector(vt, 0, 0);
	return S_OK;
}

static void langs_free(LangValues *l)
{
	for (int i = 0; i < l->count; i++)
		VariantClear(&l->items[i].v);
	free(l->items);
}

/* ---- DocumentClassifierDocument ---- */

static void document_destroy(Object *o)
{
	DcDocument *d = (DcDocument *)o;
	free(d->path);
	sig_free(&d->sig);
	attrs_free(&d->attrs);
	pixDestroy(&d->pix);
}

/* page `page` of an image file (or of an ImageFile's file: its first slot, FileName), read as
 * Document.LoadImage reads it; recognised when recognize is set */
static HRESULT load_page(BSTR file, Object *image, int32_t page, int recognize, Page **out)
{
	BSTR b = file;
	char *name;
	PIXA *pixa;
	HRESULT hr;
	*out = NULL;
	if (image)
		((HRESULT (*)(Object *, BSTR *))image->lpVtbl[3])(image, &b);
	name = str_of(b);
	pixa = image_read_pages(name);
	hr = !pixa ? IPRO_E_FILE : page < 0 || page >= pixaGetCount(pixa) ? IPRO_E_PARAMETER : S_OK;
	if (hr == S_OK)
		*out = page_new(pixaGetPix(pixa, page, L_COPY), name, page);
	if (*out && recognize && (hr = page_recognize(*out)) < 0) {
		obj_Release(&(*out)->base);
		*out = NULL;
	}
	if (image)
		SysFreeString(b);
	pixaDestroy(&pixa);
	free(name);
	return hr;
}

GET_OBJ_SLOT(document, DcDocument, Engine, obj_root(&o->base))
GET_OBJ_SLOT(document, DcDocument, Project, o->cls ? (Object *)o->cls->project : NULL)
GET_OBJ_SLOT(document, DcDocument, Class, (Object *)o->cls)
GET_SLOT(document, DcDocument, UniqueID, intptr_t, o->unique_id)

static HRESULT document_GetAttributes(DcDocument *d, SAFEARRAY **out)
{
	return out_attrs(&d->attrs, out);
}

static HRESULT document_GetAttribute(DcDocument *d, BSTR key, BSTR *out)
{
	return get_attr(&d->attrs, key, out);
}

static HRESULT document_SetAttribute(DcDocument *d, BSTR key, BSTR value)
{
	return set_attr(&d->attrs, key, value);
}

static HRESULT document_GetOriginalPath(DcDocument *d, BSTR *path, int32_t *page)
{
	*page = d->page;
	return out_bstr(d->path, path);
}

GET_SET_SLOTS(document, DcDocument, Hidden, VARIANT_BOOL, hidden)
GET_SLOT(document, DcDocument, Editable, VARIANT_BOOL,
	o->cls && o->cls->project ? o->cls->project->editable : VARIANT_FALSE)

static HRESULT document_GetWarnings(DcDocument *d, SAFEARRAY **out)
{
	char *w = "The document has no recognised words.";
	*out = string_array(&w, !d->sig.nwords);
	return S_OK;
}

/* a page of its image (read from the image file when it was opened from a project file) */
static HRESULT document_GetImage(DcDocument *d, void **out)
{
	BSTR b = bstr(d->path);
	Page *p = NULL;
	HRESULT hr = d->pix ? S_OK : load_page(b, NULL, d->page, 0, &p);
	SysFreeString(b);
	*out = NULL;
	if (hr < 0)
		return hr;
	if (!d->pix)
		d->pix = pixClone(p->pix);
	else
		p = page_new(pixClone(d->pix), d->path, d->page);
	*out = image_new(p);
	obj_Release(&p->base);
	return S_OK;
}

static void class_add(DcClass *c, DcDocument *d);
static void class_remove(DcClass *c, int i);

static HRESULT document_SetClass(DcDocument *d, DcClass *c)
{
	if (!c)
		return E_POINTER;
	if (READONLY(c->project) || (d->cls && READONLY(d->cls->project)))
		return IPRO_E_READONLY;
	if (d->cls)
		class_remove(d->cls, coll_index_of(&d->cls->c, &d->base));
	class_add(c, d);
	return S_OK;
}

VTABLE(document_vtbl, 14)
	SLOT(0, document_GetEngine) SLOT(1, document_GetProject) SLOT(2, document_GetClass)
	SLOT(3, document_GetUniqueID) SLOT(4, document_GetHidden) SLOT(5, document_SetHidden)
	SLOT(6, document_GetAttributes) SLOT(7, document_GetEditable) SLOT(8, document_GetWarnings)
	SLOT(9, document_GetImage) SLOT(10, document_GetAttribute) SLOT(11, document_SetAttribute)
	SLOT(12, document_GetOriginalPath) SLOT(13, document_SetClass)
VTABLE_END
static const ClassInfo document_class = { "DocumentClassifierDocument", document_vtbl, 14, document_destroy, { NULL } };

/* ---- DocumentClassifierClass ---- */

static void class_destroy(Object *o)
{
	DcClass *c = (DcClass *)o;
	coll_destroy(o);
	free(c->name);
	attrs_free(&c->attrs);
	langs_free(&c->ngrams);
}

static void class_add(DcClass *c, DcDocument *d)
{
	d->cls = c;
	coll_add(&c->c, &d->base);
	project_changed(c->project);
	FIRE(c, &IID_IDocumentClassifierClassEvents, 0, ItemEventFn, &d->base, d->unique_id);
}

static void class_remove(DcClass *c, int i)
{
	DcDocument *d = (DcDocument *)c->c.items[i];
	FIRE(c, &IID_IDocumentClassifierClassEvents, 1, ItemEventFn, &d->base, d->unique_id);
	d->cls = NULL;
	coll_remove_at(&c->c, i);
	project_changed(c->project);
}

GET_OBJ_SLOT(class, DcClass, Project, (Object *)o->project)
GET_SLOT(class, DcClass, Editable, VARIANT_BOOL, o->project ? o->project->editable : VARIANT_FALSE)
GET_SLOT(class, DcClass, UniqueID, intptr_t, o->unique_id)
GET_SET_SLOTS(class, DcClass, Hidden, VARIANT_BOOL, hidden)

static HRESULT class_GetWarnings(DcClass *c, SAFEARRAY **out)
{
	char *w = str_printf("Class '%s' has no documents.", c->name);
	*out = string_array(&w, !c->c.count);
	free(w);
	return S_OK;
}

GET_STR_SLOT(class, DcClass, Name, o->name)

static HRESULT class_SetName(DcClass *c, BSTR value)
{
	free(c->name);
	c->name = str_of(value);
	if (c->project)
		FIRE(c->project, &IID_IDocumentClassifierProjectEvents, 2, HRESULT (*)(void *, Object *, intptr_t, BSTR),
			&c->c.base, c->unique_id, value);
	return S_OK;
}

static HRESULT class_GetAttributes(DcClass *c, SAFEARRAY **out)
{
	return out_attrs(&c->attrs, out);
}

static HRESULT class_GetNGrams(DcClass *c, int32_t lang, SAFEARRAY **out)
{
	return lang_get(&c->ngrams, lang, VT_VARIANT, out);
}

static HRESULT class_SetNGrams(DcClass *c, int32_t lang, SAFEARRAY *a)
{
	return lang_set(&c->ngrams, lang, a);
}

static HRESULT class_GetAttribute(DcClass *c, BSTR key, BSTR *out)
{
	return get_attr(&c->attrs, key, out);
}

static HRESULT class_SetAttribute(DcClass *c, BSTR key, BSTR value)
{
	return set_attr(&c->attrs, key, value);
}

static HRESULT class_Remove(DcClass *c, VARIANT which)
{
	int i = coll_find(&c->c, &which, &document_class);
	if (i < 0)
		return IPRO_E_NOT_FOUND;
	if (READONLY(c->project))
		return IPRO_E_READONLY;
	class_remove(c, i);
	return S_OK;
}

ITEM_BY_UNIQUE_ID(class, DcClass, intptr_t, &o->c, DcDocument, unique_id)

static DcDocument *document_new(DcClass *c, const char *path, int32_t page)
{
	DcDocument *d = obj_new_owned(sizeof(DcDocument), &document_class, &c->c.base);
	d->unique_id = next_unique_id();
	d->path = str_dup(path);
	d->page = page;
	return d;
}

/* a new document of the page: its size and recognised words, its image, where it came from */
static HRESULT class_AddPage(DcClass *c, Page *p, void **out)
{
	DcDocument *d;
	*out = NULL;
	if (!p)
		return E_POINTER;
	if (READONLY(c->project))
		return IPRO_E_READONLY;
	d = document_new(c, p->origin, p->origin_page);
	d->pix = pixCopy(NULL, p->pix);
	sig_of_page(&d->sig, p);
	class_add(c, d);
	return obj_out(&d->base, out);
}

/* a page of a file (or ImageFile) recognised, added as AddPage adds it */
static HRESULT class_add_file(DcClass *c, BSTR file, Object *image, int32_t page, void **out)
{
	Page *p;
	HRESULT hr = load_page(file, image, page, 1, &p);
	*out = NULL;
	if (hr >= 0) {
		hr = class_AddPage(c, p, out);
		obj_Release(&p->base);
	}
	return hr;
}

static HRESULT class_AddFile(DcClass *c, BSTR file, int32_t page, void **out)
{
	return class_add_file(c, file, NULL, page, out);
}

static HRESULT class_AddImage(DcClass *c, Object *image, int32_t page, void **out)
{
	return class_add_file(c, NULL, image, page, out);
}

VTABLE(class_vtbl, 22)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, class_GetProject) SLOT(5, class_GetEditable) SLOT(6, class_GetUniqueID) SLOT(7, class_GetName)
	SLOT(8, class_SetName) SLOT(9, class_GetHidden) SLOT(10, class_SetHidden) SLOT(11, class_GetAttributes)
	SLOT(12, class_GetWarnings) SLOT(13, class_GetNGrams) SLOT(14, class_SetNGrams) SLOT(15, class_GetAttribute)
	SLOT(16, class_SetAttribute) SLOT(17, class_Remove) SLOT(18, class_ItemByUniqueID)
	SLOT(19, class_AddFile) SLOT(20, class_AddImage) SLOT(21, class_AddPage)
VTABLE_END
static const ClassInfo class_class = { "DocumentClassifierClass", class_vtbl, 22, class_destroy,
	{ &IID_IDocumentClassifierClassEvents } };

static const char *class_name(Object *o)
{
	return ((DcClass *)o)->name;
}

/* ---- DocumentClassifierProject ---- */

static void project_destroy(Object *o)
{
	Project *p = (Project *)o;
	coll_destroy(o);
	free(p->name);
	langs_free(&p->metawords);
	langs_free(&p->stopwords);
	for (int i = 0; i < p->nwarnings; i++)
		free(p->warnings[i]);
	free(p->warnings);
	if (p->result)
		SafeArrayDestroy(p->result);
}

static HRESULT project_GetItem(Project *p, VARIANT which, void **out)
{
	return coll_ItemByVariant(&p->c, which, out);
}

GET_SLOT(project, Project, UniqueID, intptr_t, o->unique_id)
GET_SLOT(project, Project, Editable, VARIANT_BOOL, o->editable)
GET_SLOT(project, Project, Dirty, VARIANT_BOOL, o->dirty)
GET_STR_SLOT(project, Project, Name, o->name)

static HRESULT project_SetName(Project *p, BSTR value)
{
	free(p->name);
	p->name = str_of(value);
	p->dirty = VARIANT_TRUE;
	if (p->projects)
		FIRE(p->projects, &IID_IDocumentClassifierProjectsEvents, 2,
			HRESULT (*)(void *, Object *, intptr_t, BSTR), &p->c.base, p->unique_id, value);
	return S_OK;
}

GET_SLOT(project, Project, Trained, VARIANT_BOOL, o->trained)

static HRESULT project_GetWarnings(Project *p, SAFEARRAY **out)
{
	*out = string_array(p->warnings, p->nwarnings);
	return S_OK;
}

GET_SLOT(project, Project, ConfidenceThreshold, int32_t, o->threshold)

static HRESULT project_SetConfidenceThreshold(Project *p, int32_t value)
{
	if (value < 0 || value > 100)
		return IPRO_E_PARAMETER;
	p->threshold = value;
	p->dirty = VARIANT_TRUE;
	return S_OK;
}

static HRESULT project_GetSettingManager(Project *p, void **out)
{
	if (!p->settings)
		p->settings = setting_manager_new(p->c.engine, NULL);
	return obj_out(p->settings, out);
}

GET_OBJ_SLOT(project, Project, AlienClass, &o->alien->c.base)
GET_SET_SLOTS(project, Project, Classifier, int32_t, classifier)
SET_SLOT(project, Project, Cache, VARIANT_BOOL, cache)
GET_SLOT(project, Project, Type, int32_t, o->type)

static HRESULT project_SetType(Project *p, int32_t value)
{
	if (value != DCPT_OPEN && value != DCPT_CLOSED)
		return IPRO_E_PARAMETER;
	p->type = value;
	p->dirty = VARIANT_TRUE;
	return S_OK;
}

/* the stand-in has no word lists of its own: none for a language it knows */
static HRESULT default_words(int32_t lang, VARTYPE vt, SAFEARRAY **out)
{
	*out = language_info(lang) ? SafeArrayCreateVector(vt, 0, 0) : NULL;
	return *out ? S_OK : IPRO_E_PARAMETER;
}

static HRESULT project_GetDefaultMetaWords(Project *p, int32_t lang, SAFEARRAY **out)
{
	return default_words(lang, VT_VARIANT, out);
}

static HRESULT project_GetDefaultStopWords(Project *p, int32_t lang, SAFEARRAY **out)
{
	return default_words(lang, VT_BSTR, out);
}

static HRESULT project_GetMetaWords(Project *p, int32_t lang, SAFEARRAY **out)
{
	return lang_get(&p->metawords, lang, VT_VARIANT, out);
}

static HRESULT project_SetMetaWords(Project *p, int32_t lang, SAFEARRAY *a)
{
	return lang_set(&p->metawords, lang, a);
}

static HRESULT project_GetStopWords(Project *p, int32_t lang, SAFEARRAY **out)
{
	return lang_get(&p->stopwords, lang, VT_BSTR, out);
}

static HRESULT project_SetStopWords(Project *p, int32_t lang, SAFEARRAY *a)
{
	return lang_set(&p->stopwords, lang, a);
}

static void attrs_write(FILE *f, Attrs *l)
{
	for (int i = 0; i < l->count; i++)
		fprintf(f, "attribute\t%s\t%s\n", l->items[i].key, l->items[i].value);
}

static void project_write(FILE *f, void *o)
{
	Project *p = o;
	fprintf(f, "DocumentClassifierProject\t%s\nsettings\t%d\t%d\t%d\t%d\n", p->name, p->threshold, p->type,
		p->classifier, p->trained);
	for (int i = -1; i < p->c.count; i++) {
		DcClass *c = i < 0 ? p->alien : (DcClass *)p->c.items[i];
		fprintf(f, "%s\t%d\t%s\n", i < 0 ? "alien" : "class", c->hidden, c->name);
		attrs_write(f, &c->attrs);
		for (int k = 0; k < c->c.count; k++) {
			DcDocument *d = (DcDocument *)c->c.items[k];
			fprintf(f, "document\t%d\t%d\t%s\t", d->hidden, d->page, d->path);
			sig_write(f, &d->sig);
			fputc('\n', f);
			attrs_write(f, &d->attrs);
		}
	}
}

/* to a file, or into the embedding document's custom data (CD_DOCCLASSIFIER, file) */
static HRESULT project_Save(Project *p, BSTR file, Object *embedding)
{
	char *name = str_of(file);
	HRESULT hr = text_out(name, embedding, CD_DOCCLASSIFIER, project_write, p);
	free(name);
	if (hr >= 0)
		p->dirty = VARIANT_FALSE;
	return hr;
}

static DcClass *class_new(Project *p, const char *name)
{
	DcClass *c = obj_new_owned(sizeof(DcClass), &class_class, &p->c.base);
	c->c.engine = p->c.engine;
	c->project = p;
	c->unique_id = next_unique_id();
	c->name = str_dup(name);
	return c;
}

static DcClass *project_add(Project *p, const char *name)
{
	DcClass *c = class_new(p, name);
	coll_add(&p->c, &c->c.base);
	project_changed(p);
	FIRE(p, &IID_IDocumentClassifierProjectEvents, 0, ItemEventFn, &c->c.base, c->unique_id);
	return c;
}

static HRESULT project_Add(Project *p, BSTR name, void **out)
{
	char *s = str_of(name);
	DcClass *c = READONLY(p) ? NULL : project_add(p, s);
	free(s);
	*out = NULL;
	return c ? obj_out(&c->c.base, out) : IPRO_E_READONLY;
}

static HRESULT project_Remove(Project *p, VARIANT which)
{
	int i = coll_find(&p->c, &which, &class_class);
	DcClass *c;
	if (i < 0)
		return IPRO_E_NOT_FOUND;
	if (READONLY(p))
		return IPRO_E_READONLY;
	c = (DcClass *)p->c.items[i];
	FIRE(p, &IID_IDocumentClassifierProjectEvents, 1, ItemEventFn, &c->c.base, c->unique_id);
	c->project = NULL;
	coll_remove_at(&p->c, i);
	project_changed(p);
	return S_OK;
}

ITEM_BY_UNIQUE_ID(project, Project, intptr_t, &o->c, DcClass, unique_id)

/* what keeps the project from classifying: classes without documents, fewer than two classes with them */
static int project_check(Project *p, char ***info, int *ready)
{
	int n = 0, usable = 0;
	*info = NULL;
	for (int i = 0; i < p->c.count; i++) {
		DcClass *c = (DcClass *)p->c.items[i];
		if (c->c.count)
			usable++;
		else {
			*info = realloc(*info, (n + 1) * sizeof(char *));
			(*info)[n++] = str_printf("Class '%s' has no documents.", c->name);
		}
	}
	if (usable < 2) {
		*info = realloc(*info, (n + 1) * sizeof(char *));
		(*info)[n++] = str_printf("The project has %d classes with documents; it needs 2.", usable);
	}
	*ready = usable >= 2;
	return n;
}

static HRESULT project_Check(Project *p, SAFEARRAY **out)
{
	char **info;
	int ready, n = project_check(p, &info, &ready);
	*out = string_array(info, n);
	for (int i = 0; i < n; i++)
		free(info[i]);
	free(info);
	return S_OK;
}

/* training goes through every document (Progress events), keeps the check's findings as the warnings and
 * succeeds when two classes have documents (ProjectTrained) */
static HRESULT project_Train(Project *p, VARIANT_BOOL async)
{
	int total = 0, done = 0, ready;
	for (int i = 0; i < p->nwarnings; i++)
		free(p->warnings[i]);
	free(p->warnings);
	p->nwarnings = project_check(p, &p->warnings, &ready);
	for (int i = 0; i < p->c.count; i++)
		total += ((DcClass *)p->c.items[i])->c.count;
	for (int i = 0; i < p->c.count; i++) {
		DcClass *c = (DcClass *)p->c.items[i];
		for (int k = 0; k < c->c.count; k++) {
			DcDocument *d = (DcDocument *)c->c.items[k];
			BSTR file = bstr(d->path);
			done++;
			FIRE(p, &IID_IDocumentClassifierProjectEvents, 4, HRESULT (*)(void *, int32_t, int32_t, BSTR, int32_t),
				100 * done / total, 100, file, d->page);
			SysFreeString(file);
		}
	}
	p->trained = ready ? VARIANT_TRUE : VARIANT_FALSE;
	p->dirty = VARIANT_TRUE;
	FIRE(p, &IID_IDocumentClassifierProjectEvents, 3, HRESULT (*)(void *, VARIANT_BOOL), p->trained);
	return S_OK;
}

static HRESULT project_WaitForTrained(Project *p, int32_t ms, VARIANT_BOOL *success)
{
	*success = p->trained;
	return S_OK;
}

static HRESULT classification(Project *p, DcClass **predicted, int32_t *confidence, SAFEARRAY **result,
		VARIANT_BOOL *confident)
{
	VARIANT v[2] = { { 0 } };
	*predicted = p->predicted;
	*confidence = p->confidence;
	*confident = p->confident;
	if (p->predicted)
		obj_AddRef(&p->predicted->c.base);
	v[0].vt = VT_ARRAY | VT_VARIANT;
	v[0].parray = p->result;
	VariantCopy(&v[1], &v[0]);
	*result = v[1].parray;
	return S_OK;
}

/* each class scores its best document (but skip); the classes best first; how many scored */
static int rank(Project *p, const PageSig *sig, DcDocument *skip, DcClass **order, int32_t *score)
{
	int n = 0;
	for (int i = 0; i < p->c.count; i++) {
		DcClass *c = (DcClass *)p->c.items[i];
		int32_t best = -1;
		int at = n;
		for (int k = 0; k < c->c.count; k++) {
			int32_t s = c->c.items[k] == (Object *)skip ? -1 : sig_compare(sig, &((DcDocument *)c->c.items[k])->sig);
			best = s > best ? s : best;
		}
		if (best < 0)
			continue;
		while (at > 0 && score[at - 1] < best) {
			order[at] = order[at - 1];
			score[at] = score[at - 1];
			at--;
		}
		order[at] = c;
		score[at] = best;
		n++;
	}
	return n;
}

/* a classified page keeps its classification in its custom data */
static void page_classified(Page *page, Project *p, DcClass **order, int32_t *score, int n)
{
	char *s = str_printf("%s\t%d", p->name, p->c.count), *t;
	VARIANT v;
	for (int i = 0; i < n; i++, free(s), s = t)
		t = str_printf("%s\t%s\t%d", s, order[i]->name, score[i]);
	variant_set_str(&v, s);
	cd_set(&page->cd, CD_DOCCLASSIFIER, "", &v);
	VariantClear(&v);
	free(s);
}

/* the classes best first, the best one predicted and confident when it reaches the threshold;
 * ClassificationReady when asynchronous */
static HRESULT classify(Project *p, PageSig *sig, Page *page, VARIANT_BOOL async, DcClass **predicted,
		int32_t *confidence, SAFEARRAY **result, VARIANT_BOOL *confident)
{
	DcClass **order;
	int32_t *score;
	int n;
	VARIANT *v;
	if (!p->trained)
		return IPRO_E_PARAMETER;
	order = malloc((p->c.count + 1) * sizeof(DcClass *));
	score = malloc((p->c.count + 1) * sizeof(int32_t));
	n = rank(p, sig, NULL, order, score);
	if (page)
		page_classified(page, p, order, score, n);
	if (p->result)
		SafeArrayDestroy(p->result);
	p->result = SafeArrayCreateVector(VT_VARIANT, 0, 2 * n);
	v = p->result->pvData;
	for (int i = 0; i < n; i++) {
		variant_set_str(&v[2 * i], order[i]->name);
		variant_set_int(&v[2 * i + 1], score[i]);
	}
	p->predicted = n ? order[0] : NULL;
	p->confidence = n ? score[0] : 0;
	p->confident = n && score[0] >= p->threshold ? VARIANT_TRUE : VARIANT_FALSE;
	free(order);
	free(score);
	if (async)
		FIRE(p, &IID_IDocumentClassifierProjectEvents, 5, HRESULT (*)(void *, VARIANT_BOOL), VARIANT_TRUE);
	return classification(p, predicted, confidence, result, confident);
}

static HRESULT project_ClassifyPage(Project *p, Page *page, DcClass **predicted, int32_t *confidence,
		SAFEARRAY **result, VARIANT_BOOL *confident, VARIANT_BOOL async)
{
	PageSig sig;
	HRESULT hr;
	*predicted = NULL;
	*result = NULL;
	if (!page)
		return E_POINTER;
	sig_of_page(&sig, page);
	hr = classify(p, &sig, page, async, predicted, confidence, result, confident);
	sig_free(&sig);
	return hr;
}

static HRESULT project_ClassifyText(Project *p, BSTR text, DcClass **predicted, int32_t *confidence,
		SAFEARRAY **result, VARIANT_BOOL *confident, VARIANT_BOOL async)
{
	char *s = str_of(text);
	PageSig sig;
	HRESULT hr;
	*predicted = NULL;
	*result = NULL;
	sig_of_text(&sig, 0, 0, s);
	hr = classify(p, &sig, NULL, async, predicted, confidence, result, confident);
	sig_free(&sig);
	free(s);
	return hr;
}

/* a page of a file (or ImageFile) recognised, classified as ClassifyPage classifies it */
static HRESULT classify_file(Project *p, BSTR file, Object *image, int32_t page, DcClass **predicted,
		int32_t *confidence, SAFEARRAY **result, VARIANT_BOOL *confident, VARIANT_BOOL async)
{
	Page *pg;
	HRESULT hr = load_page(file, image, page, 1, &pg);
	*predicted = NULL;
	*result = NULL;
	if (hr >= 0) {
		hr = project_ClassifyPage(p, pg, predicted, confidence, result, confident, async);
		obj_Release(&pg->base);
	}
	return hr;
}

static HRESULT project_ClassifyFile(Project *p, BSTR file, int32_t page, DcClass **predicted, int32_t *confidence,
		SAFEARRAY **result, VARIANT_BOOL *confident, VARIANT_BOOL async)
{
	return classify_file(p, file, NULL, page, predicted, confidence, result, confident, async);
}

static HRESULT project_ClassifyImage(Project *p, Object *image, int32_t page, DcClass **predicted,
		int32_t *confidence, SAFEARRAY **result, VARIANT_BOOL *confident, VARIANT_BOOL async)
{
	return classify_file(p, NULL, image, page, predicted, confidence, result, confident, async);
}

static HRESULT project_WaitForClassification(Project *p, DcClass **predicted, int32_t *confidence,
		SAFEARRAY **result, VARIANT_BOOL *confident, int32_t ms, VARIANT_BOOL *success)
{
	*success = p->result ? VARIANT_TRUE : VARIANT_FALSE;
	return classification(p, predicted, confidence, result, confident);
}

/* Train and the classifications finish before they return: no call is left to cancel */
static HRESULT project_CancelAsynchronousCall(Project *p)
{
	return S_OK;
}

/* forgets the last classification */
static HRESULT project_ClearCache(Project *p)
{
	if (p->result)
		SafeArrayDestroy(p->result);
	p->result = NULL;
	p->predicted = NULL;
	p->confidence = 0;
	p->confident = VARIANT_FALSE;
	return S_OK;
}

/* a classification into pred with a confidence against the page's true class (target; the alien class or NULL:
 * none of the classes) at a threshold */
static int32_t decision(Project *p, DcClass *pred, DcClass *target, int32_t conf, int32_t threshold, int32_t type)
{
	int sure = conf >= threshold, alien = !target || target == p->alien;
	if (!pred || (alien && type == DCPT_CLOSED))
		return DCMD_UNDEFINED;
	if (alien)
		return sure ? DCMD_FALSE_POSITIVE : DCMD_REJECTED;
	return pred == target ? (sure ? DCMD_CORRECT : DCMD_FALSE_NEGATIVE) : sure ? DCMD_MISCLASSIFIED : DCMD_REJECTED;
}

/* threshold and type: the project's when missing */
static HRESULT project_GetDecision(Project *p, DcClass *pred, DcClass *target, int32_t conf, VARIANT threshold,
		VARIANT type, int32_t *out)
{
	int32_t t = p->threshold, k = p->type;
	variant_int(&threshold, &t);
	variant_int(&type, &k);
	if (t < 0 || t > 100 || (k != DCPT_OPEN && k != DCPT_CLOSED))
		return IPRO_E_PARAMETER;
	*out = decision(p, pred, target, conf, t, k);
	return S_OK;
}

/* a class by name; the alien class by its name */
static HRESULT class_named(Project *p, BSTR name, DcClass **c)
{
	VARIANT v = { .vt = VT_BSTR };
	char *s = str_of(name);
	int i, found;
	v.bstrVal = name;
	i = coll_find(&p->c, &v, NULL);
	*c = i >= 0 ? (DcClass *)p->c.items[i] : p->alien;
	found = i >= 0 || strcmp(s, p->alien->name) == 0;
	free(s);
	return found ? S_OK : IPRO_E_NOT_FOUND;
}

static HRESULT project_GetDecisionByName(Project *p, BSTR pred, BSTR target, int32_t conf, VARIANT threshold,
		VARIANT type, int32_t *out)
{
	DcClass *a, *b;
	HRESULT hr = class_named(p, pred, &a);
	if (hr >= 0 && (hr = class_named(p, target, &b)) >= 0)
		hr = project_GetDecision(p, a, b, conf, threshold, type, out);
	return hr;
}

/* the threshold of the least cost, the highest of equal ones: each document (the alien class's too) classified
 * by the others, its decisions at each threshold costed */
static HRESULT project_CalculateBestConfidence(Project *p, double mis, double fn, double fp, int32_t *out)
{
	DcClass **order = malloc((p->c.count + 1) * sizeof(DcClass *));
	int32_t *score = malloc((p->c.count + 1) * sizeof(int32_t));
	double cost[101] = { 0 };
	HRESULT hr = !p->trained || mis < 0 || fn < 0 || fp < 0 ? IPRO_E_PARAMETER : S_OK;
	for (int i = -1; hr == S_OK && i < p->c.count; i++) {
		DcClass *c = i < 0 ? p->alien : (DcClass *)p->c.items[i];
		for (int k = 0; k < c->c.count; k++) {
			int n = rank(p, &((DcDocument *)c->c.items[k])->sig, (DcDocument *)c->c.items[k], order, score);
			for (int t = 0; t <= 100; t++) {
				int32_t x = decision(p, n ? order[0] : NULL, c, n ? score[0] : 0, t, p->type);
				cost[t] += x == DCMD_MISCLASSIFIED ? mis : x == DCMD_FALSE_NEGATIVE ? fn
					: x == DCMD_FALSE_POSITIVE ? fp : 0;
			}
		}
	}
	*out = 0;
	for (int t = 1; t <= 100; t++)
		*out = cost[t] <= cost[*out] ? t : *out;
	free(order);
	free(score);
	return hr;
}

VTABLE(project_vtbl, 43)
	SLOT(0, coll_NewEnum) SLOT(1, project_GetItem) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, project_GetUniqueID) SLOT(5, project_GetEditable) SLOT(6, project_GetDirty) SLOT(7, project_GetName)
	SLOT(8, project_SetName) SLOT(9, project_GetTrained) SLOT(10, project_GetWarnings)
	SLOT(11, project_GetConfidenceThreshold) SLOT(12, project_SetConfidenceThreshold)
	SLOT(13, project_GetSettingManager) SLOT(14, project_GetAlienClass) SLOT(15, project_GetClassifier)
	SLOT(16, project_SetClassifier) SLOT(17, project_SetCache) SLOT(18, project_GetType) SLOT(19, project_SetType)
	SLOT(20, project_GetMetaWords) SLOT(21, project_SetMetaWords) SLOT(22, project_GetDefaultMetaWords)
	SLOT(23, project_GetStopWords) SLOT(24, project_SetStopWords) SLOT(25, project_GetDefaultStopWords)
	SLOT(26, project_Save) SLOT(27, project_Add) SLOT(28, project_Remove)
	SLOT(29, project_ItemByUniqueID) SLOT(30, project_Check) SLOT(31, project_CalculateBestConfidence)
	SLOT(32, project_Train) SLOT(33, project_CancelAsynchronousCall) SLOT(34, project_WaitForTrained)
	SLOT(35, project_ClearCache) SLOT(36, project_GetDecision) SLOT(37, project_GetDecisionByName)
	SLOT(38, project_ClassifyPage) SLOT(39, project_ClassifyText) SLOT(40, project_ClassifyFile)
	SLOT(41, project_ClassifyImage) SLOT(42, project_WaitForClassification)
VTABLE_END
static const ClassInfo project_class = { "DocumentClassifierProject", project_vtbl, 43, project_destroy,
	{ &IID_IDocumentClassifierProjectEvents } };

static const char *project_name(Object *o)
{
	return ((Project *)o)->name;
}

/* ---- DocumentClassifierProjects ---- */

static Project *project_new(Collection *c, const char *name, Object *settings)
{
	Project *p = obj_new_owned(sizeof(Project), &project_class, &c->base);
	p->c.engine = c->engine;
	p->c.name_of = class_name;
	p->unique_id = next_unique_id();
	p->name = str_dup(name);
	p->threshold = 50;
	p->editable = VARIANT_TRUE;
	p->settings = settings;
	p->alien = class_new(p, "");
	return p;
}

static HRESULT projects_add(Collection *c, Project *p, void **out)
{
	p->projects = c;
	coll_add(c, &p->c.base);
	FIRE(c, &IID_IDocumentClassifierProjectsEvents, 0, ItemEventFn, &p->c.base, p->unique_id);
	return obj_out(&p->c.base, out);
}

static HRESULT projects_Add(Collection *c, BSTR name, Object *settings, void **out)
{
	char *s = str_of(name);
	Project *p = project_new(c, s, settings);
	free(s);
	return projects_add(c, p, out);
}

/* the classes and documents of a project text (closed here), added to p */
static HRESULT project_read(Project *p, FILE *f)
{
	char line[65536], *s[5];
	DcClass *c = NULL;
	Attrs *a = NULL;
	VARIANT_BOOL trained = VARIANT_FALSE;
	if (!f)
		return IPRO_E_FILE;
	if (!fgets(line, sizeof line, f) || strncmp(line, "DocumentClassifierProject\t", 26) != 0) {
		fclose(f);
		return IPRO_E_FILE_FORMAT;
	}
	line[strcspn(line, "\n")] = 0;
	free(p->name);
	p->name = str_dup(line + 26);
	while (fgets(line, sizeof line, f)) {
		line[strcspn(line, "\n")] = 0;
		split_tabs(line, s, 5);
		if (strcmp(s[0], "settings") == 0) {
			p->threshold = atoi(s[1]), p->type = atoi(s[2]), p->classifier = atoi(s[3]);
			trained = (VARIANT_BOOL)atoi(s[4]);
		} else if (strcmp(s[0], "class") == 0 || strcmp(s[0], "alien") == 0) {
			c = s[0][0] == 'c' ? project_add(p, s[2]) : p->alien;
			free(c->name);
			c->name = str_dup(s[2]);
			c->hidden = (VARIANT_BOOL)atoi(s[1]);
			a = &c->attrs;
		} else if (strcmp(s[0], "document") == 0 && c) {
			DcDocument *d = document_new(c, s[3], atoi(s[2]));
			d->hidden = (VARIANT_BOOL)atoi(s[1]);
			sig_read(&d->sig, s[4]);
			class_add(c, d);
			a = &d->attrs;
		} else if (strcmp(s[0], "attribute") == 0 && a)
			attr_put(a, s[1], s[2]);
	}
	fclose(f);
	p->trained = trained;
	return S_OK;
}

/* a project of a file, or of the embedding document's custom data (CD_DOCCLASSIFIER, file) */
static HRESULT projects_Open(Collection *c, BSTR file, Object *embedding, Object *settings, VARIANT_BOOL editable,
		void **out)
{
	char *name = str_of(file);
	Project *p = project_new(c, "", settings);
	HRESULT hr = project_read(p, text_in(name, embedding, CD_DOCCLASSIFIER));
	free(name);
	*out = NULL;
	if (hr < 0)
		return hr;
	p->editable = editable ? VARIANT_TRUE : VARIANT_FALSE;
	p->dirty = VARIANT_FALSE;
	return projects_add(c, p, out);
}

static HRESULT projects_remove(Collection *c, int i)
{
	Project *p = (Project *)c->items[i];
	FIRE(c, &IID_IDocumentClassifierProjectsEvents, 1, ItemEventFn, &p->c.base, p->unique_id);
	p->projects = NULL;
	coll_remove_at(c, i);
	return S_OK;
}

static HRESULT projects_Remove(Collection *c, VARIANT which)
{
	int i = coll_find(c, &which, &project_class);
	return i < 0 ? IPRO_E_NOT_FOUND : projects_remove(c, i);
}

static HRESULT projects_RemoveAll(Collection *c)
{
	while (c->count)
		projects_remove(c, c->count - 1);
	return S_OK;
}

ITEM_BY_UNIQUE_ID(projects, Collection, intptr_t, o, Project, unique_id)

VTABLE(projects_vtbl, 9)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, projects_Add) SLOT(5, projects_Remove) SLOT(6, projects_RemoveAll) SLOT(7, projects_Open)
	SLOT(8, projects_ItemByUniqueID)
VTABLE_END
static const ClassInfo projects_class = { "DocumentClassifierProjects", projects_vtbl, 9, coll_destroy,
	{ &IID_IDocumentClassifierProjectsEvents } };

Object *document_classifier_projects_new(Object *engine)
{
	Collection *c = obj_new_owned(sizeof(Collection), &projects_class, engine);
	c->engine = engine;
	c->name_of = project_name;
	return &c->base;
}

/* ---- the Page's classification slots ---- */

/* the page's classification cut at its tabs (free f[0] and f); how many fields */
static int classification_of(Page *p, char ***f)
{
	CDItem *it = cd_find(&p->cd, CD_DOCCLASSIFIER, "");
	char *s = it ? variant_str(&it->value) : NULL;
	int n = 0;
	*f = NULL;
	while (s) {
		*f = realloc(*f, (n + 1) * sizeof(char *));
		(*f)[n++] = strsep(&s, "\t");
	}
	return n;
}

/* the project that classified the page, its class count and the best class's confidence; "" when none did */
HRESULT page_GetClassificationProject(Page *p, int32_t *confidence, int32_t *classes, BSTR *name)
{
	char **f;
	int n = classification_of(p, &f);
	HRESULT hr;
	*classes = n > 1 ? atoi(f[1]) : 0;
	*confidence = n > 3 ? atoi(f[3]) : 0;
	hr = out_bstr(n ? f[0] : "", name);
	if (n)
		free(f[0]);
	free(f);
	return hr;
}

/* each class's confidence of the page's classification, then the form template applied to it */
HRESULT page_GetClassificationInfo(Page *p, SAFEARRAY **out)
{
	char **f;
	int n = classification_of(p, &f), k = n > 2 ? n - 2 : 0;
	int32_t confidence, page;
	BSTR t = NULL;
	VARIANT *v;
	page_GetAppliedTemplate(p, &confidence, &page, &t);
	*out = SafeArrayCreateVector(VT_VARIANT, 0, k + (SysStringLen(t) ? 2 : 0));
	v = (*out)->pvData;
	for (int i = 0; i < k; i += 2) {
		variant_set_str(&v[i], f[2 + i]);
		variant_set_int(&v[i + 1], atoi(f[3 + i]));
	}
	if (SysStringLen(t)) {
		v[k].vt = VT_BSTR;
		v[k].bstrVal = t;
		variant_set_int(&v[k + 1], confidence);
	} else
		SysFreeString(t);
	if (n)
		free(f[0]);
	free(f);
	return S_OK;
}
