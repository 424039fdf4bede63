/* Stand-in for the native IproPlus engine: the Engine's own objects, shared between
 * iproplus_engine.c, modules.c, languages.c, barcodes.c, settings.c and userdict.c. */
#ifndef STUBS_ENGINE_IP_H
#define STUBS_ENGINE_IP_H
#include "engine.h"

#define ENGINE_VERSION 2101 /* 21.1, the version the wrappers were made for */

typedef struct {
	Object base;
	int initialized;
	char *product;
	void *hwnd;
	int ndialogs;
	struct { int32_t type; char *path; } *dialogs;
	Object *modules, *ui_languages, *recognition_languages, *spell_languages, *vertical_dictionaries;
	Object *barcode_types, *ud_manager, *setting_manager;
	Object *documents, *image_files, *memory_bitmaps, *converters, *scanners, *form_template_libraries;
	Object *document_classifier_projects;
} Engine;

extern const ClassInfo engine_class;

Object *module_infos_new(Engine *e);
void module_infos_load(Object *modules, Engine *e); /* Init: each module changes state, OnModuleStateChange */
Object *ui_languages_new(Engine *e);
Object *spell_languages_new(Engine *e);
Object *ud_manager_new(Engine *e);

/* the engine's settings (settings.c) */
HRESULT settings_get(Object *setting_manager, const char *full_name, VARIANT *out);
HRESULT settings_set(Object *setting_manager, const char *full_name, const VARIANT *value);
HRESULT settings_save(Object *setting_manager, const char *file, int full, int append);
HRESULT settings_load(Object *setting_manager, const char *file);
void settings_defaults(Object *setting_manager);

/* languages (languages.c): the stand-in's language table */
typedef struct {
	int32_t id;
	const char *name, *iso639_1, *iso639_2b, *iso639_3, *win;
	int32_t win_id, ui, spell;  /* all Latin-script languages of Europe */
} LanguageInfo;
extern const LanguageInfo languages[];
extern const int nlanguages;
const LanguageInfo *language_info(int32_t id);
#endif
