/* Stand-in for the native IproPlus engine: SettingManager and SettingNode. The settings are a tree of
 * nodes named by dotted full names; a node may hold a setting (basic, array or enum) with values and defaults.
 * Save writes them to a text file (one line per value: full name, type, index, value), Load reads them back.
 * The engine keeps its TimeOut and UILang here, so Engine.SaveSettings/LoadSettings carry them. */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "ip.h"

typedef struct Node Node;

struct Node {
	Collection c;            /* the children */
	char *name, *full;
	Node *parent;
	int has_setting, type, flags, size, is_array;
	VARIANT *values, *defaults;
	int nenum;
	int32_t *enum_values;
	char **enum_names;
};

typedef struct {
	Node root;
	Object *document;
} Manager;

static const ClassInfo node_class, manager_class;

static const struct { int type; const char *name; VARTYPE vt; } types[] = {
	{ STS_INT, "int", VT_I4 }, { STS_BOOL, "bool", VT_BOOL }, { STS_DOUBLE, "double", VT_R8 },
	{ STS_STRING, "string", VT_BSTR }, { STS_ENUM, "enum", VT_I4 },
	{ STS_INT_ARRAY, "int[]", VT_I4 }, { STS_BOOL_ARRAY, "bool[]", VT_BOOL },
	{ STS_DOUBLE_ARRAY, "double[]", VT_R8 }, { STS_STRING_ARRAY, "string[]", VT_BSTR },
};

static VARTYPE vt_of(int type)
{
	for (size_t i = 0; i < sizeof types / sizeof types[0]; i++)
		if (types[i].type == type)
			return types[i].vt;
	return VT_EMPTY;
}

static int type_of(VARTYPE vt, int array)
{
	switch (vt) {
	case VT_BOOL: return array ? STS_BOOL_ARRAY : STS_BOOL;
	case VT_R4: case VT_R8: return array ? STS_DOUBLE_ARRAY : STS_DOUBLE;
	case VT_BSTR: return array ? STS_STRING_ARRAY : STS_STRING;
	case VT_I1: case VT_UI1: case VT_I2: case VT_UI2: case VT_I4: case VT_UI4: case VT_INT: case VT_UINT:
	case VT_I8: case VT_UI8:
		return array ? STS_INT_ARRAY : STS_INT;
	default: return -1;
	}
}

/* ---- values ---- */

static int enum_index(Node *n, int32_t value)
{
	for (int i = 0; i < n->nenum; i++)
		if (n->enum_values[i] == value)
			return i;
	return -1;
}

/* turn an incoming value into the node's type */
static HRESULT coerce(Node *n, const VARIANT *in, VARIANT *out)
{
	int32_t i;
	char *s;
	memset(out, 0, sizeof *out);
	switch (vt_of(n->type)) {
	case VT_BSTR:
		if (in->vt != VT_BSTR)
			return IPRO_E_PARAMETER;
		return VariantCopy(out, in);
	case VT_R8:
		out->vt = VT_R8;
		if (in->vt == VT_R8)
			out->dblVal = in->dblVal;
		else if (in->vt == VT_R4)
			out->dblVal = in->fltVal;
		else if (variant_int(in, &i) && in->vt != VT_BOOL)
			out->dblVal = i;
		else
			return IPRO_E_PARAMETER;
		return S_OK;
	case VT_BOOL:
		if (!variant_int(in, &i) || in->vt == VT_R4 || in->vt == VT_R8)
			return IPRO_E_PARAMETER;
		out->vt = VT_BOOL;
		out->boolVal = i ? VARIANT_TRUE : VARIANT_FALSE;
		return S_OK;
	default:
		if (n->type == STS_ENUM && (s = variant_str(in))) {
			for (int k = 0; k < n->nenum; k++)
				if (strcmp(n->enum_names[k], s) == 0) {
					free(s);
					variant_set_int(out, n->enum_values[k]);
					return S_OK;
				}
			free(s);
			return IPRO_E_PARAMETER;
		}
		if (!variant_int(in, &i) || in->vt == VT_BOOL || in->vt == VT_R4 || in->vt == VT_R8)
			return IPRO_E_PARAMETER;
		if (n->type == STS_ENUM && enum_index(n, i) < 0)
			return IPRO_E_PARAMETER;
		variant_set_int(out, i);
		return S_OK;
	}
}

static int sa_count(SAFEARRAY *sa)
{
	return sa && sa->cDims == 1 ? (int)sa->rgsabound[0].cElements : 0;
}

/* element i of a one-dimensional SAFEARRAY as a VARIANT (a copy) */
static void sa_get(SAFEARRAY *sa, int i, VARIANT *out)
{
	VARTYPE vt = VT_EMPTY;
	char *p = (char *)sa->pvData + (size_t)i * sa->cbElements;
	SafeArrayGetVartype(sa, &vt);
	memset(out, 0, sizeof *out);
	if (vt == VT_VARIANT) {
		VariantCopy(out, (VARIANT *)p);
		return;
	}
	out->vt = vt;
	switch (sa->cbElements) {
	case 1: out->bVal = *(uint8_t *)p; break;
	case 2: out->iVal = *(int16_t *)p; break;
	case 4: out->lVal = *(int32_t *)p; break;
	default: out->llVal = *(int64_t *)p; break;
	}
	if (vt == VT_BSTR)
		out->bstrVal = out->bstrVal ? SysAllocStringLen(out->bstrVal, SysStringLen(out->bstrVal)) : bstr("");
}

static SAFEARRAY *sa_of(const VARIANT *values, int count, VARTYPE vt)
{
	SAFEARRAY *sa = SafeArrayCreateVector(vt, 0, count);
	for (int i = 0; i < count; i++) {
		char *p = (char *)sa->pvData + (size_t)i * sa->cbElements;
		if (vt == VT_BSTR)
			*(BSTR *)p = SysAllocStringLen(values[i].bstrVal, SysStringLen(values[i].bstrVal));
		else
			memcpy(p, &values[i].llVal, sa->cbElements);
	}
	return sa;
}

/* Index -1: the whole value (the array for an array setting); else one element */
static HRESULT get_at(Node *n, VARIANT *from, int32_t index, VARIANT *out)
{
	memset(out, 0, sizeof *out);
	if (!n->has_setting)
		return IPRO_E_NOT_FOUND;
	if (index < 0 && n->is_array) {
		out->vt = VT_ARRAY | vt_of(n->type);
		out->parray = sa_of(from, n->size, vt_of(n->type));
		return S_OK;
	}
	if (index < 0)
		index = 0;
	if (index >= n->size)
		return IPRO_E_PARAMETER;
	return VariantCopy(out, &from[index]);
}

static void set_size(Node *n, int size)
{
	for (int i = size; i < n->size; i++) {
		VariantClear(&n->values[i]);
		VariantClear(&n->defaults[i]);
	}
	n->values = realloc(n->values, (size ? size : 1) * sizeof(VARIANT));
	n->defaults = realloc(n->defaults, (size ? size : 1) * sizeof(VARIANT));
	for (int i = n->size; i < size; i++) {
		memset(&n->values[i], 0, sizeof(VARIANT));
		memset(&n->defaults[i], 0, sizeof(VARIANT));
		n->values[i].vt = n->defaults[i].vt = vt_of(n->type);
		if (n->values[i].vt == VT_BSTR) {
			n->values[i].bstrVal = bstr("");
			n->defaults[i].bstrVal = bstr("");
		}
	}
	n->size = size;
}

static HRESULT set_at(Node *n, int32_t index, const VARIANT *value)
{
	VARIANT v;
	HRESULT hr;
	if (!n->has_setting)
		return IPRO_E_NOT_FOUND;
	if (index < 0 && n->is_array) {
		int count;
		VARIANT *vals;
		if (!(value->vt & VT_ARRAY))
			return IPRO_E_PARAMETER;
		count = sa_count(value->parray);
		vals = calloc(count ? count : 1, sizeof(VARIANT));
		for (int i = 0; i < count; i++) {
			VARIANT e;
			sa_get(value->parray, i, &e);
			hr = coerce(n, &e, &vals[i]);
			VariantClear(&e);
			if (hr < 0) {
				while (i--)
					VariantClear(&vals[i]);
				free(vals);
				return hr;
			}
		}
		set_size(n, count);
		for (int i = 0; i < count; i++) {
			VariantClear(&n->values[i]);
			n->values[i] = vals[i];
		}
		free(vals);
		return S_OK;
	}
	if (index < 0)
		index = 0;
	if (index >= n->size)
		return IPRO_E_PARAMETER;
	if ((hr = coerce(n, value, &v)) < 0)
		return hr;
	VariantClear(&n->values[index]);
	n->values[index] = v;
	return S_OK;
}

/* ---- the tree ---- */

static const char *node_name_of(Object *o)
{
	return ((Node *)o)->name;
}

static void node_destroy(Object *o)
{
	Node *n = (Node *)o;
	set_size(n, 0);
	free(n->values);
	free(n->defaults);
	for (int i = 0; i < n->nenum; i++)
		free(n->enum_names[i]);
	free(n->enum_values);
	free(n->enum_names);
	free(n->name);
	free(n->full);
	coll_destroy(o);
}

static Node *node_child(Node *parent, const char *name, size_t len)
{
	for (int i = 0; i < parent->c.count; i++) {
		Node *k = (Node *)parent->c.items[i];
		if (strlen(k->name) == len && strncmp(k->name, name, len) == 0)
			return k;
	}
	return NULL;
}

static Node *node_add(Node *parent, const char *name, size_t len)
{
	Node *n = obj_new_owned(sizeof(Node), &node_class, parent->c.engine);
	n->c.engine = parent->c.engine;
	n->c.name_of = node_name_of;
	n->name = strndup(name, len);
	n->full = parent->full && *parent->full ? str_printf("%s.%s", parent->full, n->name) : str_dup(n->name);
	n->parent = parent;
	coll_add(&parent->c, &n->c.base);
	return n;
}

/* the node of a dotted path below `from`, made on the way if `make` */
static Node *node_walk(Node *from, const char *path, int make)
{
	Node *n = from;
	const char *p = path;
	if (!path || !*path)
		return NULL;
	while (n) {
		const char *dot = strchr(p, '.');
		size_t len = dot ? (size_t)(dot - p) : strlen(p);
		Node *k;
		if (!len)
			return NULL;
		if (!(k = node_child(n, p, len)) && make)
			k = node_add(n, p, len);
		n = k;
		if (!dot)
			break;
		p = dot + 1;
	}
	return n;
}

static Node *bnode(BSTR path, Node *from, int make)
{
	char *s = str_of(path);
	Node *n = node_walk(from, s, make);
	free(s);
	return n;
}

static HRESULT define(Node *n, int type, int flags, int size)
{
	if (n->has_setting)
		return IPRO_E_EXISTS;
	n->has_setting = 1;
	n->type = type;
	n->flags = flags;
	n->is_array = type >= STS_INT_ARRAY;
	set_size(n, size);
	return S_OK;
}

static void undefine(Node *n)
{
	set_size(n, 0);
	n->has_setting = 0;
	n->type = STS_NONE;
	for (int i = 0; i < n->nenum; i++)
		free(n->enum_names[i]);
	n->nenum = 0;
}

static HRESULT add_basic(Node *from, BSTR name, VARIANT def, int32_t flags, void **out)
{
	int type = type_of(def.vt, 0);
	Node *n;
	HRESULT hr;
	*out = NULL;
	if (type < 0)
		return IPRO_E_PARAMETER;
	if (!(n = bnode(name, from, 1)))
		return IPRO_E_PARAMETER;
	if ((hr = define(n, type, flags, 1)) < 0)
		return hr;
	coerce(n, &def, &n->defaults[0]);
	VariantCopy(&n->values[0], &n->defaults[0]);
	return obj_out(&n->c.base, out);
}

static HRESULT add_array(Node *from, BSTR name, VARIANT defs, int32_t flags, void **out)
{
	VARTYPE vt = VT_EMPTY;
	int type;
	Node *n;
	HRESULT hr;
	*out = NULL;
	if (!(defs.vt & VT_ARRAY) || !defs.parray)
		return IPRO_E_PARAMETER;
	SafeArrayGetVartype(defs.parray, &vt);
	if (vt == VT_VARIANT && sa_count(defs.parray)) {
		VARIANT e;
		sa_get(defs.parray, 0, &e);
		vt = e.vt;
		VariantClear(&e);
	}
	if ((type = type_of(vt, 1)) < 0 || !(n = bnode(name, from, 1)))
		return IPRO_E_PARAMETER;
	if ((hr = define(n, type, flags, 0)) < 0)
		return hr;
	if ((hr = set_at(n, -1, &defs)) < 0) {
		undefine(n);
		return hr;
	}
	for (int i = 0; i < n->size; i++) {
		VariantClear(&n->defaults[i]);
		VariantCopy(&n->defaults[i], &n->values[i]);
	}
	return obj_out(&n->c.base, out);
}

static HRESULT add_enum(Node *from, BSTR name, int32_t def, VARIANT values, VARIANT names, int32_t flags, void **out)
{
	int count;
	Node *n;
	HRESULT hr;
	*out = NULL;
	if (!(values.vt & VT_ARRAY) || !(names.vt & VT_ARRAY) || !(count = sa_count(values.parray))
			|| count != sa_count(names.parray))
		return IPRO_E_PARAMETER;
	if (!(n = bnode(name, from, 1)))
		return IPRO_E_PARAMETER;
	if ((hr = define(n, STS_ENUM, flags, 1)) < 0)
		return hr;
	n->enum_values = realloc(n->enum_values, count * sizeof(int32_t));
	n->enum_names = realloc(n->enum_names, count * sizeof(char *));
	for (int i = 0; i < count; i++) {
		VARIANT v, s;
		sa_get(values.parray, i, &v);
		sa_get(names.parray, i, &s);
		n->enum_values[i] = 0;
		variant_int(&v, &n->enum_values[i]);
		n->enum_names[i] = s.vt == VT_BSTR ? str_of(s.bstrVal) : str_dup("");
		VariantClear(&v);
		VariantClear(&s);
	}
	n->nenum = count;
	if (enum_index(n, def) < 0) {
		undefine(n);
		return IPRO_E_PARAMETER;
	}
	variant_set_int(&n->defaults[0], def);
	variant_set_int(&n->values[0], def);
	return obj_out(&n->c.base, out);
}

static HRESULT delete_node(Node *from, BSTR name, VARIANT_BOOL recursive)
{
	Node *n = bnode(name, from, 0);
	if (!n)
		return IPRO_E_NOT_FOUND;
	if (n->c.count && !recursive)
		undefine(n); /* the children stay */
	else
		coll_remove_at(&n->parent->c, coll_index_of(&n->parent->c, &n->c.base));
	return S_OK;
}

static void to_default(Node *n, int recursive)
{
	for (int i = 0; i < n->size; i++) {
		VariantClear(&n->values[i]);
		VariantCopy(&n->values[i], &n->defaults[i]);
	}
	if (recursive)
		for (int i = 0; i < n->c.count; i++)
			to_default((Node *)n->c.items[i], 1);
}

static int is_default(Node *n)
{
	for (int i = 0; i < n->size; i++) {
		VARIANT *a = &n->values[i], *b = &n->defaults[i];
		if (a->vt == VT_BSTR ? SysStringByteLen(a->bstrVal) != SysStringByteLen(b->bstrVal)
				|| memcmp(a->bstrVal, b->bstrVal, SysStringByteLen(a->bstrVal)) : a->llVal != b->llVal)
			return 0;
	}
	return 1;
}

/* copy n (and its children if recursive) to the same full name below root `to` */
static void copy_node(Node *n, Node *to, int recursive)
{
	Node *d = node_walk(to, n->full, 1);
	if (n->has_setting) {
		undefine(d);
		define(d, n->type, n->flags, n->size);
		for (int i = 0; i < n->size; i++) {
			VariantCopy(&d->values[i], &n->values[i]);
			VariantCopy(&d->defaults[i], &n->defaults[i]);
		}
		d->enum_values = realloc(d->enum_values, (n->nenum ? n->nenum : 1) * sizeof(int32_t));
		d->enum_names = realloc(d->enum_names, (n->nenum ? n->nenum : 1) * sizeof(char *));
		for (int i = 0; i < n->nenum; i++) {
			d->enum_values[i] = n->enum_values[i];
			d->enum_names[i] = str_dup(n->enum_names[i]);
		}
		d->nenum = n->nenum;
	}
	if (recursive)
		for (int i = 0; i < n->c.count; i++)
			copy_node((Node *)n->c.items[i], to, 1);
}

/* ---- the settings file ---- */

static void put_escaped(FILE *f, const char *s)
{
	for (; *s; s++)
		if (*s == '\\' || *s == '\t' || *s == '\n')
			fprintf(f, "\\%c", *s == '\t' ? 't' : *s == '\n' ? 'n' : '\\');
		else
			fputc(*s, f);
}

static char *unescape(char *s)
{
	char *r = s, *w = s;
	for (; *r; r++, w++) {
		if (*r == '\\' && r[1]) {
			r++;
			*w = *r == 't' ? '\t' : *r == 'n' ? '\n' : *r;
		} else
			*w = *r;
	}
	*w = 0;
	return s;
}

static const char *type_name(int type)
{
	for (size_t i = 0; i < sizeof types / sizeof types[0]; i++)
		if (types[i].type == type)
			return types[i].name;
	return "none";
}

static void save_node(FILE *f, Node *n, int full)
{
	if (n->has_setting && (full || !is_default(n)))
		for (int i = 0; i < n->size; i++) {
			VARIANT *v = &n->values[i];
			put_escaped(f, n->full);
			fprintf(f, "\t%s\t%d\t", type_name(n->type), i);
			if (v->vt == VT_BSTR) {
				char *s = str_of(v->bstrVal);
				put_escaped(f, s);
				free(s);
			} else if (v->vt == VT_R8)
				fprintf(f, "%.17g", v->dblVal);
			else if (v->vt == VT_BOOL)
				fprintf(f, "%d", v->boolVal ? 1 : 0);
			else
				fprintf(f, "%d", v->lVal);
			fputc('\n', f);
		}
	for (int i = 0; i < n->c.count; i++)
		save_node(f, (Node *)n->c.items[i], full);
}

static HRESULT save(Node *n, const char *file, int full, int append)
{
	FILE *f = fopen(file, append ? "a" : "w");
	if (!f)
		return IPRO_E_FILE;
	if (!append || ftell(f) == 0)
		fputs("# IproPlus settings: full name, type, index, value\n", f);
	save_node(f, n, full);
	return fclose(f) == 0 ? S_OK : IPRO_E_FILE;
}

static HRESULT load(Node *root, const char *file)
{
	FILE *f = fopen(file, "r");
	char *line = NULL, *field[4];
	size_t cap = 0;
	ssize_t len;
	HRESULT hr = S_OK;
	if (!f)
		return IPRO_E_FILE;
	while (hr >= 0 && (len = getline(&line, &cap, f)) >= 0) {
		char *p = line;
		int k, type = -1, index;
		Node *n;
		VARIANT v;
		if (len && line[len - 1] == '\n')
			line[--len] = 0;
		if (!*line || *line == '#')
			continue;
		for (k = 0; k < 4 && p; k++) {
			field[k] = p;
			if (k < 3 && (p = strchr(p, '\t')))
				*p++ = 0;
		}
		for (size_t i = 0; k == 4 && i < sizeof types / sizeof types[0]; i++)
			if (strcmp(types[i].name, field[1]) == 0)
				type = types[i].type;
		index = atoi(field[2]);
		if (k < 4 || type < 0 || index < 0) {
			hr = IPRO_E_FILE_FORMAT;
			break;
		}
		n = node_walk(root, unescape(field[0]), 1);
		if (!n->has_setting)  /* a setting the file brings: made as it was saved (an enum as an int) */
			define(n, type == STS_ENUM ? STS_INT : type, 0, 0);
		if (n->is_array && index >= n->size)
			set_size(n, index + 1);
		unescape(field[3]);
		memset(&v, 0, sizeof v);
		if (type == STS_STRING || type == STS_STRING_ARRAY)
			variant_set_str(&v, field[3]);
		else if (type == STS_DOUBLE || type == STS_DOUBLE_ARRAY) {
			v.vt = VT_R8;
			v.dblVal = strtod(field[3], NULL);
		} else if (type == STS_BOOL || type == STS_BOOL_ARRAY) {
			v.vt = VT_BOOL;
			v.boolVal = atoi(field[3]) ? VARIANT_TRUE : VARIANT_FALSE;
		} else
			variant_set_int(&v, atoi(field[3]));
		hr = set_at(n, index, &v);
		VariantClear(&v);
	}
	free(line);
	fclose(f);
	return hr;
}

/* ---- SettingNode ---- */

GET_STR_SLOT(node, Node, Name, o->name)
GET_STR_SLOT(node, Node, FullName, o->full)
GET_SLOT(node, Node, HasSetting, VARIANT_BOOL, o->has_setting ? VARIANT_TRUE : VARIANT_FALSE)
GET_SLOT(node, Node, Type, int32_t, o->has_setting ? o->type : STS_NONE)
GET_SLOT(node, Node, ArraySize, int32_t, o->is_array ? o->size : 0)

static HRESULT node_DefaultValue(Node *n, int32_t index, VARIANT *out)
{
	return get_at(n, n->defaults, index, out);
}

static HRESULT node_SetValue(Node *n, int32_t index, VARIANT value)
{
	return set_at(n, index, &value);
}

static HRESULT node_GetValue(Node *n, int32_t index, VARIANT *out)
{
	return get_at(n, n->values, index, out);
}

static HRESULT node_GetSymbolicValue(Node *n, BSTR *out)
{
	char *s;
	VARIANT *v = n->values;
	if (!n->has_setting)
		return IPRO_E_NOT_FOUND;
	if (n->type == STS_ENUM)
		return out_bstr(n->enum_names[enum_index(n, v->lVal)], out);
	if (n->is_array)
		s = str_printf("%d values", n->size);
	else if (v->vt == VT_BSTR) {
		*out = SysAllocStringLen(v->bstrVal, SysStringLen(v->bstrVal));
		return S_OK;
	} else if (v->vt == VT_R8)
		s = str_printf("%g", v->dblVal);
	else if (v->vt == VT_BOOL)
		s = str_dup(v->boolVal ? "true" : "false");
	else
		s = str_printf("%d", v->lVal);
	*out = bstr(s);
	free(s);
	return S_OK;
}

static HRESULT node_IsFlagSet(Node *n, int32_t flag, VARIANT_BOOL *out)
{
	*out = (flag ? (n->flags & flag) == flag : n->flags == 0) ? VARIANT_TRUE : VARIANT_FALSE;
	return S_OK;
}

static HRESULT node_GetItem(Node *n, VARIANT item, void **out)
{
	char *s = variant_str(&item);
	Node *k;
	*out = NULL;
	if (!s)
		return coll_ItemByVariant(&n->c, item, out);
	k = node_walk(n, s, 0);
	free(s);
	return k ? obj_out(&k->c.base, out) : IPRO_E_NOT_FOUND;
}

static HRESULT node_Save(Node *n, BSTR file, VARIANT_BOOL full, VARIANT_BOOL append)
{
	char *f = str_of(file);
	HRESULT hr = save(n, f, full != VARIANT_FALSE, append != VARIANT_FALSE);
	free(f);
	return hr;
}

static HRESULT node_SetToDefault(Node *n, VARIANT_BOOL recursive)
{
	to_default(n, recursive != VARIANT_FALSE);
	return S_OK;
}

static HRESULT node_SetToDefaultAt(Node *n, int32_t index)
{
	if (index < 0 || index >= n->size)
		return IPRO_E_PARAMETER;
	VariantClear(&n->values[index]);
	return VariantCopy(&n->values[index], &n->defaults[index]);
}

static HRESULT node_AddBasicSetting(Node *n, BSTR name, VARIANT def, int32_t flags, void **out)
{
	return add_basic(n, name, def, flags, out);
}

static HRESULT node_AddArraySetting(Node *n, BSTR name, VARIANT defs, int32_t flags, void **out)
{
	return add_array(n, name, defs, flags, out);
}

static HRESULT node_AddEnumSetting(Node *n, BSTR name, int32_t def, VARIANT values, VARIANT names, int32_t flags,
	void **out)
{
	return add_enum(n, name, def, values, names, flags, out);
}

static HRESULT node_DeleteSetting(Node *n, BSTR name, VARIANT_BOOL recursive)
{
	return delete_node(n, name, recursive);
}

static HRESULT node_GetEnumInfo(Node *n, VARIANT *values, VARIANT *names)
{
	memset(values, 0, sizeof *values);
	memset(names, 0, sizeof *names);
	if (n->type != STS_ENUM || !n->has_setting)
		return IPRO_E_PARAMETER;
	values->vt = VT_ARRAY | VT_I4;
	values->parray = SafeArrayCreateVector(VT_I4, 0, n->nenum);
	names->vt = VT_ARRAY | VT_BSTR;
	names->parray = SafeArrayCreateVector(VT_BSTR, 0, n->nenum);
	for (int i = 0; i < n->nenum; i++) {
		((int32_t *)values->parray->pvData)[i] = n->enum_values[i];
		((BSTR *)names->parray->pvData)[i] = bstr(n->enum_names[i]);
	}
	return S_OK;
}

VTABLE(node_vtbl, 21)
	SLOT(0, node_GetName) SLOT(1, node_GetFullName) SLOT(2, node_GetHasSetting) SLOT(3, node_GetType)
	SLOT(4, node_GetArraySize) SLOT(5, node_DefaultValue) SLOT(6, node_SetValue) SLOT(7, node_GetValue)
	SLOT(8, node_GetSymbolicValue) SLOT(9, node_IsFlagSet) SLOT(10, coll_NewEnum) SLOT(11, coll_Count)
	SLOT(12, node_GetItem) SLOT(13, node_Save) SLOT(14, node_SetToDefault) SLOT(15, node_SetToDefaultAt)
	SLOT(16, node_AddBasicSetting) SLOT(17, node_AddArraySetting) SLOT(18, node_AddEnumSetting)
	SLOT(19, node_DeleteSetting) SLOT(20, node_GetEnumInfo)
VTABLE_END
static const ClassInfo node_class = { "SettingNode", node_vtbl, 21, node_destroy, { NULL } };

/* ---- SettingManager ---- */

static HRESULT mgr_SetSettingValue(Manager *m, BSTR name, int32_t index, VARIANT value)
{
	Node *n = bnode(name, &m->root, 0);
	return n ? set_at(n, index, &value) : IPRO_E_NOT_FOUND;
}

static HRESULT mgr_GetSettingValue(Manager *m, BSTR name, int32_t index, VARIANT *out)
{
	Node *n = bnode(name, &m->root, 0);
	memset(out, 0, sizeof *out);
	return n ? get_at(n, n->values, index, out) : IPRO_E_NOT_FOUND;
}

static HRESULT mgr_Load(Manager *m, BSTR file)
{
	char *f = str_of(file);
	HRESULT hr = load(&m->root, f);
	free(f);
	return hr;
}

static HRESULT mgr_SetDefaults(Manager *m)
{
	to_default(&m->root, 1);
	return S_OK;
}

static HRESULT mgr_Clone(Manager *m, void **out);

static HRESULT mgr_DefaultSettingValue(Manager *m, BSTR name, int32_t index, VARIANT *out)
{
	Node *n = bnode(name, &m->root, 0);
	memset(out, 0, sizeof *out);
	return n ? get_at(n, n->defaults, index, out) : IPRO_E_NOT_FOUND;
}

static HRESULT mgr_CopySetting(Manager *m, BSTR name, Manager *to, VARIANT_BOOL recursive)
{
	Node *n = bnode(name, &m->root, 0);
	if (!n)
		return IPRO_E_NOT_FOUND;
	if (!to || to->root.c.base.cls != &manager_class)
		return E_POINTER;
	copy_node(n, &to->root, recursive != VARIANT_FALSE);
	return S_OK;
}

GET_OBJ_SLOT(mgr, Manager, Document, o->document)

VTABLE(manager_vtbl, 17)
	SLOT(0, coll_NewEnum) SLOT(1, coll_Count) SLOT(2, node_GetItem) SLOT(3, mgr_SetSettingValue)
	SLOT(4, mgr_GetSettingValue) SLOT(5, coll_GetEngine) SLOT(6, node_Save) SLOT(7, mgr_Load)
	SLOT(8, mgr_SetDefaults) SLOT(9, node_AddBasicSetting) SLOT(10, node_AddArraySetting)
	SLOT(11, node_AddEnumSetting) SLOT(12, node_DeleteSetting) SLOT(13, mgr_Clone)
	SLOT(14, mgr_DefaultSettingValue) SLOT(15, mgr_CopySetting) SLOT(16, mgr_GetDocument)
VTABLE_END
static const ClassInfo manager_class = { "SettingManager", manager_vtbl, 17, node_destroy, { NULL } };

static Manager *manager_new(Object *engine, Object *document)
{
	Manager *m = obj_new_owned(sizeof(Manager), &manager_class, engine);
	m->root.c.engine = obj_root(engine);
	m->root.c.name_of = node_name_of;
	m->root.name = str_dup("");
	m->root.full = str_dup("");
	m->document = document;
	return m;
}

static HRESULT mgr_Clone(Manager *m, void **out)
{
	Manager *c = manager_new(m->root.c.engine, m->document);
	for (int i = 0; i < m->root.c.count; i++)
		copy_node((Node *)m->root.c.items[i], &c->root, 1);
	return obj_out(&c->root.c.base, out);
}

/* the engine's own settings: its TimeOut and its UI language (one of the UI languages) */
static void engine_settings(Manager *m)
{
	VARIANT v;
	Node *n;
	variant_set_int(&v, 0);
	n = node_walk(&m->root, "Engine.TimeOut", 1);
	define(n, STS_INT, STSFLG_DEFAULT, 1);
	n->values[0] = n->defaults[0] = v;
	n = node_walk(&m->root, "Engine.UILang", 1);
	define(n, STS_ENUM, STSFLG_DEFAULT, 1);
	for (int i = 0; i < nlanguages; i++)
		if (languages[i].ui) {
			n->enum_values = realloc(n->enum_values, (n->nenum + 1) * sizeof(int32_t));
			n->enum_names = realloc(n->enum_names, (n->nenum + 1) * sizeof(char *));
			n->enum_values[n->nenum] = languages[i].id;
			n->enum_names[n->nenum++] = str_dup(languages[i].name);
		}
	variant_set_int(&v, LANG_ENG);
	n->values[0] = n->defaults[0] = v;
}

Object *setting_manager_new(Object *engine, Object *document)
{
	Engine *e = (Engine *)obj_root(engine);
	Manager *m = manager_new(engine, document), *from = (Manager *)e->setting_manager;
	if (from) /* a document starts with the engine's settings */
		for (int i = 0; i < from->root.c.count; i++)
			copy_node((Node *)from->root.c.items[i], &m->root, 1);
	else
		engine_settings(m);
	return &m->root.c.base;
}

/* ---- for the Engine and other objects ---- */

HRESULT settings_get(Object *mgr, const char *full_name, VARIANT *out)
{
	Node *n = node_walk(&((Manager *)mgr)->root, full_name, 0);
	return n ? get_at(n, n->values, 0, out) : IPRO_E_NOT_FOUND;
}

HRESULT settings_set(Object *mgr, const char *full_name, const VARIANT *value)
{
	Node *n = node_walk(&((Manager *)mgr)->root, full_name, 0);
	return n ? set_at(n, 0, value) : IPRO_E_NOT_FOUND;
}

HRESULT settings_save(Object *mgr, const char *file, int full, int append)
{
	return save(&((Manager *)mgr)->root, file, full, append);
}

HRESULT settings_load(Object *mgr, const char *file)
{
	return load(&((Manager *)mgr)->root, file);
}

void settings_defaults(Object *mgr)
{
	to_default(&((Manager *)mgr)->root, 1);
}

const VARIANT *setting_value(Object *engine, const char *full_name)
{
	Engine *e = (Engine *)obj_root(engine);
	Node *n = node_walk(&((Manager *)e->setting_manager)->root, full_name, 0);
	return n && n->has_setting && n->size ? &n->values[0] : NULL;
}
