/* Stand-in for the native IproPlus engine: the Engine object, created by DllGetClassObject for
 * Engine(). Properties keep what was set; Init without a licence goes on, any licence is refused. */
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include "ip.h"

static const IID IID_IEngineEvents =
	{ 0x520B9CA7, 0x784E, 0x483A, { 0xA9, 0x84, 0x52, 0x8E, 0x2B, 0x11, 0x3A, 0xC4 } };

GET_SLOT(engine, Engine, Version, int32_t, ENGINE_VERSION)

static HRESULT engine_GetSerialNumber(Engine *e, BSTR *out)
{
	return out_bstr("", out); /* no licence is ever loaded, so there is no serial number */
}

static HRESULT engine_SetWindowHandle(Engine *e, void *hwnd)
{
	e->hwnd = hwnd;
	return S_OK;
}

static HRESULT engine_GetWindowHandle(Engine *e, void **out)
{
	*out = e->hwnd;
	return S_OK;
}

static HRESULT engine_SetProductName(Engine *e, BSTR name)
{
	free(e->product);
	e->product = str_of(name);
	return S_OK;
}

GET_STR_SLOT(engine, Engine, ProductName, o->product)

static HRESULT engine_SetTimeOut(Engine *e, int32_t ms)
{
	VARIANT v;
	if (ms < 0)
		return IPRO_E_PARAMETER;
	variant_set_int(&v, ms);
	return settings_set(e->setting_manager, "Engine.TimeOut", &v);
}

static HRESULT engine_GetTimeOut(Engine *e, int32_t *out)
{
	VARIANT v;
	HRESULT hr = settings_get(e->setting_manager, "Engine.TimeOut", &v);
	if (hr >= 0)
		variant_int(&v, out);
	return hr;
}

/* the getters of other files' objects: made once by their file's factory, then kept */
static HRESULT child(Engine *e, Object **slot, Object *(*make)(Object *), void **out)
{
	if (!make)
		return E_NOTIMPL;
	if (!*slot)
		*slot = make(&e->base);
	return obj_out(*slot, out);
}

#define CHILD_SLOT(name, member, make) static HRESULT engine_Get##name(Engine *e, void **out) \
	{ return child(e, &e->member, make, out); }

CHILD_SLOT(Documents, documents, documents_new)
GET_OBJ_SLOT(engine, Engine, ModuleInfos, o->modules)
GET_OBJ_SLOT(engine, Engine, UILanguages, o->ui_languages)
CHILD_SLOT(Scanners, scanners, scanners_new)
CHILD_SLOT(Converters, converters, converters_new)
GET_OBJ_SLOT(engine, Engine, VerticalDictionaries, o->vertical_dictionaries)
GET_OBJ_SLOT(engine, Engine, RecognitionLanguages, o->recognition_languages)
GET_OBJ_SLOT(engine, Engine, SpellLanguages, o->spell_languages)
GET_OBJ_SLOT(engine, Engine, BarcodeTypes, o->barcode_types)
CHILD_SLOT(ImageFiles, image_files, image_files_new)
CHILD_SLOT(MemoryBitmaps, memory_bitmaps, memory_bitmaps_new)

static HRESULT engine_GetUILang(Engine *e, int32_t *out)
{
	VARIANT v;
	HRESULT hr = settings_get(e->setting_manager, "Engine.UILang", &v);
	if (hr >= 0)
		variant_int(&v, out);
	return hr;
}

static HRESULT engine_SetUILang(Engine *e, int32_t lang)
{
	VARIANT v;
	variant_set_int(&v, lang);
	return settings_set(e->setting_manager, "Engine.UILang", &v); /* an enum setting: UI languages only */
}

GET_OBJ_SLOT(engine, Engine, UDManager, o->ud_manager)
GET_OBJ_SLOT(engine, Engine, SettingManager, o->setting_manager)

static HRESULT engine_SetDialogFolderPath(Engine *e, int32_t type, BSTR path)
{
	int i;
	for (i = 0; i < e->ndialogs && e->dialogs[i].type != type; i++)
		;
	if (i == e->ndialogs) {
		e->dialogs = realloc(e->dialogs, ++e->ndialogs * sizeof(*e->dialogs));
		e->dialogs[i].type = type;
	} else
		free(e->dialogs[i].path);
	e->dialogs[i].path = str_of(path);
	return S_OK;
}

static HRESULT engine_GetDialogFolderPath(Engine *e, int32_t type, BSTR *out)
{
	for (int i = 0; i < e->ndialogs; i++)
		if (e->dialogs[i].type == type)
			return out_bstr(e->dialogs[i].path, out);
	return out_bstr("", out);
}

GET_SLOT(engine, Engine, ProcessID, int32_t, (int32_t)getpid())

static int licence_given(BSTR s)
{
	return s && SysStringLen(s) > 0;
}

static HRESULT engine_Init(Engine *e, BSTR company, BSTR product, BSTR licence_file, BSTR licence_key)
{
	if (licence_given(licence_file) || licence_given(licence_key))
		return IPRO_E_LICENSE;
	if (licence_given(product))
		engine_SetProductName(e, product);
	if (!e->initialized)
		module_infos_load(e->modules, e);
	e->initialized = 1;
	return S_OK;
}

static HRESULT engine_SetDefaults(Engine *e)
{
	settings_defaults(e->setting_manager);
	return S_OK;
}

static HRESULT engine_SaveSettings(Engine *e, BSTR file)
{
	char *f = str_of(file);
	HRESULT hr = settings_save(e->setting_manager, f, 1, 0);
	free(f);
	return hr;
}

static HRESULT engine_LoadSettings(Engine *e, BSTR file)
{
	char *f = str_of(file);
	HRESULT hr = settings_load(e->setting_manager, f);
	free(f);
	return hr;
}

static HRESULT engine_LoadLicenseFile(Engine *e, BSTR file, int32_t oem_id, int32_t oem_pw)
{
	return IPRO_E_LICENSE;
}

static HRESULT engine_IsMultiPageFormat(Engine *e, int32_t format, VARIANT_BOOL *out)
{
	switch (format) {
	case FF_TIFNO: case FF_TIFPB: case FF_TIFLZW: case FF_TIFG31: case FF_TIFG32: case FF_TIFG4: case FF_PDF:
	case FF_GIF:
		*out = VARIANT_TRUE;
		return S_OK;
	default:
		if (format < 0 || format >= FF_SIZE)
			return IPRO_E_PARAMETER;
		*out = VARIANT_FALSE;
		return S_OK;
	}
}

static HRESULT engine_GetErrorInfo(Engine *e, int32_t code, BSTR *name, BSTR *description)
{
	const EngineError *err = engine_error(code);
	*name = *description = NULL;
	if (!err)
		return IPRO_E_NOT_FOUND;
	*name = bstr(err->name);
	*description = bstr(err->description);
	return S_OK;
}

static HRESULT engine_GetWFFileInfo(Engine *e, BSTR file, void **out)
{
	char *f;
	if (!wf_desc_info_new)
		return E_NOTIMPL;
	f = str_of(file);
	*out = wf_desc_info_new(&e->base, f);
	free(f);
	return *out ? (obj_AddRef(*out), S_OK) : IPRO_E_FILE;
}

static HRESULT engine_Links(Engine *e, int32_t type, void **out)
{
	if (!links_new)
		return E_NOTIMPL;
	return obj_out(links_new(&e->base, type), out);
}

static HRESULT engine_GetEmptyWFInfo(Engine *e, void **out)
{
	if (!wf_desc_info_new)
		return E_NOTIMPL;
	return obj_out(wf_desc_info_new(&e->base, NULL), out);
}

CHILD_SLOT(FormTemplateLibraries, form_template_libraries, form_template_libraries_new)
CHILD_SLOT(DocumentClassifierProjects, document_classifier_projects, document_classifier_projects_new)

static void engine_destroy(Object *o)
{
	Engine *e = (Engine *)o;
	Object *kept[] = { e->documents, e->image_files, e->memory_bitmaps, e->converters, e->scanners,
		e->form_template_libraries, e->document_classifier_projects };
	for (size_t i = 0; i < sizeof kept / sizeof kept[0]; i++)
		if (kept[i] && obj_root(kept[i]) != o) /* a factory that made a root: drop its first reference */
			obj_Release(kept[i]);
	free(e->product);
	for (int i = 0; i < e->ndialogs; i++)
		free(e->dialogs[i].path);
	free(e->dialogs);
}

VTABLE(engine_vtbl, 38)
	SLOT(0, engine_GetVersion) SLOT(1, engine_GetSerialNumber) SLOT(2, engine_SetWindowHandle)
	SLOT(3, engine_GetWindowHandle) SLOT(4, engine_SetProductName) SLOT(5, engine_GetProductName)
	SLOT(6, engine_SetTimeOut) SLOT(7, engine_GetTimeOut) SLOT(8, engine_GetDocuments)
	SLOT(9, engine_GetModuleInfos) SLOT(10, engine_GetUILanguages) SLOT(11, engine_GetScanners)
	SLOT(12, engine_GetConverters) SLOT(13, engine_GetVerticalDictionaries)
	SLOT(14, engine_GetRecognitionLanguages) SLOT(15, engine_GetSpellLanguages)
	SLOT(16, engine_GetBarcodeTypes) SLOT(17, engine_GetImageFiles) SLOT(18, engine_GetMemoryBitmaps)
	SLOT(19, engine_GetUILang) SLOT(20, engine_SetUILang) SLOT(21, engine_GetUDManager)
	SLOT(22, engine_GetSettingManager) SLOT(23, engine_SetDialogFolderPath)
	SLOT(24, engine_GetDialogFolderPath) SLOT(25, engine_GetProcessID) SLOT(26, engine_Init)
	SLOT(27, engine_SetDefaults) SLOT(28, engine_SaveSettings) SLOT(29, engine_LoadSettings)
	SLOT(30, engine_LoadLicenseFile) SLOT(31, engine_IsMultiPageFormat) SLOT(32, engine_GetErrorInfo)
	SLOT(33, engine_GetWFFileInfo) SLOT(34, engine_Links) SLOT(35, engine_GetEmptyWFInfo)
	SLOT(36, engine_GetFormTemplateLibraries) SLOT(37, engine_GetDocumentClassifierProjects)
VTABLE_END
const ClassInfo engine_class = { "Engine", engine_vtbl, 38, engine_destroy, { &IID_IEngineEvents } };

Object *engine_new(void)
{
	Engine *e = obj_new(sizeof(Engine), &engine_class);
	e->setting_manager = setting_manager_new(&e->base, NULL);
	e->modules = module_infos_new(e);
	e->ui_languages = ui_languages_new(e);
	e->recognition_languages = recognition_languages_new(&e->base, NULL);
	e->spell_languages = spell_languages_new(e);
	e->vertical_dictionaries = vertical_dictionaries_new(&e->base, NULL);
	e->barcode_types = barcode_types_new(&e->base, NULL);
	e->ud_manager = ud_manager_new(e);
	return &e->base;
}

int engine_initialized(Object *engine)
{
	return ((Engine *)engine)->initialized;
}

void engine_help(Object *engine, int32_t caller, void *handle, int32_t type, int32_t item)
{
	FIRE(engine, &IID_IEngineEvents, 1, HRESULT (*)(void *, int32_t, void *, int32_t, int32_t), caller, handle,
		type, item);
}
