/* Stand-in for the native IproPlus engine: ModuleInfos/ModuleInfo. The modules are the parts of
 * this library; Init loads them, each changing state (not loaded -> loading -> loaded) with OnModuleStateChange. */
#define _GNU_SOURCE
#include <stdlib.h>
#include <dlfcn.h>
#include "ip.h"

static const IID IID_IEngineEvents =
	{ 0x520B9CA7, 0x784E, 0x483A, { 0xA9, 0x84, 0x52, 0x8E, 0x2B, 0x11, 0x3A, 0xC4 } };

typedef struct {
	Object base;
	int32_t id, status;
	const char *name;
	Engine *engine;
} ModuleInfo;

static const struct { int32_t id; const char *name; } modules[] = {
	{ INFO_KERNEL, "Kernel" }, { INFO_IMGACCESS, "Image access" }, { INFO_OCR, "OCR" },
	{ INFO_BARCODE, "Barcode" }, { INFO_CONVERTERS, "Converters" },
};

GET_SLOT(module, ModuleInfo, ID, int32_t, o->id)
GET_SLOT(module, ModuleInfo, InitCode, int32_t, o->status)
GET_SLOT(module, ModuleInfo, Version, int32_t, ENGINE_VERSION)
GET_OBJ_SLOT(module, ModuleInfo, Engine, &o->engine->base)

VTABLE(module_vtbl, 4)
	SLOT(0, module_GetID) SLOT(1, module_GetInitCode) SLOT(2, module_GetVersion) SLOT(3, module_GetEngine)
VTABLE_END
static const ClassInfo module_class = { "ModuleInfo", module_vtbl, 4, NULL, { NULL } };

static const ClassInfo modules_class = { "ModuleInfos", coll_vtbl, 4, coll_destroy, { NULL } };

Object *module_infos_new(Engine *e)
{
	Collection *c = obj_new_owned(sizeof(Collection), &modules_class, &e->base);
	c->engine = &e->base;
	for (size_t i = 0; i < sizeof modules / sizeof modules[0]; i++) {
		ModuleInfo *m = obj_new_owned(sizeof(ModuleInfo), &module_class, &e->base);
		m->id = modules[i].id;
		m->name = modules[i].name;
		m->status = MS_NOT_LOADED;
		m->engine = e;
		coll_add(c, &m->base);
	}
	return &c->base;
}

static void set_status(ModuleInfo *m, const char *path, int32_t status)
{
	BSTR p = bstr(path), n = bstr(m->name);
	m->status = status;
	FIRE(m->engine, &IID_IEngineEvents, 0, HRESULT (*)(void *, BSTR, BSTR, int32_t), p, n, status);
	SysFreeString(p);
	SysFreeString(n);
}

void module_infos_load(Object *modules, Engine *e)
{
	Collection *c = (Collection *)modules;
	Dl_info info = { 0 };
	dladdr((void *)module_infos_load, &info);
	for (int i = 0; i < c->count; i++) {
		set_status((ModuleInfo *)c->items[i], info.dli_fname, MS_LOADING);
		set_status((ModuleInfo *)c->items[i], info.dli_fname, MS_LOADED);
	}
}
