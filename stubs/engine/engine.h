/* Stand-in for the native IproPlus engine ("IproPlus.dll") behind Engine(), ImageInfo() and every CoClass
 * of Galtarix.OmniPageCSDK.NETCore.IproPlus: the shared framework of the objects (see README.md, "Stand-ins").
 *
 * How to add a class (one .c file in stubs/engine/, picked up by rules.mk):
 *   1. typedef struct { Object base; ...your fields... } Foo;      -- Object must come first
 *   2. write each slot as  static HRESULT foo_Bar(Foo *self, ...)  with the arguments of the wrapper's delegate
 *      (BSTR for strings, VARIANT by value for [In] Variant, VARIANT * for out Variant, int32_t for enums,
 *      VARIANT_BOOL (int16) for bools, void ** for out IntPtr objects: hand them out AddRef'ed);
 *      a slot that only reads or writes a member: GET_SLOT, SET_SLOT, GET_SET_SLOTS, GET_STR_SLOT, GET_OBJ_SLOT.
 *   3. lay the vtable out in the order the wrapper's constructor calls ReadFunction, counting from 0:
 *          VTABLE(foo_vtbl, 4)
 *              SLOT(0, foo_Get_NewEnum) SLOT(1, foo_GetItem) SLOT(3, foo_GetEngine)   -- slot 2: E_NOTIMPL
 *          VTABLE_END
 *          static const ClassInfo foo_class = { "Foo", foo_vtbl, 4, foo_destroy, { &IID_IFooEvents } };
 *      (destroy frees your fields, not the object; it may be NULL; list the sink IIDs of its connection points).
 *   4. create with  Foo *f = obj_new_owned(sizeof(Foo), &foo_class, engine);  an owned object shares its
 *      owner's (the engine's) reference count and lives until the engine goes: no cycles, no dangling
 *      back-pointers, so keep plain pointers to the engine and to each other. obj_new(sizeof(Foo), &foo_class)
 *      makes a root with its own count (refcount 1): the Engine, ImageInfo(), enumerators.
 *   5. raise an event on every advised sink:  FIRE(f, &IID_IFooEvents, slot, HRESULT (*)(void *, int32_t), arg);
 *      the slot counts from 0 after the sink's QueryInterface, AddRef, Release, as the sink's VTABLE struct does.
 * Collections: embed Collection instead of Object and use coll_* (Count, Item, _NewEnum come ready-made).
 * Engine getters of other files' objects call the weak factories below; define one to hook your class in
 * (return an object owned by the engine; the Engine keeps what the collection factories return).
 */
#ifndef STUBS_ENGINE_H
#define STUBS_ENGINE_H
#include <stdint.h>
#include <stdarg.h>
#include "oleaut32.h"
#include "iproplus_enums.h"

#define MAX_CONNECTION_POINTS 4
#define CLASS_E_NOAGGREGATION ((HRESULT)0x80040110)

typedef struct Object Object;

typedef struct ClassInfo {
	const char *name;                 /* the type tag: compare o->cls with &your_class */
	void **vtbl;                      /* 3 IUnknown slots + nslots */
	int nslots;
	void (*destroy)(Object *o);       /* frees the class's own fields; may be NULL */
	const IID *events[MAX_CONNECTION_POINTS]; /* sink IIDs of its connection points (NULL-terminated) */
} ClassInfo;

typedef struct { void *sink; uint32_t cookie; } Sink;

typedef struct ConnectionPoint {
	void **lpVtbl;
	Object *owner;
	const IID *iid;
	Sink *sinks;
	int count, cap;
	uint32_t next_cookie;
} ConnectionPoint;

struct Object {
	void **lpVtbl;                    /* must stay first: what native callers see */
	volatile int32_t refs;
	const ClassInfo *cls;
	Object *owner;                    /* the root whose count this object shares, NULL for a root */
	Object **owned;                   /* a root's owned objects, freed with it */
	int nowned, capowned, dying;
	struct { void **lpVtbl; Object *owner; } cpc;  /* IConnectionPointContainer */
	ConnectionPoint cps[MAX_CONNECTION_POINTS];
};

/* vtable declaration: an array in ReadFunction order, missing slots become E_NOTIMPL on first obj_new */
#define VTABLE(name, n) static void *name[3 + (n)] = { [0] = (void *)obj_QueryInterface, \
	[1] = (void *)obj_AddRef, [2] = (void *)obj_Release,
#define SLOT(i, fn) [3 + (i)] = (void *)(fn),
#define VTABLE_END };

/* slots that read a value of the object o (expr) or write one of its members */
#define GET_SLOT(prefix, Type, name, T, expr) static HRESULT prefix##_Get##name(Type *o, T *v) \
	{ if (!v) return E_POINTER; *v = (expr); return S_OK; }
#define SET_SLOT(prefix, Type, name, T, member) static HRESULT prefix##_Set##name(Type *o, T v) \
	{ o->member = v; return S_OK; }
#define GET_SET_SLOTS(prefix, Type, name, T, member) GET_SLOT(prefix, Type, name, T, o->member) \
	SET_SLOT(prefix, Type, name, T, member)
#define GET_STR_SLOT(prefix, Type, name, expr) static HRESULT prefix##_Get##name(Type *o, BSTR *v) \
	{ return out_bstr(expr, v); }
#define GET_OBJ_SLOT(prefix, Type, name, expr) static HRESULT prefix##_Get##name(Type *o, void **v) \
	{ return obj_out(expr, v); }   /* expr: an Object *, handed out AddRef'ed */

HRESULT obj_QueryInterface(Object *o, const IID *iid, void **out);
ULONG obj_AddRef(Object *o);
ULONG obj_Release(Object *o);
HRESULT not_implemented(void);

void *obj_new(size_t size, const ClassInfo *cls);
void *obj_new_owned(size_t size, const ClassInfo *cls, Object *owner);
Object *obj_root(Object *o);                  /* the owner (the engine for the classes' objects) */
HRESULT obj_out(Object *o, void **out);       /* *out = o AddRef'ed (NULL stays NULL), S_OK */
Object *obj_from_variant(const VARIANT *v, const ClassInfo *cls); /* VT_UNKNOWN/VT_DISPATCH of that class, or NULL */
int guid_eq(const GUID *a, const GUID *b);
int guid_parse(const char *s, GUID *g);  /* "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx" -> 1 */

/* events: call slot `slot` (0 = first method after IUnknown) of every sink advised for `iid` */
int cp_snapshot(Object *o, const IID *iid, void ***sinks);
void cp_free_snapshot(void **sinks, int n);
#define FIRE(obj, iid, slot, fntype, ...) do { void **s_; \
	int n_ = cp_snapshot((Object *)(obj), (iid), &s_); \
	for (int i_ = 0; i_ < n_; i_++) ((fntype)(((IUnknown *)s_[i_])->lpVtbl[3 + (slot)]))(s_[i_], ##__VA_ARGS__); \
	cp_free_snapshot(s_, n_); } while (0)

/* strings, variants, arrays */
BSTR bstr(const char *utf8);                   /* NULL -> "" */
char *str_of(BSTR b);                          /* malloc'd UTF-8, "" for NULL */
HRESULT out_bstr(const char *utf8, BSTR *out); /* S_OK, E_POINTER */
int variant_int(const VARIANT *v, int32_t *out);  /* numeric variant -> 1 */
char *variant_str(const VARIANT *v);           /* malloc'd UTF-8 of a VT_BSTR, else NULL */
void variant_set_str(VARIANT *v, const char *utf8);
void variant_set_int(VARIANT *v, int32_t i);
void variant_set_obj(VARIANT *v, Object *o);   /* VT_DISPATCH, AddRef'ed */
char *str_dup(const char *s);
char *str_printf(const char *fmt, ...);

/* a static IRecordInfo for SAFEARRAY(VT_RECORD): the marshalers ask it for the record's GUID (the C# struct's
 * [Guid]) and size; RecordClear does nothing (plain records), other slots E_NOTIMPL */
typedef struct { void **lpVtbl; const char *guid; ULONG size; } RecordInfo;
extern void *record_info_vtbl[];
#define RECORD_INFO(guid, type) { record_info_vtbl, guid, sizeof(type) }
SAFEARRAY *record_array(RecordInfo *info, int count);  /* a vector of count zeroed records */

/* generic collection: a growable array of objects (holding a reference to those of another owner) */
typedef struct Collection {
	Object base;
	Object **items;
	int count, cap;
	const char *(*name_of)(Object *item);  /* for Item(name), may be NULL */
	Object *engine;                        /* for GetEngine slots (not referenced) */
} Collection;
void coll_add(Collection *c, Object *item);
void coll_insert(Collection *c, int at, Object *item);
void coll_remove_at(Collection *c, int index);
void coll_clear(Collection *c);
int coll_index_of(Collection *c, Object *item);
int coll_find(Collection *c, const VARIANT *v, const ClassInfo *cls); /* index, name or object -> index or -1 */
void coll_destroy(Object *o);                  /* ClassInfo.destroy for plain collections */
extern void *coll_vtbl[3 + 4];                 /* a read-only collection's: _NewEnum, Item(index), Count, Engine */
/* ItemByUniqueID of a collection (coll: its Collection *, from o) of Item objects whose id_of is the id */
#define ITEM_BY_UNIQUE_ID(prefix, Type, IdT, coll, Item, id_of) \
static HRESULT prefix##_ItemByUniqueID(Type *o, IdT id, void **v) { Collection *c_ = (coll); \
	for (int i = 0; i < c_->count; i++) if (((Item *)c_->items[i])->id_of == id) return obj_out(c_->items[i], v); \
	*v = NULL; return IPRO_E_NOT_FOUND; }
HRESULT coll_NewEnum(Collection *c, void **out);
HRESULT coll_Count(Collection *c, int32_t *out);
HRESULT coll_ItemByIndex(Collection *c, int32_t index, void **out);
HRESULT coll_ItemByVariant(Collection *c, VARIANT v, void **out);
HRESULT coll_GetEngine(Collection *c, void **out);

/* the engine's error codes (GetErrorInfo answers from the table in engine.c) */
#define IPRO_E_LICENSE        ((HRESULT)0x80041001) /* a licence was handed in: refused */
#define IPRO_E_FILE           ((HRESULT)0x80041002) /* file can't be opened/created */
#define IPRO_E_FILE_FORMAT    ((HRESULT)0x80041003) /* file is not of the expected form */
#define IPRO_E_NOT_FOUND      ((HRESULT)0x80041004) /* no item of that name/index */
#define IPRO_E_PARAMETER      ((HRESULT)0x80041005) /* a value out of range or of the wrong type */
#define IPRO_E_READONLY       ((HRESULT)0x80041006) /* the item can't be changed */
#define IPRO_E_EXISTS         ((HRESULT)0x80041007) /* an item of that name exists */
typedef struct { HRESULT code; const char *name, *description; } EngineError;
const EngineError *engine_error(HRESULT code);

/* the Engine object (iproplus_engine.c); obj_root(o) is the engine that owns o */
int engine_initialized(Object *engine);
void engine_help(Object *engine, int32_t caller, void *handle, int32_t type, int32_t item); /* raises OnHelp */

/* weak factories other files define; the Engine's getters answer E_NOTIMPL while one is missing */
#define WEAK __attribute__((weak))
WEAK Object *documents_new(Object *engine);
WEAK Object *image_files_new(Object *engine);
WEAK Object *memory_bitmaps_new(Object *engine);
WEAK Object *converters_new(Object *engine);
WEAK Object *scanners_new(Object *engine);
WEAK Object *form_template_libraries_new(Object *engine);
WEAK Object *document_classifier_projects_new(Object *engine);
WEAK Object *links_new(Object *engine, int32_t type);
WEAK Object *wf_desc_info_new(Object *engine, const char *file_name); /* file_name NULL: empty */
WEAK Object *image_info_new(void);                                      /* CLSID of ImageInfo() */

/* the engine's objects a Document may hand out for itself: pass the document (owned by the engine) */
Object *barcode_types_new(Object *engine, Object *document);
Object *recognition_languages_new(Object *engine, Object *document);
Object *vertical_dictionaries_new(Object *engine, Object *document);
Object *setting_manager_new(Object *engine, Object *document);
/* a setting's value by full name in the engine's settings (index 0), or NULL */
const VARIANT *setting_value(Object *engine, const char *full_name);
#endif
