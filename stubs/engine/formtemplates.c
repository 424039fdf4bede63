/* Stand-in for the native IproPlus engine: FormTemplateLibraries, FormTemplateLibrary, FormTemplate,
 * MatchingFormTemplates and MatchingFormTemplate, and the page comparison of match.h.
 * A template keeps its page's image size, recognised words and user zones; a library is saved as text:
 *   FormTemplateLibrary\t<name>
 *   template\t<name>\t<folder>\t<page>\t<width>\t<height>\t<words>
 *   zone\t<type>\t<left>\t<top>\t<right>\t<bottom>         (the zones of the template above)
 * to a file or into a document's custom data; a template alone is saved as a library of it. A page keeps its
 * template in memory (the one applied to it or made of it) in its custom data (CD_FORMTEMPLATE, ""). */
#include <ctype.h>
#include <stdlib.h>
#include <string.h>
#include "match.h"

static const IID IID_IFormTemplateLibrariesEvents =
	{ 0xE76E885A, 0x8C6A, 0x48E7, { 0x97, 0x9C, 0xF1, 0xD2, 0xD1, 0x55, 0x27, 0x76 } };
static const IID IID_IFormTemplateLibraryEvents =
	{ 0xAD8218A0, 0x5723, 0x45C0, { 0xBB, 0xF7, 0xB1, 0x6C, 0x51, 0xA4, 0xC9, 0xFD } };

/* ---- comparing pages ---- */

static int cmp_str(const void *a, const void *b)
{
	return strcmp(*(char **)a, *(char **)b);
}

void sig_of_text(PageSig *s, int32_t width, int32_t height, const char *text)
{
	char *buf = str_dup(text), *w;
	int n = 0;
	memset(s, 0, sizeof *s);
	s->width = width;
	s->height = height;
	for (char *c = buf; *c; c++)
		*c = isalnum((unsigned char)*c) || (*c & 0x80) ? tolower((unsigned char)*c) : ' ';
	for (w = strtok(buf, " "); w; w = strtok(NULL, " ")) {
		s->words = realloc(s->words, (n + 1) * sizeof(char *));
		s->words[n++] = str_dup(w);
	}
	if (n)
		qsort(s->words, n, sizeof(char *), cmp_str);
	for (int i = 0; i < n; i++)
		if (s->nwords && strcmp(s->words[s->nwords - 1], s->words[i]) == 0)
			free(s->words[i]);
		else
			s->words[s->nwords++] = s->words[i];
	free(buf);
}

void sig_of_page(PageSig *s, Page *p)
{
	char *text = p->recognized ? page_text(p) : NULL;
	sig_of_text(s, pixGetWidth(p->pix), pixGetHeight(p->pix), text);
	free(text);
}

void sig_free(PageSig *s)
{
	for (int i = 0; i < s->nwords; i++)
		free(s->words[i]);
	free(s->words);
	memset(s, 0, sizeof *s);
}

static double ratio(int32_t a, int32_t b)
{
	return a < b ? (double)a / b : (double)b / a;
}

/* size: 100 for the same image size, less by the ratios of the sides; words: the share of the two pages'
 * distinct words that both have. Both count half when both are known. */
int32_t sig_compare(const PageSig *a, const PageSig *b)
{
	int shared = 0, i = 0, k = 0, sized = a->width > 0 && b->width > 0, worded = a->nwords || b->nwords;
	double size = sized ? 100 * ratio(a->width, b->width) * ratio(a->height, b->height) : 0, words;
	while (i < a->nwords && k < b->nwords) {
		int c = strcmp(a->words[i], b->words[k]);
		shared += c == 0;
		i += c <= 0;
		k += c >= 0;
	}
	words = worded ? 100.0 * shared / (a->nwords + b->nwords - shared) : 0;
	return (int32_t)(sized && worded ? (size + words) / 2 : sized ? size : words);
}

void sig_write(FILE *f, const PageSig *s)
{
	fprintf(f, "%d\t%d\t", s->width, s->height);
	for (int i = 0; i < s->nwords; i++)
		fprintf(f, "%s%s", i ? " " : "", s->words[i]);
}

int sig_read(PageSig *s, const char *line)
{
	int32_t w, h;
	int n = 0;
	if (sscanf(line, "%d\t%d\t%n", &w, &h, &n) < 2 || !n)
		return 0;
	sig_of_text(s, w, h, line + n);
	return 1;
}

void split_tabs(char *s, char **f, int n)
{
	for (int i = 0; i < n; i++)
		f[i] = s ? strsep(&s, i < n - 1 ? "\t" : "") : "";
}

/* ---- texts: files, or custom data elements of a Document or Page (through its CDGetData and CDSetData) ---- */

typedef HRESULT (*CDGetFn)(Object *, int32_t, BSTR, VARIANT *);
typedef HRESULT (*CDSetFn)(Object *, int32_t, BSTR, VARIANT);

static void *cd_slot(Object *o, int get)
{
	return o->lpVtbl[3 + (strcmp(o->cls->name, "Page") == 0 ? 35 + get : get ? 5 : 10)];
}

FILE *text_in(const char *name, Object *holder, int32_t type)
{
	VARIANT v = { .vt = VT_EMPTY };
	BSTR b;
	char *s;
	FILE *f;
	if (!holder)
		return fopen(name, "r");
	b = bstr(name);
	s = ((CDGetFn)cd_slot(holder, 1))(holder, type, b, &v) >= 0 ? variant_str(&v) : NULL;
	if ((f = s ? tmpfile() : NULL)) {
		fputs(s, f);
		rewind(f);
	}
	free(s);
	VariantClear(&v);
	SysFreeString(b);
	return f;
}

HRESULT text_out(const char *name, Object *holder, int32_t type, void (*write)(FILE *f, void *what), void *what)
{
	char *s = NULL;
	size_t n;
	FILE *f = holder ? open_memstream(&s, &n) : fopen(name, "w");
	VARIANT v;
	BSTR b;
	HRESULT hr = S_OK;
	if (!f)
		return IPRO_E_FILE;
	write(f, what);
	fclose(f);
	if (holder) {
		variant_set_str(&v, s);
		b = bstr(name);
		hr = ((CDSetFn)cd_slot(holder, 0))(holder, type, b, v);
		VariantClear(&v);
		SysFreeString(b);
		free(s);
	}
	return hr;
}

/* ---- FormTemplate ---- */

typedef struct { int32_t type; IPRORECT r; } TemplateZone;

typedef struct Library Library;

typedef struct {
	Object base;
	Library *library;             /* NULL once removed */
	intptr_t unique_id;
	int32_t page;
	char *name, *folder;
	PageSig sig;
	TemplateZone *zones;
	int nzones;
} FormTemplate;

struct Library {
	Collection c;                 /* of FormTemplate */
	Collection *libraries;        /* NULL outside FormTemplateLibraries */
	intptr_t unique_id;
	VARIANT_BOOL editable, dirty;
	char *name;
};

typedef HRESULT (*TemplateEventFn)(void *, FormTemplate *, intptr_t);
typedef HRESULT (*TemplateStrEventFn)(void *, FormTemplate *, intptr_t, BSTR);

static const ClassInfo template_class;

static void template_destroy(Object *o)
{
	FormTemplate *t = (FormTemplate *)o;
	free(t->name);
	free(t->folder);
	sig_free(&t->sig);
	free(t->zones);
}

/* Name and Folder: the library changes and raises the event of that slot */
static HRESULT set_str(FormTemplate *t, char **member, BSTR value, int slot)
{
	free(*member);
	*member = str_of(value);
	if (t->library) {
		BSTR b = bstr(*member);
		t->library->dirty = VARIANT_TRUE;
		FIRE(t->library, &IID_IFormTemplateLibraryEvents, slot, TemplateStrEventFn, t, t->unique_id, b);
		SysFreeString(b);
	}
	return S_OK;
}

GET_OBJ_SLOT(template, FormTemplate, Engine, obj_root(&o->base))
GET_SLOT(template, FormTemplate, UniqueID, intptr_t, o->unique_id)
GET_SLOT(template, FormTemplate, Editable, VARIANT_BOOL, o->library ? o->library->editable : VARIANT_FALSE)
GET_STR_SLOT(template, FormTemplate, Name, o->name)

static HRESULT template_SetName(FormTemplate *t, BSTR value)
{
	return set_str(t, &t->name, value, 2);
}

GET_STR_SLOT(template, FormTemplate, Folder, o->folder)

static HRESULT template_SetFolder(FormTemplate *t, BSTR value)
{
	return set_str(t, &t->folder, value, 3);
}

GET_SLOT(template, FormTemplate, Page, int32_t, o->page)

static HRESULT template_SetPage(FormTemplate *t, int32_t value)
{
	t->page = value;
	if (t->library) {
		t->library->dirty = VARIANT_TRUE;
		FIRE(t->library, &IID_IFormTemplateLibraryEvents, 4, HRESULT (*)(void *, FormTemplate *, intptr_t, int32_t),
			t, t->unique_id, value);
	}
	return S_OK;
}

GET_OBJ_SLOT(template, FormTemplate, Library, &o->library->c.base)

static void template_zones(FormTemplate *t, Page *p)
{
	for (int i = 0; i < t->nzones; i++)
		zone_new(p, ZONE_USER, t->zones[i].type, t->zones[i].r);
}

static void template_write(FILE *f, FormTemplate *t)
{
	fprintf(f, "template\t%s\t%s\t%d\t", t->name, t->folder, t->page);
	sig_write(f, &t->sig);
	fputc('\n', f);
	for (int i = 0; i < t->nzones; i++)
		fprintf(f, "zone\t%d\t%d\t%d\t%d\t%d\n", t->zones[i].type, t->zones[i].r.left, t->zones[i].r.top,
			t->zones[i].r.right, t->zones[i].r.bottom);
}

static void template_text(FILE *f, void *t)
{
	fprintf(f, "FormTemplateLibrary\t%s\n", ((FormTemplate *)t)->name);
	template_write(f, t);
}

static HRESULT page_keep(Page *p, FormTemplate *t)
{
	return text_out("", &p->base, CD_FORMTEMPLATE, template_text, t);
}

/* applying a template gives the page the template's user zones; the page keeps it as its template */
static HRESULT template_apply(FormTemplate *t, Page *p)
{
	if (!p)
		return E_POINTER;
	template_zones(t, p);
	return page_keep(p, t);
}

static HRESULT template_Apply(FormTemplate *t, Page *p)
{
	return template_apply(t, p);
}

static FormTemplate *template_new(Library *lib, const char *name, const char *folder)
{
	FormTemplate *t = obj_new_owned(sizeof(FormTemplate), &template_class, &lib->c.base);
	t->unique_id = next_unique_id();
	t->name = str_dup(name);
	t->folder = str_dup(folder);
	return t;
}

static void library_add(Library *lib, FormTemplate *t)
{
	t->library = lib;
	coll_add(&lib->c, &t->base);
	lib->dirty = VARIANT_TRUE;
	FIRE(lib, &IID_IFormTemplateLibraryEvents, 0, TemplateEventFn, t, t->unique_id);
}

/* a template of a page: its size, words and user zones */
static FormTemplate *template_of(Library *lib, Page *p, const char *folder)
{
	char *name = p->origin ? str_printf("%s %d", strrchr(p->origin, '/') ? strrchr(p->origin, '/') + 1 : p->origin,
		p->origin_page + 1) : str_printf("Form %d", lib->c.count + 1);
	FormTemplate *t = template_new(lib, name, folder);
	sig_of_page(&t->sig, p);
	for (int i = 0; i < p->user_zones->count; i++) {
		Zone *z = (Zone *)p->user_zones->items[i];
		t->zones = realloc(t->zones, (t->nzones + 1) * sizeof(TemplateZone));
		t->zones[t->nzones].type = z->type;
		t->zones[t->nzones++].r = zone_bounds(z);
	}
	library_add(lib, t);
	free(name);
	return t;
}

/* the templates of a library text (closed here), added to lib */
static HRESULT library_read(Library *lib, FILE *f)
{
	char line[65536], *s[4];
	FormTemplate *t = NULL;
	TemplateZone z;
	if (!f)
		return IPRO_E_FILE;
	if (!fgets(line, sizeof line, f) || strncmp(line, "FormTemplateLibrary\t", 20) != 0) {
		fclose(f);
		return IPRO_E_FILE_FORMAT;
	}
	line[strcspn(line, "\n")] = 0;
	if (!lib->name)
		lib->name = str_dup(line + 20);
	while (fgets(line, sizeof line, f)) {
		line[strcspn(line, "\n")] = 0;
		if (strncmp(line, "template\t", 9) == 0) {
			split_tabs(line + 9, s, 4);
			t = template_new(lib, s[0], s[1]);
			t->page = atoi(s[2]);
			sig_read(&t->sig, s[3]);
			library_add(lib, t);
		} else if (t && sscanf(line, "zone\t%d\t%d\t%d\t%d\t%d", &z.type, &z.r.left, &z.r.top, &z.r.right,
				&z.r.bottom) == 5) {
			t->zones = realloc(t->zones, (t->nzones + 1) * sizeof z);
			t->zones[t->nzones++] = z;
		}
	}
	fclose(f);
	return S_OK;
}

/* ---- MatchingFormTemplate(s) ---- */

typedef struct {
	Object base;
	FormTemplate *t;
	int32_t confidence;
} Match;

typedef struct {
	Collection c;                 /* of Match, best first */
	Library *library;
	char *info;
} Matches;

GET_OBJ_SLOT(match, Match, Engine, obj_root(&o->base))
GET_SLOT(match, Match, UniqueID, intptr_t, o->t->unique_id)
GET_STR_SLOT(match, Match, Name, o->t->name)
GET_STR_SLOT(match, Match, Folder, o->t->folder)
GET_SLOT(match, Match, Page, int32_t, o->t->page)

static HRESULT match_GetPages(Match *m, int32_t *out)
{
	int n = 0;
	Library *lib = m->t->library;
	for (int i = 0; lib && i < lib->c.count; i++)
		n += strcmp(((FormTemplate *)lib->c.items[i])->name, m->t->name) == 0;
	*out = n;
	return S_OK;
}

GET_SLOT(match, Match, Confidence, int32_t, o->confidence)
GET_OBJ_SLOT(match, Match, Library, &o->t->library->c.base)

static HRESULT match_Apply(Match *m, Page *p)
{
	return template_apply(m->t, p);
}

VTABLE(match_vtbl, 9)
	SLOT(0, match_GetEngine) SLOT(1, match_GetUniqueID) SLOT(2, match_GetName) SLOT(3, match_GetFolder)
	SLOT(4, match_GetPage) SLOT(5, match_GetPages) SLOT(6, match_GetConfidence) SLOT(7, match_GetLibrary)
	SLOT(8, match_Apply)
VTABLE_END
static const ClassInfo match_class = { "MatchingFormTemplate", match_vtbl, 9, NULL, { NULL } };

static void matches_destroy(Object *o)
{
	coll_destroy(o);
	free(((Matches *)o)->info);
}

GET_OBJ_SLOT(matches, Matches, Library, &o->library->c.base)
GET_STR_SLOT(matches, Matches, Info, o->info)
GET_OBJ_SLOT(matches, Matches, BestMatch, o->c.count ? o->c.items[0] : NULL)

ITEM_BY_UNIQUE_ID(matches, Matches, intptr_t, &o->c, Match, t->unique_id)

VTABLE(matches_vtbl, 8)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, matches_GetLibrary) SLOT(5, matches_GetInfo) SLOT(6, matches_GetBestMatch)
	SLOT(7, matches_ItemByUniqueID)
VTABLE_END
static const ClassInfo matches_class = { "MatchingFormTemplates", matches_vtbl, 8, matches_destroy, { NULL } };

/* a folder or name argument: empty or "0" (the wrapper's default) matches every template */
static int selects(const char *filter, const char *value)
{
	return !*filter || strcmp(filter, "0") == 0 || strcmp(filter, value) == 0;
}

static Matches *library_match(Library *lib, Page *p, const char *folder, const char *name, int32_t first,
		int32_t last)
{
	Matches *m = obj_new_owned(sizeof(Matches), &matches_class, &lib->c.base);
	PageSig sig;
	m->library = lib;
	m->c.engine = lib->c.engine;
	sig_of_page(&sig, p);
	for (int i = 0; i < lib->c.count; i++) {
		FormTemplate *t = (FormTemplate *)lib->c.items[i];
		Match *x;
		int at = 0;
		if (!selects(folder, t->folder) || !selects(name, t->name) || (first >= 0 && t->page < first)
				|| (last >= 0 && t->page > last))
			continue;
		x = obj_new_owned(sizeof(Match), &match_class, &lib->c.base);
		x->t = t;
		x->confidence = sig_compare(&sig, &t->sig);
		while (at < m->c.count && ((Match *)m->c.items[at])->confidence >= x->confidence)
			at++;
		coll_insert(&m->c, at, &x->base);
	}
	m->info = m->c.count ? str_printf("%d of %d templates compared, best %s (%d)", m->c.count, lib->c.count,
		((Match *)m->c.items[0])->t->name, ((Match *)m->c.items[0])->confidence)
		: str_printf("none of %d templates compared", lib->c.count);
	sig_free(&sig);
	return m;
}

/* ---- FormTemplateLibrary ---- */

typedef HRESULT (*LibraryEventFn)(void *, Library *, intptr_t);

static void library_destroy(Object *o)
{
	coll_destroy(o);
	free(((Library *)o)->name);
}

static const char *template_name(Object *o)
{
	return ((FormTemplate *)o)->name;
}

GET_SLOT(library, Library, UniqueID, intptr_t, o->unique_id)
GET_SLOT(library, Library, Editable, VARIANT_BOOL, o->editable)
GET_SLOT(library, Library, Dirty, VARIANT_BOOL, o->dirty)
GET_STR_SLOT(library, Library, Name, o->name)

static HRESULT library_SetName(Library *lib, BSTR value)
{
	free(lib->name);
	lib->name = str_of(value);
	lib->dirty = VARIANT_TRUE;
	if (lib->libraries)
		FIRE(lib->libraries, &IID_IFormTemplateLibrariesEvents, 2, HRESULT (*)(void *, Library *, intptr_t, BSTR),
			lib, lib->unique_id, value);
	return S_OK;
}

static void library_write(FILE *f, void *o)
{
	Library *lib = o;
	fprintf(f, "FormTemplateLibrary\t%s\n", lib->name);
	for (int i = 0; i < lib->c.count; i++)
		template_write(f, (FormTemplate *)lib->c.items[i]);
}

/* to a file, or into the embedding document's custom data (CD_FORMTEMPLATELIB, file) */
static HRESULT library_Save(Library *lib, BSTR file, Object *embedding, Object *settings)
{
	char *name = str_of(file);
	HRESULT hr = text_out(name, embedding, CD_FORMTEMPLATELIB, library_write, lib);
	free(name);
	if (hr >= 0)
		lib->dirty = VARIANT_FALSE;
	return hr;
}

static HRESULT library_Add(Library *lib, VARIANT what, BSTR folder, void **out)
{
	Page *p = (what.vt == VT_DISPATCH || what.vt == VT_UNKNOWN) && what.punkVal
		&& strcmp(((Object *)what.punkVal)->cls->name, "Page") == 0 ? what.punkVal : NULL;
	char *dir = str_of(folder);
	FormTemplate *t = NULL;
	HRESULT hr = !lib->editable ? IPRO_E_READONLY : !p ? IPRO_E_PARAMETER : S_OK;
	*out = NULL;
	if (hr == S_OK)
		t = template_of(lib, p, selects(dir, "") ? "" : dir);
	free(dir);
	return t ? obj_out(&t->base, out) : hr;
}

static HRESULT library_Remove(Library *lib, VARIANT which)
{
	int i = coll_find(&lib->c, &which, &template_class);
	FormTemplate *t;
	if (i < 0)
		return IPRO_E_NOT_FOUND;
	if (!lib->editable)
		return IPRO_E_READONLY;
	t = (FormTemplate *)lib->c.items[i];
	FIRE(lib, &IID_IFormTemplateLibraryEvents, 1, TemplateEventFn, t, t->unique_id);
	t->library = NULL;
	coll_remove_at(&lib->c, i);
	lib->dirty = VARIANT_TRUE;
	return S_OK;
}

ITEM_BY_UNIQUE_ID(library, Library, intptr_t, &o->c, FormTemplate, unique_id)

static HRESULT library_Match(Library *lib, Page *p, BSTR folder, BSTR name, int32_t first, int32_t last,
		void **out)
{
	char *f = str_of(folder), *n = str_of(name);
	*out = p ? library_match(lib, p, f, n, first, last) : NULL;
	free(f);
	free(n);
	return p ? obj_out(*out, out) : E_POINTER;
}

VTABLE(library_vtbl, 14)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, library_GetUniqueID) SLOT(5, library_GetEditable) SLOT(6, library_GetDirty) SLOT(7, library_GetName)
	SLOT(8, library_SetName) SLOT(9, library_Save) SLOT(10, library_Add) SLOT(11, library_Remove)
	SLOT(12, library_ItemByUniqueID) SLOT(13, library_Match)
VTABLE_END
static const ClassInfo library_class = { "FormTemplateLibrary", library_vtbl, 14, library_destroy,
	{ &IID_IFormTemplateLibraryEvents } };

/* engine NULL: a root, a library of the moment */
static Library *library_new(Object *engine, const char *name, VARIANT_BOOL editable)
{
	Library *lib = engine ? obj_new_owned(sizeof(Library), &library_class, engine)
		: obj_new(sizeof(Library), &library_class);
	lib->c.engine = engine;
	lib->c.name_of = template_name;
	lib->unique_id = next_unique_id();
	lib->editable = editable;
	lib->name = name ? str_dup(name) : NULL;
	return lib;
}

/* the page's template in memory, read into lib; made of the page when it has none and make is set */
static FormTemplate *page_template(Page *p, Library *lib, int make)
{
	if ((library_read(lib, text_in("", &p->base, CD_FORMTEMPLATE)) < 0 || !lib->c.count) && make)
		page_keep(p, template_of(lib, p, ""));
	return lib->c.count ? (FormTemplate *)lib->c.items[0] : NULL;
}

/* a page of the template's size holding its zones */
static HRESULT template_GetUserZones(FormTemplate *t, void **out)
{
	Page *p = page_new(pixCreate(t->sig.width > 0 ? t->sig.width : 1, t->sig.height > 0 ? t->sig.height : 1, 1),
		"", 0);
	template_zones(t, p);
	obj_out(&p->user_zones->base, out);
	obj_Release(&p->base);
	return S_OK;
}

/* to a file, or into the embedding document's custom data (CD_FORMTEMPLATE, file) */
static HRESULT template_Save(FormTemplate *t, BSTR file, Object *embedding)
{
	char *name = str_of(file);
	HRESULT hr = text_out(name, embedding, CD_FORMTEMPLATE, template_text, t);
	free(name);
	return hr;
}

static HRESULT template_SaveToPage(FormTemplate *t, Page *p)
{
	return p ? page_keep(p, t) : E_POINTER;
}

/* the template takes the size, words and zones of the page's template */
static HRESULT template_LoadFromPage(FormTemplate *t, Page *p)
{
	Library *lib;
	FormTemplate *s;
	PageSig sig;
	TemplateZone *z;
	int n;
	if (!p)
		return E_POINTER;
	lib = library_new(NULL, NULL, VARIANT_TRUE);
	s = page_template(p, lib, 1);
	sig = t->sig, t->sig = s->sig, s->sig = sig;
	z = t->zones, t->zones = s->zones, s->zones = z;
	n = t->nzones, t->nzones = s->nzones, s->nzones = n;
	if (t->library)
		t->library->dirty = VARIANT_TRUE;
	obj_Release(&lib->c.base);
	return S_OK;
}

VTABLE(template_vtbl, 15)
	SLOT(0, template_GetEngine) SLOT(1, template_GetUniqueID) SLOT(2, template_GetEditable)
	SLOT(3, template_GetName) SLOT(4, template_SetName) SLOT(5, template_GetFolder) SLOT(6, template_SetFolder)
	SLOT(7, template_GetPage) SLOT(8, template_SetPage) SLOT(9, template_GetLibrary) SLOT(10, template_GetUserZones)
	SLOT(11, template_Apply) SLOT(12, template_Save) SLOT(13, template_SaveToPage) SLOT(14, template_LoadFromPage)
VTABLE_END
static const ClassInfo template_class = { "FormTemplate", template_vtbl, 15, template_destroy, { NULL } };

/* Document.ApplyFormTemplate: the best matching template of the file, or (embedded) of the page's document's
 * custom data (CD_FORMTEMPLATE, name), applied to the page */
HRESULT page_apply_form_template(Page *p, const char *name, VARIANT_BOOL embedded)
{
	Library *lib = library_new(NULL, NULL, VARIANT_FALSE);
	HRESULT hr = embedded && !p->doc ? IPRO_E_PARAMETER
		: library_read(lib, text_in(name, embedded ? (Object *)p->doc : NULL, CD_FORMTEMPLATE));
	Matches *m = hr < 0 ? NULL : library_match(lib, p, "", "", -1, -1);
	if (m)
		hr = m->c.count ? template_apply(((Match *)m->c.items[0])->t, p) : IPRO_E_NOT_FOUND;
	obj_Release(&lib->c.base);
	return hr;
}

/* ---- the Page's form template slots ---- */

HRESULT page_CreateFormTemplate(Page *p)
{
	Library *lib = library_new(NULL, NULL, VARIANT_TRUE);
	HRESULT hr = page_keep(p, template_of(lib, p, ""));
	obj_Release(&lib->c.base);
	return hr;
}

/* to a file, or (embedded) into the page's document's custom data (CD_FORMTEMPLATE, name) */
HRESULT page_SaveFormTemplate(Page *p, BSTR name, VARIANT_BOOL embedded)
{
	Library *lib = library_new(NULL, NULL, VARIANT_TRUE);
	char *s = str_of(name);
	HRESULT hr = embedded && !p->doc ? IPRO_E_PARAMETER
		: text_out(s, embedded ? (Object *)p->doc : NULL, CD_FORMTEMPLATE, template_text, page_template(p, lib, 1));
	free(s);
	obj_Release(&lib->c.base);
	return hr;
}

/* <FormTemplate zones="n" words="n"> and a <Problem> for what keeps it from matching or placing zones */
HRESULT page_CheckFormTemplate(Page *p, BSTR *xml)
{
	Library *lib = library_new(NULL, NULL, VARIANT_TRUE);
	FormTemplate *t = page_template(p, lib, 1);
	char *s = str_printf("<FormTemplate zones=\"%d\" words=\"%d\">%s%s", t->nzones, t->sig.nwords,
		t->nzones ? "" : "<Problem>no zones</Problem>",
		t->sig.nwords ? "" : "<Problem>no recognised words</Problem>"), *x;
	HRESULT hr;
	for (int i = 0; i < t->nzones; i++) {
		IPRORECT r = t->zones[i].r;
		if (r.left < 0 || r.top < 0 || r.right > t->sig.width || r.bottom > t->sig.height) {
			x = str_printf("%s<Problem>zone %d lies outside the page</Problem>", s, i);
			free(s);
			s = x;
		}
	}
	x = str_printf("%s</FormTemplate>", s);
	hr = out_bstr(x, xml);
	free(s);
	free(x);
	obj_Release(&lib->c.base);
	return hr;
}

/* the page's template: its name, page and how well it matches the page; "" when it has none */
HRESULT page_GetAppliedTemplate(Page *p, int32_t *confidence, int32_t *page, BSTR *name)
{
	Library *lib = library_new(NULL, NULL, VARIANT_TRUE);
	FormTemplate *t = page_template(p, lib, 0);
	PageSig sig;
	HRESULT hr;
	*confidence = 0;
	*page = t ? t->page : -1;
	if (t) {
		sig_of_page(&sig, p);
		*confidence = sig_compare(&sig, &t->sig);
		sig_free(&sig);
	}
	hr = out_bstr(t ? t->name : "", name);
	obj_Release(&lib->c.base);
	return hr;
}

/* ---- FormTemplateLibraries ---- */

static HRESULT libraries_add(Collection *c, Library *lib, void **out)
{
	lib->libraries = c;
	coll_add(c, &lib->c.base);
	FIRE(c, &IID_IFormTemplateLibrariesEvents, 0, LibraryEventFn, lib, lib->unique_id);
	return obj_out(&lib->c.base, out);
}

static HRESULT libraries_Add(Collection *c, BSTR name, void **out)
{
	char *s = str_of(name);
	Library *lib = library_new(c->engine, s, VARIANT_TRUE);
	free(s);
	return libraries_add(c, lib, out);
}

static HRESULT libraries_remove(Collection *c, int i)
{
	Library *lib = (Library *)c->items[i];
	FIRE(c, &IID_IFormTemplateLibrariesEvents, 1, LibraryEventFn, lib, lib->unique_id);
	lib->libraries = NULL;
	coll_remove_at(c, i);
	return S_OK;
}

static HRESULT libraries_Remove(Collection *c, VARIANT which)
{
	int i = coll_find(c, &which, &library_class);
	return i < 0 ? IPRO_E_NOT_FOUND : libraries_remove(c, i);
}

static HRESULT libraries_RemoveAll(Collection *c)
{
	while (c->count)
		libraries_remove(c, c->count - 1);
	return S_OK;
}

static HRESULT libraries_Open(Collection *c, BSTR file, Object *embedding, Object *settings, VARIANT_BOOL editable,
		void **out)
{
	char *name = str_of(file);
	Library *lib = library_new(c->engine, NULL, editable ? VARIANT_TRUE : VARIANT_FALSE);
	HRESULT hr = library_read(lib, text_in(name, embedding, CD_FORMTEMPLATELIB));
	free(name);
	*out = NULL;
	if (hr < 0)
		return hr;
	lib->dirty = VARIANT_FALSE;
	return libraries_add(c, lib, out);
}

ITEM_BY_UNIQUE_ID(libraries, Collection, intptr_t, o, Library, unique_id)

static const char *library_name(Object *o)
{
	return ((Library *)o)->name;
}

VTABLE(libraries_vtbl, 9)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, libraries_Add) SLOT(5, libraries_Remove) SLOT(6, libraries_RemoveAll) SLOT(7, libraries_Open)
	SLOT(8, libraries_ItemByUniqueID)
VTABLE_END
static const ClassInfo libraries_class = { "FormTemplateLibraries", libraries_vtbl, 9, coll_destroy,
	{ &IID_IFormTemplateLibrariesEvents } };

Object *form_template_libraries_new(Object *engine)
{
	Collection *c = obj_new_owned(sizeof(Collection), &libraries_class, engine);
	c->engine = engine;
	c->name_of = library_name;
	return &c->base;
}
