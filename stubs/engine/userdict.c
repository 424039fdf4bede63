/* Stand-in for the native IproPlus engine: UDManager, UDSections/UDSection, UDItems/UDItem.
 * A user dictionary is named sections of items (a value and its attribute), kept sorted; Save/SaveAs write it
 * to its file ("[section]" lines, then "attribute<TAB>value" lines), Open reads it back, Export writes the
 * plain word list (UD_SAVE_TEXT) or the dictionary file, Import adds a word list or a dictionary file. */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "ip.h"

typedef struct UDManager UDManager;

typedef struct {
	Object base;
	char *value;
	int32_t attribute;
} UDItem;

typedef struct {
	Collection c;
	UDManager *ud;
	int new_index;
} UDItems;

typedef struct {
	Object base;
	char *name;
	UDItems *items;
} UDSection;

typedef struct {
	Collection c;
	UDManager *ud;
} UDSections;

struct UDManager {
	Object base;
	char *name;
	int dirty, embedded;
	UDSections *sections;
};

static const ClassInfo item_class, items_class, section_class, sections_class;

static void item_destroy(Object *o)
{
	free(((UDItem *)o)->value);
}

static void section_destroy(Object *o)
{
	free(((UDSection *)o)->name);
}

/* ---- UDItem(s) ---- */

GET_STR_SLOT(item, UDItem, Value, o->value)
GET_SLOT(item, UDItem, Attribute, int32_t, o->attribute)

VTABLE(item_vtbl, 2)
	SLOT(0, item_GetValue) SLOT(1, item_GetAttribute)
VTABLE_END
static const ClassInfo item_class = { "UDItem", item_vtbl, 2, item_destroy, { NULL } };

static int find_item(UDItems *c, const char *value, int32_t attribute)
{
	for (int i = 0; i < c->c.count; i++) {
		UDItem *it = (UDItem *)c->c.items[i];
		if (it->attribute == attribute && strcmp(it->value, value) == 0)
			return i;
	}
	return -1;
}

/* a new item in sorted place; an item already there is handed back */
static UDItem *add_item(UDItems *c, const char *value, int32_t attribute)
{
	int at = find_item(c, value, attribute);
	UDItem *it;
	if (at >= 0) {
		c->new_index = at;
		return (UDItem *)c->c.items[at];
	}
	it = obj_new_owned(sizeof(UDItem), &item_class, c->c.engine);
	it->value = str_dup(value);
	it->attribute = attribute;
	for (at = 0; at < c->c.count && strcmp(((UDItem *)c->c.items[at])->value, value) <= 0; at++)
		;
	coll_insert(&c->c, at, &it->base);
	c->new_index = at;
	c->ud->dirty = 1;
	return it;
}

GET_SLOT(items, UDItems, NewIndex, int32_t, o->new_index)

static HRESULT items_Add(UDItems *c, BSTR value, int32_t attribute, void **out)
{
	char *v = str_of(value);
	HRESULT hr = *v ? obj_out(&add_item(c, v, attribute)->base, out) : IPRO_E_PARAMETER;
	free(v);
	return hr;
}

static HRESULT items_Remove(UDItems *c, VARIANT item, int32_t attribute)
{
	char *v = variant_str(&item);
	int at = v ? find_item(c, v, attribute) : coll_find(&c->c, &item, &item_class);
	free(v);
	if (at < 0)
		return IPRO_E_NOT_FOUND;
	coll_remove_at(&c->c, at);
	c->ud->dirty = 1;
	return S_OK;
}

static HRESULT items_RemoveAll(UDItems *c)
{
	coll_clear(&c->c);
	c->ud->dirty = 1;
	return S_OK;
}

VTABLE(items_vtbl, 8)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, items_GetNewIndex) SLOT(5, items_Add) SLOT(6, items_Remove) SLOT(7, items_RemoveAll)
VTABLE_END
static const ClassInfo items_class = { "UDItems", items_vtbl, 8, coll_destroy, { NULL } };

/* ---- UDSection(s) ---- */

GET_STR_SLOT(section, UDSection, Name, o->name)
GET_OBJ_SLOT(section, UDSection, UDItems, &o->items->c.base)
GET_OBJ_SLOT(section, UDSection, Engine, obj_root(&o->base))

VTABLE(section_vtbl, 3)
	SLOT(0, section_GetName) SLOT(1, section_GetUDItems) SLOT(2, section_GetEngine)
VTABLE_END
static const ClassInfo section_class = { "UDSection", section_vtbl, 3, section_destroy, { NULL } };

static const char *section_name_of(Object *o)
{
	return ((UDSection *)o)->name;
}

static UDSection *find_section(UDSections *c, const char *name)
{
	for (int i = 0; i < c->c.count; i++)
		if (strcmp(((UDSection *)c->c.items[i])->name, name) == 0)
			return (UDSection *)c->c.items[i];
	return NULL;
}

static UDSection *add_section(UDSections *c, const char *name)
{
	UDSection *s = obj_new_owned(sizeof(UDSection), &section_class, c->c.engine);
	s->name = str_dup(name);
	s->items = obj_new_owned(sizeof(UDItems), &items_class, c->c.engine);
	s->items->c.engine = c->c.engine;
	s->items->ud = c->ud;
	coll_add(&c->c, &s->base);
	c->ud->dirty = 1;
	return s;
}

static HRESULT sections_Add(UDSections *c, BSTR name, void **out)
{
	char *n = str_of(name);
	HRESULT hr = !*n ? IPRO_E_PARAMETER : find_section(c, n) ? IPRO_E_EXISTS
		: obj_out(&add_section(c, n)->base, out);
	free(n);
	return hr;
}

static HRESULT sections_Remove(UDSections *c, VARIANT item)
{
	int at = coll_find(&c->c, &item, &section_class);
	if (at < 0)
		return IPRO_E_NOT_FOUND;
	coll_remove_at(&c->c, at);
	c->ud->dirty = 1;
	return S_OK;
}

static HRESULT sections_RemoveAll(UDSections *c)
{
	coll_clear(&c->c);
	c->ud->dirty = 1;
	return S_OK;
}

VTABLE(sections_vtbl, 7)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByVariant) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, sections_Add) SLOT(5, sections_Remove) SLOT(6, sections_RemoveAll)
VTABLE_END
static const ClassInfo sections_class = { "UDSections", sections_vtbl, 7, coll_destroy, { NULL } };

/* ---- the dictionary file ---- */

static HRESULT write_file(UDManager *ud, const char *file, int words_only)
{
	FILE *f = fopen(file, "w");
	if (!f)
		return IPRO_E_FILE;
	if (!words_only)
		fputs("# IproPlus user dictionary\n", f);
	for (int i = 0; i < ud->sections->c.count; i++) {
		UDSection *s = (UDSection *)ud->sections->c.items[i];
		if (!words_only)
			fprintf(f, "[%s]\n", s->name);
		for (int k = 0; k < s->items->c.count; k++) {
			UDItem *it = (UDItem *)s->items->c.items[k];
			if (words_only)
				fprintf(f, "%s\n", it->value);
			else
				fprintf(f, "%d\t%s\n", it->attribute, it->value);
		}
	}
	return fclose(f) == 0 ? S_OK : IPRO_E_FILE;
}

/* a dictionary file (its sections, or all into `into` unless keep) or a word list (all into `into`) */
static HRESULT read_file(UDManager *ud, const char *file, int keep, const char *into)
{
	FILE *f = fopen(file, "r");
	char *line = NULL;
	size_t cap = 0;
	ssize_t len;
	int dict = 0, first = 1;
	UDSection *s = NULL;
	if (!f)
		return IPRO_E_FILE;
	while ((len = getline(&line, &cap, f)) >= 0) {
		char *value = line, *tab;
		int32_t attribute = WALITERAL;
		while (len && (line[len - 1] == '\n' || line[len - 1] == '\r'))
			line[--len] = 0;
		if (first && strcmp(line, "# IproPlus user dictionary") == 0)
			dict = 1;
		first = 0;
		if (!*line || (dict && *line == '#'))
			continue;
		if (dict && *line == '[' && line[len - 1] == ']') {
			line[len - 1] = 0;
			if (keep)
				s = find_section(ud->sections, line + 1) ? find_section(ud->sections, line + 1)
					: add_section(ud->sections, line + 1);
			continue;
		}
		if (dict && (tab = strchr(line, '\t'))) {
			*tab = 0;
			attribute = atoi(line);
			value = tab + 1;
		}
		if (!s || !keep)
			s = find_section(ud->sections, into) ? find_section(ud->sections, into)
				: add_section(ud->sections, into);
		add_item(s->items, value, attribute);
	}
	free(line);
	fclose(f);
	return S_OK;
}

/* ---- UDManager ---- */

GET_OBJ_SLOT(ud, UDManager, UDSections, &o->sections->c.base)
GET_SLOT(ud, UDManager, IsDirty, VARIANT_BOOL, o->dirty ? VARIANT_TRUE : VARIANT_FALSE)
GET_STR_SLOT(ud, UDManager, Name, o->name)
GET_SLOT(ud, UDManager, Embedded, VARIANT_BOOL, o->embedded ? VARIANT_TRUE : VARIANT_FALSE)
GET_OBJ_SLOT(ud, UDManager, Engine, obj_root(&o->base))

static HRESULT ud_Save(UDManager *ud)
{
	HRESULT hr;
	if (!ud->name || !*ud->name)
		return IPRO_E_FILE;
	if ((hr = write_file(ud, ud->name, 0)) >= 0)
		ud->dirty = 0;
	return hr;
}

static HRESULT ud_SaveAs(UDManager *ud, BSTR name, void *document)
{
	free(ud->name);
	ud->name = str_of(name);
	ud->embedded = document != NULL;
	return ud_Save(ud);
}

static HRESULT ud_Close(UDManager *ud)
{
	coll_clear(&ud->sections->c);
	free(ud->name);
	ud->name = NULL;
	ud->dirty = ud->embedded = 0;
	return S_OK;
}

static HRESULT ud_Create(UDManager *ud)
{
	return ud_Close(ud);
}

static HRESULT ud_Open(UDManager *ud, BSTR name, void *document)
{
	char *n = str_of(name);
	HRESULT hr;
	FILE *f = fopen(n, "r");
	if (!f) {
		free(n);
		return IPRO_E_FILE;
	}
	fclose(f);
	ud_Close(ud);
	hr = read_file(ud, n, 1, "0");
	ud->name = n;
	ud->embedded = document != NULL;
	ud->dirty = 0;
	return hr;
}

static HRESULT ud_Export(UDManager *ud, BSTR name, int32_t style)
{
	char *n = str_of(name);
	HRESULT hr = write_file(ud, n, style == UD_SAVE_TEXT);
	free(n);
	return hr;
}

static HRESULT ud_Import(UDManager *ud, BSTR name, VARIANT_BOOL keep, BSTR section)
{
	char *n = str_of(name), *s = str_of(section);
	HRESULT hr = read_file(ud, n, keep != VARIANT_FALSE, *s ? s : "0");
	free(n);
	free(s);
	return hr;
}

static void ud_destroy(Object *o)
{
	free(((UDManager *)o)->name);
}

VTABLE(ud_vtbl, 12)
	SLOT(0, ud_GetUDSections) SLOT(1, ud_GetIsDirty) SLOT(2, ud_GetName) SLOT(3, ud_GetEmbedded)
	SLOT(4, ud_GetEngine) SLOT(5, ud_Save) SLOT(6, ud_SaveAs) SLOT(7, ud_Close) SLOT(8, ud_Create)
	SLOT(9, ud_Open) SLOT(10, ud_Export) SLOT(11, ud_Import)
VTABLE_END
static const ClassInfo ud_class = { "UDManager", ud_vtbl, 12, ud_destroy, { NULL } };

Object *ud_manager_new(Engine *e)
{
	UDManager *ud = obj_new_owned(sizeof(UDManager), &ud_class, &e->base);
	ud->sections = obj_new_owned(sizeof(UDSections), &sections_class, &e->base);
	ud->sections->c.engine = &e->base;
	ud->sections->c.name_of = section_name_of;
	ud->sections->ud = ud;
	return &ud->base;
}
