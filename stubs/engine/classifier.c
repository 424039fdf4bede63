/* Stand-in for the native IproPlus engine: DocumentClassifierProjects, DocumentClassifierProject,
 * DocumentClassifierClass and DocumentClassifierDocument (job IP-15). A document keeps its page's image size
 * and recognised words (match.h); a page is classified by its best match among each class's documents.
 * Record arrays (DOCCLASSIFICATIONINFO, DCATTRIBUTE, DCMETAWORD, DCNGRAM) travel as the wrappers' array
 * marshalers lay them out: SAFEARRAY(VT_VARIANT) of each record's fields, record after record. */
#include <stdlib.h>
#include <string.h>
#include "match.h"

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
} DcDocument;

struct DcClass {
	Collection c;                 /* of DcDocument */
	Project *project;             /* NULL once removed */
	intptr_t unique_id;
	char *name;
	Attrs attrs;
	LangValues ngrams;
};

struct Project {
	Collection c;                 /* of DcClass */
	Collection *projects;         /* NULL once removed */
	intptr_t unique_id;
	VARIANT_BOOL trained, confident;
	char *name;
	int32_t threshold;
	LangValues metawords, stopwords;
	char **warnings;
	int nwarnings;
	DcClass *predicted;           /* the last classification, for WaitForClassification */
	int32_t confidence;
	SAFEARRAY *result;
};

typedef HRESULT (*ItemEventFn)(void *, Object *, intptr_t);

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

static HRESULT set_attr(Attrs *l, BSTR key, BSTR value)
{
	char *k = str_of(key);
	Attr *a = attr_find(l, k);
	if (!a) {
		l->items = realloc(l->items, (l->count + 1) * sizeof(Attr));
		a = &l->items[l->count++];
		a->key = k;
	} else {
		free(k);
		free(a->value);
	}
	a->value = str_of(value);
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

VTABLE(document_vtbl, 14)
	SLOT(0, document_GetEngine) SLOT(1, document_GetProject) SLOT(2, document_GetClass)
	SLOT(3, document_GetUniqueID) SLOT(6, document_GetAttributes) SLOT(10, document_GetAttribute)
	SLOT(11, document_SetAttribute) SLOT(12, document_GetOriginalPath)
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
	if (c->project)
		c->project->trained = VARIANT_FALSE;
	FIRE(c, &IID_IDocumentClassifierClassEvents, 0, ItemEventFn, &d->base, d->unique_id);
}

static void class_remove(DcClass *c, int i)
{
	DcDocument *d = (DcDocument *)c->c.items[i];
	FIRE(c, &IID_IDocumentClassifierClassEvents, 1, ItemEventFn, &d->base, d->unique_id);
	d->cls = NULL;
	coll_remove_at(&c->c, i);
	if (c->project)
		c->project->trained = VARIANT_FALSE;
}

GET_OBJ_SLOT(class, DcClass, Project, (Object *)o->project)
GET_SLOT(class, DcClass, UniqueID, intptr_t, o->unique_id)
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
	class_remove(c, i);
	return S_OK;
}

ITEM_BY_UNIQUE_ID(class, DcClass, intptr_t, &o->c, DcDocument, unique_id)

/* a new document of the page: its size and recognised words, where it came from */
static HRESULT class_add_page(DcClass *c, Page *p, void **out)
{
	DcDocument *d = obj_new_owned(sizeof(DcDocument), &document_class, &c->c.base);
	d->unique_id = next_unique_id();
	d->path = str_dup(p->origin);
	d->page = p->origin_page;
	sig_of_page(&d->sig, p);
	class_add(c, d);
	return obj_out(&d->base, out);
}

static HRESULT class_AddPage(DcClass *c, Page *p, void **out)
{
	*out = NULL;
	return p ? class_add_page(c, p, out) : E_POINTER;
}

VTABLE(class_vtbl, 22)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, class_GetProject) SLOT(6, class_GetUniqueID) SLOT(7, class_GetName)
	SLOT(8, class_SetName) SLOT(11, class_GetAttributes)
	SLOT(13, class_GetNGrams) SLOT(14, class_SetNGrams) SLOT(15, class_GetAttribute)
	SLOT(16, class_SetAttribute) SLOT(17, class_Remove) SLOT(18, class_ItemByUniqueID)
	SLOT(21, class_AddPage)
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
GET_STR_SLOT(project, Project, Name, o->name)

static HRESULT project_SetName(Project *p, BSTR value)
{
	free(p->name);
	p->name = str_of(value);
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
	return S_OK;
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

static HRESULT project_Add(Project *p, BSTR name, void **out)
{
	DcClass *c = obj_new_owned(sizeof(DcClass), &class_class, &p->c.base);
	c->c.engine = p->c.engine;
	c->project = p;
	c->unique_id = next_unique_id();
	c->name = str_of(name);
	coll_add(&p->c, &c->c.base);
	p->trained = VARIANT_FALSE;
	FIRE(p, &IID_IDocumentClassifierProjectEvents, 0, ItemEventFn, &c->c.base, c->unique_id);
	return obj_out(&c->c.base, out);
}

static HRESULT project_Remove(Project *p, VARIANT which)
{
	int i = coll_find(&p->c, &which, &class_class);
	DcClass *c;
	if (i < 0)
		return IPRO_E_NOT_FOUND;
	c = (DcClass *)p->c.items[i];
	FIRE(p, &IID_IDocumentClassifierProjectEvents, 1, ItemEventFn, &c->c.base, c->unique_id);
	c->project = NULL;
	coll_remove_at(&p->c, i);
	p->trained = VARIANT_FALSE;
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

/* each class scores its best document; the classes best first, the best one predicted and
 * confident when it reaches the threshold; ClassificationReady when asynchronous */
static HRESULT classify(Project *p, PageSig *sig, VARIANT_BOOL async, DcClass **predicted, int32_t *confidence,
		SAFEARRAY **result, VARIANT_BOOL *confident)
{
	DcClass **order = malloc((p->c.count + 1) * sizeof(DcClass *));
	int32_t *score = malloc((p->c.count + 1) * sizeof(int32_t));
	int n = 0;
	VARIANT *v;
	if (!p->trained) {
		free(order);
		free(score);
		return IPRO_E_PARAMETER;
	}
	for (int i = 0; i < p->c.count; i++) {
		DcClass *c = (DcClass *)p->c.items[i];
		int32_t best = -1;
		int at = n;
		for (int k = 0; k < c->c.count; k++) {
			int32_t s = sig_compare(sig, &((DcDocument *)c->c.items[k])->sig);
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
	hr = classify(p, &sig, async, predicted, confidence, result, confident);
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
	hr = classify(p, &sig, async, predicted, confidence, result, confident);
	sig_free(&sig);
	free(s);
	return hr;
}

static HRESULT project_WaitForClassification(Project *p, DcClass **predicted, int32_t *confidence,
		SAFEARRAY **result, VARIANT_BOOL *confident, int32_t ms, VARIANT_BOOL *success)
{
	*success = p->result ? VARIANT_TRUE : VARIANT_FALSE;
	return classification(p, predicted, confidence, result, confident);
}

VTABLE(project_vtbl, 43)
	SLOT(0, coll_NewEnum) SLOT(1, project_GetItem) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, project_GetUniqueID) SLOT(7, project_GetName) SLOT(8, project_SetName)
	SLOT(9, project_GetTrained) SLOT(10, project_GetWarnings) SLOT(11, project_GetConfidenceThreshold)
	SLOT(12, project_SetConfidenceThreshold)
	SLOT(20, project_GetMetaWords) SLOT(21, project_SetMetaWords) SLOT(23, project_GetStopWords)
	SLOT(24, project_SetStopWords) SLOT(27, project_Add) SLOT(28, project_Remove)
	SLOT(29, project_ItemByUniqueID) SLOT(30, project_Check) SLOT(32, project_Train)
	SLOT(34, project_WaitForTrained) SLOT(38, project_ClassifyPage) SLOT(39, project_ClassifyText)
	SLOT(42, project_WaitForClassification)
VTABLE_END
static const ClassInfo project_class = { "DocumentClassifierProject", project_vtbl, 43, project_destroy,
	{ &IID_IDocumentClassifierProjectEvents } };

static const char *project_name(Object *o)
{
	return ((Project *)o)->name;
}

/* ---- DocumentClassifierProjects ---- */

static HRESULT projects_Add(Collection *c, BSTR name, Object *settings, void **out)
{
	Project *p = obj_new_owned(sizeof(Project), &project_class, &c->base);
	p->c.engine = c->engine;
	p->c.name_of = class_name;
	p->projects = c;
	p->unique_id = next_unique_id();
	p->name = str_of(name);
	p->threshold = 50;
	coll_add(c, &p->c.base);
	FIRE(c, &IID_IDocumentClassifierProjectsEvents, 0, ItemEventFn, &p->c.base, p->unique_id);
	return obj_out(&p->c.base, out);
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
	SLOT(4, projects_Add) SLOT(5, projects_Remove) SLOT(6, projects_RemoveAll) SLOT(8, projects_ItemByUniqueID)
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
