/* Stand-in for the native IproPlus engine ("IproPlus.dll"): the object framework (IUnknown, connection points,
 * the generic collection and its IEnumVARIANT enumerator, strings and variants, the engine's error table). */
#define _GNU_SOURCE
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <pthread.h>
#include "engine.h"

static pthread_mutex_t owned_lock = PTHREAD_MUTEX_INITIALIZER;

static const IID IID_IUnknown = { 0x00000000, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const IID IID_IConnectionPointContainer =
	{ 0xB196B284, 0xBAB4, 0x101A, { 0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07 } };
static const IID IID_IConnectionPoint =
	{ 0xB196B286, 0xBAB4, 0x101A, { 0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07 } };

int guid_eq(const GUID *a, const GUID *b)
{
	return memcmp(a, b, sizeof(GUID)) == 0;
}

int guid_parse(const char *s, GUID *g)
{
	unsigned d[11];
	if (sscanf(s, "%8x-%4x-%4x-%2x%2x-%2x%2x%2x%2x%2x%2x", &d[0], &d[1], &d[2], &d[3], &d[4], &d[5], &d[6],
			&d[7], &d[8], &d[9], &d[10]) != 11)
		return 0;
	g->Data1 = d[0];
	g->Data2 = (uint16_t)d[1];
	g->Data3 = (uint16_t)d[2];
	for (int i = 0; i < 8; i++)
		g->Data4[i] = (uint8_t)d[3 + i];
	return 1;
}

HRESULT not_implemented(void)
{
	return E_NOTIMPL;
}

/* ---- IConnectionPointContainer / IConnectionPoint ---- */

static Object *cpc_owner(void *cpc)
{
	return ((struct { void **lpVtbl; Object *owner; } *)cpc)->owner;
}

static HRESULT cpc_QueryInterface(void *self, const IID *iid, void **out)
{
	return obj_QueryInterface(cpc_owner(self), iid, out);
}

static ULONG cpc_AddRef(void *self)
{
	return obj_AddRef(cpc_owner(self));
}

static ULONG cpc_Release(void *self)
{
	return obj_Release(cpc_owner(self));
}

static HRESULT cpc_FindConnectionPoint(void *self, const IID *iid, void **out)
{
	Object *o = cpc_owner(self);
	if (!out)
		return E_POINTER;
	*out = NULL;
	for (int i = 0; i < MAX_CONNECTION_POINTS && o->cls->events[i]; i++)
		if (guid_eq(o->cls->events[i], iid)) {
			obj_AddRef(o);
			*out = &o->cps[i];
			return S_OK;
		}
	return CONNECT_E_NOCONNECTION;
}

static void *cpc_vtbl[] = { (void *)cpc_QueryInterface, (void *)cpc_AddRef, (void *)cpc_Release,
	(void *)not_implemented, (void *)cpc_FindConnectionPoint };

static HRESULT cp_QueryInterface(ConnectionPoint *cp, const IID *iid, void **out)
{
	if (!out)
		return E_POINTER;
	if (guid_eq(iid, &IID_IUnknown) || guid_eq(iid, &IID_IConnectionPoint)) {
		obj_AddRef(cp->owner);
		*out = cp;
		return S_OK;
	}
	*out = NULL;
	return E_NOINTERFACE;
}

static ULONG cp_AddRef(ConnectionPoint *cp)
{
	return obj_AddRef(cp->owner);
}

static ULONG cp_Release(ConnectionPoint *cp)
{
	return obj_Release(cp->owner);
}

static HRESULT cp_GetConnectionInterface(ConnectionPoint *cp, IID *iid)
{
	*iid = *cp->iid;
	return S_OK;
}

static HRESULT cp_GetConnectionPointContainer(ConnectionPoint *cp, void **out)
{
	obj_AddRef(cp->owner);
	*out = &cp->owner->cpc;
	return S_OK;
}

static HRESULT cp_Advise(ConnectionPoint *cp, void *sink, uint32_t *cookie)
{
	if (!sink || !cookie)
		return E_POINTER;
	if (cp->count == cp->cap) {
		cp->cap = cp->cap ? cp->cap * 2 : 4;
		cp->sinks = realloc(cp->sinks, cp->cap * sizeof(Sink));
	}
	COM_ADDREF(sink);
	cp->sinks[cp->count].sink = sink;
	cp->sinks[cp->count].cookie = *cookie = ++cp->next_cookie;
	cp->count++;
	return S_OK;
}

static HRESULT cp_Unadvise(ConnectionPoint *cp, uint32_t cookie)
{
	for (int i = 0; i < cp->count; i++)
		if (cp->sinks[i].cookie == cookie) {
			void *sink = cp->sinks[i].sink;
			memmove(&cp->sinks[i], &cp->sinks[i + 1], (cp->count - i - 1) * sizeof(Sink));
			cp->count--;
			COM_RELEASE(sink);
			return S_OK;
		}
	return CONNECT_E_NOCONNECTION;
}

static void *cp_vtbl[] = { (void *)cp_QueryInterface, (void *)cp_AddRef, (void *)cp_Release,
	(void *)cp_GetConnectionInterface, (void *)cp_GetConnectionPointContainer, (void *)cp_Advise,
	(void *)cp_Unadvise, (void *)not_implemented };

int cp_snapshot(Object *o, const IID *iid, void ***sinks)
{
	*sinks = NULL;
	for (int i = 0; i < MAX_CONNECTION_POINTS && o->cls->events[i]; i++)
		if (guid_eq(o->cls->events[i], iid)) {
			ConnectionPoint *cp = &o->cps[i];
			if (!cp->count)
				return 0;
			*sinks = malloc(cp->count * sizeof(void *));
			for (int k = 0; k < cp->count; k++) {
				(*sinks)[k] = cp->sinks[k].sink;
				COM_ADDREF((*sinks)[k]);
			}
			return cp->count;
		}
	return 0;
}

void cp_free_snapshot(void **sinks, int n)
{
	for (int i = 0; i < n; i++)
		COM_RELEASE(sinks[i]);
	free(sinks);
}

/* ---- IUnknown ---- */

void *obj_new(size_t size, const ClassInfo *cls)
{
	Object *o = calloc(1, size);
	for (int i = 3; i < 3 + cls->nslots; i++)
		if (!cls->vtbl[i])
			cls->vtbl[i] = (void *)not_implemented;
	o->lpVtbl = cls->vtbl;
	o->refs = 1;
	o->cls = cls;
	o->cpc.lpVtbl = cpc_vtbl;
	o->cpc.owner = o;
	for (int i = 0; i < MAX_CONNECTION_POINTS && cls->events[i]; i++) {
		o->cps[i].lpVtbl = cp_vtbl;
		o->cps[i].owner = o;
		o->cps[i].iid = cls->events[i];
	}
	return o;
}

Object *obj_root(Object *o)
{
	return o->owner ? o->owner : o;
}

void *obj_new_owned(size_t size, const ClassInfo *cls, Object *owner)
{
	Object *o = obj_new(size, cls), *root = obj_root(owner);
	o->refs = 0;
	o->owner = root;
	pthread_mutex_lock(&owned_lock);
	if (root->nowned == root->capowned) {
		root->capowned = root->capowned ? root->capowned * 2 : 16;
		root->owned = realloc(root->owned, root->capowned * sizeof(Object *));
	}
	root->owned[root->nowned++] = o;
	pthread_mutex_unlock(&owned_lock);
	return o;
}

static void obj_free_sinks(Object *o)
{
	for (int i = 0; i < MAX_CONNECTION_POINTS && o->cls->events[i]; i++) {
		for (int k = 0; k < o->cps[i].count; k++)
			COM_RELEASE(o->cps[i].sinks[k].sink);
		free(o->cps[i].sinks);
	}
}

HRESULT obj_QueryInterface(Object *o, const IID *iid, void **out)
{
	if (!out)
		return E_POINTER;
	*out = NULL;
	if (guid_eq(iid, &IID_IConnectionPointContainer)) {
		if (!o->cls->events[0])
			return E_NOINTERFACE;
		*out = &o->cpc;
	} else if (guid_eq(iid, &IID_IConnectionPoint))
		return E_NOINTERFACE;
	else
		*out = o; /* IUnknown and the class's own interface: the wrappers ask for no other */
	obj_AddRef(o);
	return S_OK;
}

ULONG obj_AddRef(Object *o)
{
	return (ULONG)__atomic_add_fetch(&obj_root(o)->refs, 1, __ATOMIC_SEQ_CST);
}

ULONG obj_Release(Object *o)
{
	Object *root = obj_root(o);
	int32_t n;
	if (root->dying)
		return 0;
	n = __atomic_sub_fetch(&root->refs, 1, __ATOMIC_SEQ_CST);
	if (n == 0) {
		root->dying = 1;
		for (int i = root->nowned - 1; i >= 0; i--)
			if (root->owned[i]->cls->destroy)
				root->owned[i]->cls->destroy(root->owned[i]);
		if (root->cls->destroy)
			root->cls->destroy(root);
		for (int i = 0; i < root->nowned; i++) {
			obj_free_sinks(root->owned[i]);
			free(root->owned[i]);
		}
		obj_free_sinks(root);
		free(root->owned);
		free(root);
	}
	return (ULONG)(n < 0 ? 0 : n);
}

HRESULT obj_out(Object *o, void **out)
{
	if (!out)
		return E_POINTER;
	if (o)
		obj_AddRef(o);
	*out = o;
	return S_OK;
}

Object *obj_from_variant(const VARIANT *v, const ClassInfo *cls)
{
	if ((v->vt == VT_UNKNOWN || v->vt == VT_DISPATCH) && v->punkVal
			&& ((Object *)v->punkVal)->cls == cls)
		return (Object *)v->punkVal;
	return NULL;
}

/* ---- strings and variants ---- */

BSTR bstr(const char *utf8)
{
	return BstrFromUtf8(utf8 ? utf8 : "");
}

char *str_of(BSTR b)
{
	return Utf8FromBstr(b);
}

HRESULT out_bstr(const char *utf8, BSTR *out)
{
	if (!out)
		return E_POINTER;
	*out = bstr(utf8);
	return S_OK;
}

char *str_dup(const char *s)
{
	return strdup(s ? s : "");
}

char *str_printf(const char *fmt, ...)
{
	va_list ap;
	char *s = NULL;
	va_start(ap, fmt);
	if (vasprintf(&s, fmt, ap) < 0)
		s = NULL;
	va_end(ap);
	return s;
}

int variant_int(const VARIANT *v, int32_t *out)
{
	switch (v->vt) {
	case VT_I1: *out = (int8_t)v->bVal; return 1;
	case VT_UI1: *out = v->bVal; return 1;
	case VT_I2: *out = v->iVal; return 1;
	case VT_UI2: *out = v->uiVal; return 1;
	case VT_BOOL: *out = v->boolVal; return 1;
	case VT_I4: case VT_INT: case VT_UI4: case VT_UINT: *out = v->lVal; return 1;
	case VT_I8: case VT_UI8: *out = (int32_t)v->llVal; return 1;
	case VT_R4: *out = (int32_t)v->fltVal; return 1;
	case VT_R8: *out = (int32_t)v->dblVal; return 1;
	default: return 0;
	}
}

char *variant_str(const VARIANT *v)
{
	return v->vt == VT_BSTR ? str_of(v->bstrVal) : NULL;
}

void variant_set_str(VARIANT *v, const char *utf8)
{
	memset(v, 0, sizeof *v);
	v->vt = VT_BSTR;
	v->bstrVal = bstr(utf8);
}

void variant_set_int(VARIANT *v, int32_t i)
{
	memset(v, 0, sizeof *v);
	v->vt = VT_I4;
	v->lVal = i;
}

void variant_set_obj(VARIANT *v, Object *o)
{
	memset(v, 0, sizeof *v);
	v->vt = VT_DISPATCH;
	v->punkVal = o;
	if (o)
		obj_AddRef(o);
}

/* ---- IRecordInfo ---- */

static HRESULT rec_QueryInterface(RecordInfo *r, const IID *iid, void **out)
{
	*out = r;
	return S_OK;
}

static ULONG rec_AddRef(RecordInfo *r)
{
	return 1;
}

static HRESULT rec_RecordClear(RecordInfo *r, void *rec)
{
	return S_OK;
}

static HRESULT rec_GetGuid(RecordInfo *r, GUID *g)
{
	return guid_parse(r->guid, g) ? S_OK : E_FAIL;
}

static HRESULT rec_GetSize(RecordInfo *r, ULONG *size)
{
	*size = r->size;
	return S_OK;
}

void *record_info_vtbl[] = { (void *)rec_QueryInterface, (void *)rec_AddRef, (void *)rec_AddRef,
	(void *)not_implemented, (void *)rec_RecordClear, (void *)not_implemented, (void *)rec_GetGuid,
	(void *)not_implemented, (void *)rec_GetSize };

SAFEARRAY *record_array(RecordInfo *info, int count)
{
	SAFEARRAYBOUND b = { (ULONG)count, 0 };
	return SafeArrayCreateEx(VT_RECORD, 1, &b, info);
}

/* ---- collections ---- */

void coll_insert(Collection *c, int at, Object *item)
{
	if (c->count == c->cap) {
		c->cap = c->cap ? c->cap * 2 : 8;
		c->items = realloc(c->items, c->cap * sizeof(Object *));
	}
	if (at < 0 || at > c->count)
		at = c->count;
	memmove(&c->items[at + 1], &c->items[at], (c->count - at) * sizeof(Object *));
	c->items[at] = item;
	if (obj_root(item) != obj_root(&c->base)) /* an object of the same owner lives as long anyway */
		obj_AddRef(item);
	c->count++;
}

void coll_add(Collection *c, Object *item)
{
	coll_insert(c, c->count, item);
}

void coll_remove_at(Collection *c, int index)
{
	Object *item = c->items[index];
	memmove(&c->items[index], &c->items[index + 1], (c->count - index - 1) * sizeof(Object *));
	c->count--;
	if (obj_root(item) != obj_root(&c->base))
		obj_Release(item);
}

void coll_clear(Collection *c)
{
	while (c->count)
		coll_remove_at(c, c->count - 1);
}

int coll_index_of(Collection *c, Object *item)
{
	for (int i = 0; i < c->count; i++)
		if (c->items[i] == item)
			return i;
	return -1;
}

int coll_find(Collection *c, const VARIANT *v, const ClassInfo *cls)
{
	int32_t index;
	char *name;
	int found = -1;
	if (cls && obj_from_variant(v, cls))
		return coll_index_of(c, (Object *)v->punkVal);
	if (variant_int(v, &index))
		return index >= 0 && index < c->count ? index : -1;
	if ((name = variant_str(v)) && c->name_of)
		for (int i = 0; i < c->count && found < 0; i++)
			if (strcmp(c->name_of(c->items[i]), name) == 0)
				found = i;
	free(name);
	return found;
}

void coll_destroy(Object *o)
{
	Collection *c = (Collection *)o;
	coll_clear(c);
	free(c->items);
}

HRESULT coll_Count(Collection *c, int32_t *out)
{
	if (!out)
		return E_POINTER;
	*out = c->count;
	return S_OK;
}

HRESULT coll_ItemByIndex(Collection *c, int32_t index, void **out)
{
	if (!out)
		return E_POINTER;
	*out = NULL;
	if (index < 0 || index >= c->count)
		return IPRO_E_NOT_FOUND;
	return obj_out(c->items[index], out);
}

HRESULT coll_ItemByVariant(Collection *c, VARIANT v, void **out)
{
	int i;
	if (!out)
		return E_POINTER;
	*out = NULL;
	if ((i = coll_find(c, &v, NULL)) < 0)
		return IPRO_E_NOT_FOUND;
	return obj_out(c->items[i], out);
}

HRESULT coll_GetEngine(Collection *c, void **out)
{
	return obj_out(c->engine, out);
}

void *coll_vtbl[3 + 4] = { (void *)obj_QueryInterface, (void *)obj_AddRef, (void *)obj_Release,
	(void *)coll_NewEnum, (void *)coll_ItemByIndex, (void *)coll_Count, (void *)coll_GetEngine };

/* the enumerator behind every _NewEnum: IEnumVARIANT (Next, Skip, Reset, Clone) over a snapshot of the items */
typedef struct {
	Object base;
	Object **items;
	int count, pos;
} Enum;

static void enum_destroy(Object *o)
{
	Enum *e = (Enum *)o;
	for (int i = 0; i < e->count; i++)
		obj_Release(e->items[i]);
	free(e->items);
}

static HRESULT enum_Next(Enum *e, ULONG celt, VARIANT *vars, ULONG *fetched)
{
	ULONG n = 0;
	if (!vars)
		return E_POINTER;
	while (n < celt && e->pos < e->count)
		variant_set_obj(&vars[n++], e->items[e->pos++]);
	if (fetched)
		*fetched = n;
	return n == celt ? S_OK : S_FALSE;
}

static HRESULT enum_Skip(Enum *e, ULONG celt)
{
	e->pos += celt;
	if (e->pos > e->count) {
		e->pos = e->count;
		return S_FALSE;
	}
	return S_OK;
}

static HRESULT enum_Reset(Enum *e)
{
	e->pos = 0;
	return S_OK;
}

static Enum *enum_new(Object **items, int count, int pos);

static HRESULT enum_Clone(Enum *e, void **out)
{
	if (!out)
		return E_POINTER;
	*out = enum_new(e->items, e->count, e->pos);
	return S_OK;
}

VTABLE(enum_vtbl, 4)
	SLOT(0, enum_Next) SLOT(1, enum_Skip) SLOT(2, enum_Reset) SLOT(3, enum_Clone)
VTABLE_END
static const ClassInfo enum_class = { "EnumVARIANT", enum_vtbl, 4, enum_destroy, { NULL } };

static Enum *enum_new(Object **items, int count, int pos)
{
	Enum *e = obj_new(sizeof(Enum), &enum_class);
	e->items = malloc((count ? count : 1) * sizeof(Object *));
	e->count = count;
	e->pos = pos;
	for (int i = 0; i < count; i++) {
		e->items[i] = items[i];
		obj_AddRef(items[i]);
	}
	return e;
}

HRESULT coll_NewEnum(Collection *c, void **out)
{
	if (!out)
		return E_POINTER;
	*out = enum_new(c->items, c->count, 0);
	return S_OK;
}

/* ---- the engine's errors ---- */

static const EngineError errors[] = {
	{ IPRO_E_LICENSE, "IPRO_LICENSE_ERR", "The licence was refused: this engine accepts no licence file or key." },
	{ IPRO_E_FILE, "IPRO_FILE_ERR", "The file could not be opened or created." },
	{ IPRO_E_FILE_FORMAT, "IPRO_FILE_FORMAT_ERR", "The file is not in the expected format." },
	{ IPRO_E_NOT_FOUND, "IPRO_NOT_FOUND_ERR", "No item with that index or name." },
	{ IPRO_E_PARAMETER, "IPRO_PARAMETER_ERR", "A parameter is out of range or of the wrong type." },
	{ IPRO_E_READONLY, "IPRO_READONLY_ERR", "The item cannot be changed." },
	{ IPRO_E_EXISTS, "IPRO_EXISTS_ERR", "An item with that name already exists." },
	{ E_NOTIMPL, "E_NOTIMPL", "Not implemented by this engine." },
	{ E_POINTER, "E_POINTER", "A required pointer is missing." },
};

const EngineError *engine_error(HRESULT code)
{
	for (size_t i = 0; i < sizeof errors / sizeof errors[0]; i++)
		if (errors[i].code == code)
			return &errors[i];
	return NULL;
}

/* ---- DllGetClassObject and the class factory ---- */

Object *engine_new(void);

static const IID IID_IClassFactory = { 0x00000001, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };

typedef struct {
	Object base;
	Object *(*create)(void);
} Factory;

static HRESULT factory_CreateInstance(Factory *f, void *outer, const IID *iid, void **out)
{
	Object *o;
	HRESULT hr;
	if (!out)
		return E_POINTER;
	*out = NULL;
	if (outer)
		return CLASS_E_NOAGGREGATION;
	if (!(o = f->create()))
		return E_OUTOFMEMORY;
	hr = obj_QueryInterface(o, iid, out);
	obj_Release(o);
	return hr;
}

static HRESULT factory_LockServer(Factory *f, int lock)
{
	return S_OK;
}

VTABLE(factory_vtbl, 2)
	SLOT(0, factory_CreateInstance) SLOT(1, factory_LockServer)
VTABLE_END
static const ClassInfo factory_class = { "ClassFactory", factory_vtbl, 2, NULL, { NULL } };

EXPORT HRESULT DllGetClassObject(const CLSID *clsid, const IID *iid, void **out)
{
	static const struct { const char *clsid; Object *(*create)(void); } classes[] = {
		{ "269D8C61-C10C-43F8-B5D1-A5A9C2AECAC7", engine_new },     /* Engine() */
		{ "F6F31A04-177B-4B21-81E4-21E95381424D", image_info_new }, /* ImageInfo() */
	};
	GUID g;
	if (!out)
		return E_POINTER;
	*out = NULL;
	if (!guid_eq(iid, &IID_IClassFactory) && !guid_eq(iid, &IID_IUnknown))
		return E_NOINTERFACE;
	for (size_t i = 0; i < sizeof classes / sizeof classes[0]; i++)
		if (guid_parse(classes[i].clsid, &g) && guid_eq(&g, clsid) && classes[i].create) {
			Factory *f = obj_new(sizeof(Factory), &factory_class);
			f->create = classes[i].create;
			*out = f;
			return S_OK;
		}
	return CLASS_E_CLASSNOTAVAILABLE;
}
