/* Stand-in for the native IproPlus engine: export: Converters, Converter, ConverterProperty,
 * ConverterEnumValues, ConverterEnumValue, and ConvertResults, which writes the recognised text as plain text
 * or HTML with the converter's settings. */
#include <iconv.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "page.h"
#include "ip.h"

static IID IID_IConvertersEvents;

__attribute__((constructor)) static void converters_iids(void)
{
	guid_parse("35577398-E1CA-4044-AC04-AB187122A3DC", &IID_IConvertersEvents);
}

/* the converters and their properties: name, type, default, the enum's value names ("|"-separated) */
typedef struct { const char *name; int32_t type; const char *def, *values; } PropDef;
static const PropDef text_props[] = {
	{ "PageBreak", PT_BOOL, "0", NULL },
	{ "LineEnding", PT_ENUM, "0", "LF|CRLF" },
	{ "Encoding", PT_ENUM, "0", "UTF-8|UTF-16LE|ISO-8859-1" },
	{ NULL, 0, NULL, NULL } };
static const PropDef html_props[] = {
	{ "Title", PT_STRING, "", NULL },
	{ "PageBreak", PT_BOOL, "-1", NULL },
	{ NULL, 0, NULL, NULL } };
static const struct { const char *name, *display, *ext; const PropDef *props; } kinds[] = {
	{ "Text", "Plain text", "txt", text_props },
	{ "HTML", "HTML page", "html", html_props } };

typedef struct Converter Converter;

typedef struct {
	Object base;
	Converter *conv;      /* not referenced: the converter holds its properties */
	const PropDef *def;
	VARIANT value;
} Property;

struct Converter {
	Collection c;         /* the properties */
	int kind;
	char *name;
	Converter *parent;    /* referenced, for clones */
	int32_t file_option, level;
	VARIANT children[2];  /* SetChildConverters: the names and the sub-paths (VT_ARRAY | VT_BSTR) */
};

typedef struct {
	Object base;
	int32_t value;
	char *name;
} EnumValue;

static const ClassInfo property_class, converter_class, enum_value_class, enum_values_class;

static void prop_default(Property *p)
{
	VariantClear(&p->value);
	if (p->def->type == PT_STRING)
		variant_set_str(&p->value, p->def->def);
	else if (p->def->type == PT_BOOL) {
		p->value.vt = VT_BOOL;
		p->value.boolVal = (VARIANT_BOOL)atoi(p->def->def);
	} else
		variant_set_int(&p->value, atoi(p->def->def));
}

static int32_t prop_int(Converter *c, const char *name)
{
	int32_t v = 0;
	for (int i = 0; i < c->c.count; i++)
		if (strcmp(((Property *)c->c.items[i])->def->name, name) == 0)
			variant_int(&((Property *)c->c.items[i])->value, &v);
	return v;
}

static char *prop_str(Converter *c, const char *name)
{
	for (int i = 0; i < c->c.count; i++)
		if (strcmp(((Property *)c->c.items[i])->def->name, name) == 0)
			return variant_str(&((Property *)c->c.items[i])->value);
	return str_dup("");
}

/* value names of an enum property; count returned */
static int enum_names(const PropDef *d, char names[][32])
{
	int n = 0;
	for (const char *s = d->values; s && *s && n < 8; n++) {
		size_t len = strcspn(s, "|");
		snprintf(names[n], 32, "%.*s", (int)len, s);
		s += len + (s[len] == '|');
	}
	return n;
}

static HRESULT prop_set(Property *p, const VARIANT *v)
{
	int32_t i;
	char *s, names[8][32];
	VARIANT nv = { 0 };
	if (p->def->type == PT_STRING) {
		if (!(s = variant_str(v)))
			return IPRO_E_PARAMETER;
		variant_set_str(&nv, s);
		free(s);
	} else if (p->def->type == PT_ENUM && (s = variant_str(v))) {   /* an enum value by name */
		int n = enum_names(p->def, names), k;
		for (k = 0; k < n && strcmp(names[k], s) != 0; k++)
			;
		free(s);
		if (k == n)
			return IPRO_E_PARAMETER;
		variant_set_int(&nv, k);
	} else if (!variant_int(v, &i) || (p->def->type == PT_ENUM && (i < 0 || i >= enum_names(p->def, names))))
		return IPRO_E_PARAMETER;
	else if (p->def->type == PT_BOOL) {
		nv.vt = VT_BOOL;
		nv.boolVal = i ? VARIANT_TRUE : VARIANT_FALSE;
	} else
		variant_set_int(&nv, i);
	VariantClear(&p->value);
	p->value = nv;
	return S_OK;
}

/* ---- ConverterEnumValues / ConverterEnumValue ---- */

static void enum_value_destroy(Object *o)
{
	free(((EnumValue *)o)->name);
}

GET_SLOT(ev, EnumValue, Value, int32_t, o->value)
GET_STR_SLOT(ev, EnumValue, Name, o->name)
GET_SLOT(ev, EnumValue, Enabled, VARIANT_BOOL, VARIANT_TRUE)

VTABLE(enum_value_vtbl, 4)
	SLOT(0, ev_GetValue) SLOT(1, ev_GetName) SLOT(2, ev_GetName) SLOT(3, ev_GetEnabled)
VTABLE_END
static const ClassInfo enum_value_class = { "ConverterEnumValue", enum_value_vtbl, 4, enum_value_destroy, { NULL } };

static const char *enum_value_name(Object *o)
{
	return ((EnumValue *)o)->name;
}

VTABLE(enum_values_vtbl, 3)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByVariant) SLOT(2, coll_Count)
VTABLE_END
static const ClassInfo enum_values_class = { "ConverterEnumValues", enum_values_vtbl, 3, coll_destroy, { NULL } };

/* ---- ConverterProperty ---- */

static void property_destroy(Object *o)
{
	VariantClear(&((Property *)o)->value);
}

static HRESULT prop_GetValue(Property *p, VARIANT *v)
{
	if (!v)
		return E_POINTER;
	memset(v, 0, sizeof *v);
	return VariantCopy(v, &p->value);
}

static HRESULT prop_SetValue(Property *p, VARIANT v)
{
	return prop_set(p, &v);
}

GET_STR_SLOT(prop, Property, Name, o->def->name)

static HRESULT prop_GetFullName(Property *p, BSTR *v)
{
	char *s = str_printf("%s.%s", p->conv ? p->conv->name : "", p->def->name);
	HRESULT hr = out_bstr(s, v);
	free(s);
	return hr;
}

GET_SLOT(prop, Property, Type, int32_t, o->def->type)

static HRESULT prop_GetEnumValues(Property *p, void **v)
{
	char names[8][32];
	Collection *c;
	int n = enum_names(p->def, names);
	if (!v)
		return E_POINTER;
	if (p->def->type != PT_ENUM) {
		*v = NULL;
		return S_OK;
	}
	c = obj_new(sizeof(Collection), &enum_values_class);
	c->name_of = enum_value_name;
	for (int i = 0; i < n; i++) {
		EnumValue *e = obj_new_owned(sizeof(EnumValue), &enum_value_class, &c->base);
		e->value = i;
		e->name = str_dup(names[i]);
		coll_add(c, &e->base);
	}
	*v = c;
	return S_OK;
}

static HRESULT prop_GetCount(Property *p, int32_t *v)
{
	if (!v)
		return E_POINTER;
	*v = 0;   /* the properties here are leaves */
	return S_OK;
}

static HRESULT prop_GetItem(Property *p, VARIANT index, void **v)
{
	return IPRO_E_NOT_FOUND;
}

static HRESULT prop_flag(Property *p, VARIANT_BOOL *v)
{
	if (!v)
		return E_POINTER;
	*v = VARIANT_TRUE;
	return S_OK;
}

GET_SLOT(prop, Property, Category, int32_t, 0)

static HRESULT prop_NewEnum(Property *p, void **v)
{
	Collection none = { .count = 0 };
	return coll_NewEnum(&none, v);
}

VTABLE(property_vtbl, 13)
	SLOT(0, prop_NewEnum) SLOT(1, prop_GetValue) SLOT(2, prop_SetValue) SLOT(3, prop_GetName)
	SLOT(4, prop_GetFullName) SLOT(5, prop_GetName) SLOT(6, prop_GetType) SLOT(7, prop_GetEnumValues)
	SLOT(8, prop_GetItem) SLOT(9, prop_GetCount) SLOT(10, prop_flag) SLOT(11, prop_flag) SLOT(12, prop_GetCategory)
VTABLE_END
static const ClassInfo property_class = { "ConverterProperty", property_vtbl, 13, property_destroy, { NULL } };

/* ---- Converter ---- */

static void converter_destroy(Object *o)
{
	Converter *c = (Converter *)o;
	for (int i = 0; i < c->c.count; i++)
		((Property *)c->c.items[i])->conv = NULL;
	free(c->name);
	VariantClear(&c->children[0]);
	VariantClear(&c->children[1]);
	coll_destroy(o);
}

static const char *property_name(Object *o)
{
	return ((Property *)o)->def->name;
}

/* owned by the engine, or a root of its own when engine is NULL */
static Converter *converter_new(Object *engine, int kind, const char *name, Converter *from)
{
	Converter *c = engine ? obj_new_owned(sizeof(Converter), &converter_class, engine)
		: obj_new(sizeof(Converter), &converter_class);
	c->kind = kind;
	c->name = str_dup(name);
	c->c.engine = engine;
	c->c.name_of = property_name;
	for (const PropDef *d = kinds[kind].props; d->name; d++) {
		Property *p = obj_new_owned(sizeof(Property), &property_class, &c->c.base);
		p->conv = c;
		p->def = d;
		if (from)
			VariantCopy(&p->value, &((Property *)from->c.items[d - kinds[kind].props])->value);
		else
			prop_default(p);
		coll_add(&c->c, &p->base);
	}
	for (int k = 0; k < 2; k++) {
		c->children[k].vt = VT_ARRAY | VT_BSTR;
		c->children[k].parray = SafeArrayCreateVector(VT_BSTR, 0, 0);
	}
	if (from) {
		c->parent = from;
		c->file_option = from->file_option, c->level = from->level;
	}
	return c;
}

/* a property by its full name ("Text.PageBreak") or its own name */
static Property *converter_prop(Converter *c, BSTR full)
{
	char *s = str_of(full), *dot = strrchr(s, '.');
	Property *found = NULL;
	if (!dot || (strncmp(s, c->name, dot - s) == 0 && strlen(c->name) == (size_t)(dot - s)))
		for (int i = 0; i < c->c.count && !found; i++)
			if (strcmp(((Property *)c->c.items[i])->def->name, dot ? dot + 1 : s) == 0)
				found = (Property *)c->c.items[i];
	free(s);
	return found;
}

static HRESULT conv_GetProperty(Converter *c, BSTR full, VARIANT *v)
{
	Property *p = converter_prop(c, full);
	return p ? prop_GetValue(p, v) : IPRO_E_NOT_FOUND;
}

static HRESULT conv_SetProperty(Converter *c, BSTR full, VARIANT v)
{
	Property *p = converter_prop(c, full);
	return p ? prop_set(p, &v) : IPRO_E_NOT_FOUND;
}

GET_STR_SLOT(conv, Converter, Name, o->name)
GET_STR_SLOT(conv, Converter, DisplayName, kinds[o->kind].display)
GET_STR_SLOT(conv, Converter, Extension, kinds[o->kind].ext)

static HRESULT conv_SetDefaults(Converter *c)
{
	for (int i = 0; i < c->c.count; i++)
		prop_default((Property *)c->c.items[i]);
	c->file_option = CONV_FILEOPTIONS_1FILE;
	c->level = CONV_FORMATLEVEL_DONTCARE;
	return S_OK;
}

/* settings files: one "Converter.Property=value" line a property */
static void conv_write(Converter *c, FILE *f)
{
	for (int i = 0; i < c->c.count; i++) {
		Property *p = (Property *)c->c.items[i];
		char *s = variant_str(&p->value);
		int32_t n = 0;
		variant_int(&p->value, &n);
		if (s)
			fprintf(f, "%s.%s=%s\n", c->name, p->def->name, s);
		else
			fprintf(f, "%s.%s=%d\n", c->name, p->def->name, n);
		free(s);
	}
}

static void conv_line(Converter *c, char *line)
{
	char *eq = strchr(line, '=');
	BSTR full;
	Property *p;
	VARIANT v;
	if (!eq)
		return;
	*eq = 0;
	line[strcspn(line, "\n")] = 0;
	eq[1 + strcspn(eq + 1, "\n")] = 0;
	full = bstr(line);
	if ((p = converter_prop(c, full)) && strchr(line, '.')) {
		if (p->def->type == PT_STRING)
			variant_set_str(&v, eq + 1);
		else
			variant_set_int(&v, atoi(eq + 1));
		prop_set(p, &v);
		VariantClear(&v);
	}
	SysFreeString(full);
	*eq = '=';
}

/* Load/SaveSettings of converters: the file is "[IproPlus Converter Settings]" and their property lines */
static HRESULT settings_file(BSTR file, int write, Converter **list, int n)
{
	char line[4096], *name = str_of(file);
	FILE *f = fopen(name, write ? "w" : "r");
	free(name);
	if (!f)
		return IPRO_E_FILE;
	if (write)
		fputs("[IproPlus Converter Settings]\n", f);
	else if (!fgets(line, sizeof line, f) || strcmp(line, "[IproPlus Converter Settings]\n") != 0) {
		fclose(f);
		return IPRO_E_FILE_FORMAT;
	}
	for (int i = 0; write && i < n; i++)
		conv_write(list[i], f);
	while (!write && fgets(line, sizeof line, f))
		for (int i = 0; i < n; i++)
			conv_line(list[i], line);
	return fclose(f) == 0 ? S_OK : IPRO_E_FILE;
}

static HRESULT conv_LoadSettings(Converter *c, BSTR file)
{
	return settings_file(file, 0, &c, 1);
}

static HRESULT conv_SaveSettings(Converter *c, BSTR file)
{
	return settings_file(file, 1, &c, 1);
}

GET_SLOT(conv, Converter, Cloned, VARIANT_BOOL, o->parent ? VARIANT_TRUE : VARIANT_FALSE)
GET_OBJ_SLOT(conv, Converter, Parent, o->parent ? &o->parent->c.base : NULL)
GET_SET_SLOTS(conv, Converter, FileOption, int32_t, file_option)
GET_SET_SLOTS(conv, Converter, FormattingLevel, int32_t, level)

/* CopyTo/CopyFrom: the properties as the settings "<converter>.<property>" of a SettingManager (CopyTo adds
 * those it lacks) */
static HRESULT conv_CopyTo(Converter *c, Object *mgr)
{
	if (!mgr || strcmp(mgr->cls->name, "SettingManager") != 0)
		return IPRO_E_PARAMETER;
	for (int i = 0; i < c->c.count; i++) {
		Property *p = (Property *)c->c.items[i];
		char *full = str_printf("%s.%s", c->name, p->def->name);
		BSTR name = bstr(full);
		void *node = NULL;
		if (settings_set(mgr, full, &p->value) < 0)
			COM_CALL(mgr, 3 + 9, HRESULT (*)(void *, BSTR, VARIANT, int32_t, void **), name, p->value,
				STSFLG_DEFAULT, &node);
		if (node)
			COM_RELEASE(node);
		SysFreeString(name);
		free(full);
	}
	return S_OK;
}

static HRESULT conv_CopyFrom(Converter *c, Object *mgr)
{
	if (!mgr || strcmp(mgr->cls->name, "SettingManager") != 0)
		return IPRO_E_PARAMETER;
	for (int i = 0; i < c->c.count; i++) {
		Property *p = (Property *)c->c.items[i];
		char *full = str_printf("%s.%s", c->name, p->def->name);
		VARIANT v = { 0 };
		if (settings_get(mgr, full, &v) >= 0)
			prop_set(p, &v);
		VariantClear(&v);
		free(full);
	}
	return S_OK;
}

/* CloneAt: a clone of the converter, its settings copied to the SettingManager */
static HRESULT conv_CloneAt(Converter *c, Object *mgr, void **v)
{
	HRESULT hr = conv_CopyTo(c, mgr);
	return hr < 0 ? hr : obj_out(&converter_new(c->c.engine, c->kind, c->name, c)->c.base, v);
}

static HRESULT conv_GetChildConverters(Converter *c, SAFEARRAY **names, SAFEARRAY **paths)
{
	VARIANT v[2] = { { 0 } };
	if (!names || !paths)
		return E_POINTER;
	VariantCopy(&v[0], &c->children[0]);
	VariantCopy(&v[1], &c->children[1]);
	*names = v[0].parray, *paths = v[1].parray;
	return S_OK;
}

/* SetChildConverters: as many sub-paths as names, each the name of one of the engine's converters */
static HRESULT conv_SetChildConverters(Converter *c, SAFEARRAY *names, SAFEARRAY *paths)
{
	Collection *all = c->c.engine ? (Collection *)((Engine *)c->c.engine)->converters : NULL;
	VARTYPE vt[2] = { 0 };
	if (!names || !paths || SafeArrayGetVartype(names, &vt[0]) < 0 || SafeArrayGetVartype(paths, &vt[1]) < 0
			|| vt[0] != VT_BSTR || vt[1] != VT_BSTR || names->rgsabound[0].cElements != paths->rgsabound[0].cElements)
		return IPRO_E_PARAMETER;
	for (ULONG i = 0; i < names->rgsabound[0].cElements; i++) {
		VARIANT name = { .vt = VT_BSTR, .bstrVal = ((BSTR *)names->pvData)[i] };
		if (!all || coll_find(all, &name, NULL) < 0)
			return IPRO_E_PARAMETER;
	}
	VariantCopy(&c->children[0], &(VARIANT){ .vt = VT_ARRAY | VT_BSTR, .parray = names });
	VariantCopy(&c->children[1], &(VARIANT){ .vt = VT_ARRAY | VT_BSTR, .parray = paths });
	return S_OK;
}

VTABLE(converter_vtbl, 23)
	SLOT(0, coll_NewEnum) SLOT(1, conv_GetProperty) SLOT(2, conv_SetProperty) SLOT(3, conv_GetName)
	SLOT(4, conv_GetDisplayName) SLOT(5, coll_GetEngine) SLOT(6, conv_SetDefaults) SLOT(7, conv_LoadSettings)
	SLOT(8, conv_SaveSettings) SLOT(9, conv_GetCloned) SLOT(10, conv_GetParent) SLOT(11, conv_GetFileOption)
	SLOT(12, conv_SetFileOption) SLOT(13, conv_GetFormattingLevel) SLOT(14, conv_SetFormattingLevel)
	SLOT(15, coll_ItemByVariant) SLOT(16, coll_Count) SLOT(17, conv_GetExtension) SLOT(18, conv_CloneAt)
	SLOT(19, conv_CopyTo) SLOT(20, conv_CopyFrom) SLOT(21, conv_GetChildConverters) SLOT(22, conv_SetChildConverters)
VTABLE_END
static const ClassInfo converter_class = { "Converter", converter_vtbl, 23, converter_destroy, { NULL } };

/* ---- Converters ---- */

static const char *converter_name(Object *o)
{
	return ((Converter *)o)->name;
}

static HRESULT convs_SetDefaults(Collection *cs)
{
	for (int i = 0; i < cs->count; i++)
		conv_SetDefaults((Converter *)cs->items[i]);
	return S_OK;
}

static HRESULT convs_LoadSettings(Collection *cs, BSTR file)
{
	return settings_file(file, 0, (Converter **)cs->items, cs->count);
}

static HRESULT convs_SaveSettings(Collection *cs, BSTR file)
{
	return settings_file(file, 1, (Converter **)cs->items, cs->count);
}

static HRESULT convs_CloneConverter(Collection *cs, Converter *src, BSTR name, void **v)
{
	char *s = str_of(name);
	Converter *c;
	VARIANT key;
	HRESULT hr = S_OK;
	variant_set_str(&key, s);
	if (!src || src->c.base.cls != &converter_class || !*s)
		hr = IPRO_E_PARAMETER;
	else if (coll_find(cs, &key, NULL) >= 0)
		hr = IPRO_E_EXISTS;
	VariantClear(&key);
	if (hr < 0) {
		free(s);
		return hr;
	}
	c = converter_new(cs->engine, src->kind, s, src);
	free(s);
	coll_add(cs, &c->c.base);
	FIRE(cs, &IID_IConvertersEvents, 0, HRESULT (*)(void *, BSTR), name);
	return obj_out(&c->c.base, v);
}

static HRESULT convs_RemoveClonedConverter(Collection *cs, VARIANT item)
{
	int i = coll_find(cs, &item, &converter_class);
	BSTR name;
	if (i < 0)
		return IPRO_E_NOT_FOUND;
	if (!((Converter *)cs->items[i])->parent)
		return IPRO_E_READONLY;
	name = bstr(((Converter *)cs->items[i])->name);
	coll_remove_at(cs, i);
	FIRE(cs, &IID_IConvertersEvents, 1, HRESULT (*)(void *, BSTR), name);
	SysFreeString(name);
	return S_OK;
}

VTABLE(converters_vtbl, 9)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByVariant) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, convs_SetDefaults) SLOT(5, convs_LoadSettings) SLOT(6, convs_SaveSettings)
	SLOT(7, convs_RemoveClonedConverter) SLOT(8, convs_CloneConverter)
VTABLE_END
static const ClassInfo converters_class = { "Converters", converters_vtbl, 9, coll_destroy,
	{ &IID_IConvertersEvents } };

Object *converters_new(Object *engine)
{
	Collection *cs = obj_new_owned(sizeof(Collection), &converters_class, engine);
	cs->engine = engine;
	cs->name_of = converter_name;
	for (size_t k = 0; k < sizeof kinds / sizeof kinds[0]; k++)
		coll_add(cs, &converter_new(engine, (int)k, kinds[k].name, NULL)->c.base);
	return &cs->base;
}

/* ---- ConvertResults ---- */

static void append(char **out, size_t *len, const char *s)
{
	size_t n = strlen(s);
	*out = realloc(*out, *len + n + 1);
	memcpy(*out + *len, s, n + 1);
	*len += n;
}

static void append_html(char **out, size_t *len, const char *s)
{
	for (; *s; s++) {
		char c[2] = { *s, 0 };
		append(out, len, *s == '<' ? "&lt;" : *s == '>' ? "&gt;" : *s == '&' ? "&amp;" : *s == '\n' ? "<br>\n" : c);
	}
}

/* the text of the pages in the converter's format */
static char *render(Converter *c, Document *d, Page **pages, int n)
{
	char *out = NULL, *title;
	size_t len = 0;
	int page_break = prop_int(c, "PageBreak");
	append(&out, &len, "");
	if (c->kind == 1) {
		title = prop_str(c, "Title");
		append(&out, &len, "<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\">\n<title>");
		append_html(&out, &len, title);
		append(&out, &len, "</title>\n</head>\n<body>\n");
		free(title);
	}
	for (int i = 0; i < n; i++) {
		char *text = page_text(pages[i]);
		if (c->kind == 1) {
			if (i > 0 && page_break)
				append(&out, &len, "<hr>\n");
			for (char *para = text, *end; *para; para = end ? end + 2 : para + strlen(para)) {
				size_t k;
				char *piece;
				end = strstr(para, "\n\n");
				k = end ? (size_t)(end - para) : strlen(para);
				while (k && para[k - 1] == '\n')
					k--;
				piece = strndup(para, k);
				append(&out, &len, "<p>");
				append_html(&out, &len, piece);
				append(&out, &len, "</p>\n");
				free(piece);
			}
		} else {
			if (i > 0)
				append(&out, &len, page_break ? "\f" : "\n");
			append(&out, &len, text);
		}
		free(text);
	}
	if (c->kind == 1)
		append(&out, &len, "</body>\n</html>\n");
	(void)d;
	return out;
}

static HRESULT write_text(Converter *c, const char *file, const char *text)
{
	static const char *encodings[] = { "UTF-8", "UTF-16LE", "ISO-8859-1" };
	int32_t enc = c->kind == 0 ? prop_int(c, "Encoding") : 0, crlf = c->kind == 0 && prop_int(c, "LineEnding") == 1;
	char *lines = NULL, *conv, *in, *out;
	size_t len = 0, inleft, outleft, size;
	FILE *f;
	iconv_t cd;
	append(&lines, &len, "");
	for (const char *s = text; *s; s++) {
		char ch[2] = { *s, 0 };
		append(&lines, &len, *s == '\n' && crlf ? "\r\n" : ch);
	}
	size = outleft = 4 * len + 4;
	conv = out = malloc(size);
	in = lines, inleft = len;
	cd = iconv_open(encodings[enc], "UTF-8");
	if (cd == (iconv_t)-1 || iconv(cd, &in, &inleft, &out, &outleft) == (size_t)-1) {
		if (cd != (iconv_t)-1)
			iconv_close(cd);
		free(lines);
		free(conv);
		return IPRO_E_PARAMETER;   /* text the encoding can't hold */
	}
	iconv_close(cd);
	f = fopen(file, "wb");
	if (f) {
		fwrite(conv, 1, size - outleft, f);
		fclose(f);
	}
	free(lines);
	free(conv);
	return f ? S_OK : IPRO_E_FILE;
}

HRESULT convert_results(Document *d, Page *only, const char *file, Object *converter, const VARIANT *pages)
{
	Converter *c = (Converter *)converter;
	Page **list;
	int *idx = NULL, n;
	HRESULT hr = S_OK;
	char *text;
	if (!c)
		c = converter_new(NULL, 0, kinds[0].name, NULL);   /* the inner converter: plain text as it comes */
	else if (c->c.base.cls != &converter_class)
		return IPRO_E_PARAMETER;
	else
		obj_AddRef(&c->c.base);
	n = only ? 1 : pages_of(d, pages, &idx);
	if (!file || !*file || n <= 0) {
		free(idx);
		obj_Release(&c->c.base);
		return IPRO_E_PARAMETER;
	}
	list = malloc(n * sizeof(Page *));
	for (int i = 0; i < n; i++)
		list[i] = only ? only : doc_page(d, idx[i]);
	if (c->file_option == 1 && n > 1) {   /* CONV_FILEOPTIONS_1FILEPERPAGE: name_001.ext, name_002.ext, ... */
		const char *dot = strrchr(file, '.');
		for (int i = 0; hr >= 0 && i < n; i++) {
			char *each = str_printf("%.*s_%03d%s", dot ? (int)(dot - file) : (int)strlen(file), file, i + 1,
				dot ? dot : "");
			text = render(c, d, &list[i], 1);
			hr = write_text(c, each, text);
			free(text);
			free(each);
		}
	} else {
		text = render(c, d, list, n);
		hr = write_text(c, file, text);
		free(text);
	}
	free(list);
	free(idx);
	obj_Release(&c->c.base);
	return hr;
}
