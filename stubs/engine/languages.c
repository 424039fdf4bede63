/* Stand-in for the native IproPlus engine: RecognitionLanguages/RecognitionLanguage, SpellLanguages/
 * SpellLanguage, UILanguages/UILanguage, VerticalDictionaries/VerticalDictionary. The languages are
 * the LANGUAGES values the wrappers name, with their ISO and Windows codes; enabling one raises LanguageChanged. */
#include <stdlib.h>
#include <string.h>
#include <wchar.h>
#include "ip.h"

static const IID IID_IRecognitionLanguagesEvents =
	{ 0x0F3DA56E, 0x6C42, 0x43F1, { 0xA1, 0xA4, 0xB3, 0x37, 0x7B, 0x39, 0xAE, 0x13 } };

const LanguageInfo languages[] = {
	{ LANG_ENG, "English", "en", "eng", "eng", "English (United States)", 0x0409, 1, 1 },
	{ LANG_GER, "German", "de", "ger", "deu", "German (Germany)", 0x0407, 1, 1 },
	{ LANG_FRE, "French", "fr", "fre", "fra", "French (France)", 0x040C, 1, 1 },
	{ LANG_DUT, "Dutch", "nl", "dut", "nld", "Dutch (Netherlands)", 0x0413, 1, 1 },
	{ LANG_NOR, "Norwegian", "no", "nor", "nor", "Norwegian (Bokmal)", 0x0414, 0, 1 },
	{ LANG_SWE, "Swedish", "sv", "swe", "swe", "Swedish (Sweden)", 0x041D, 0, 1 },
	{ LANG_FIN, "Finnish", "fi", "fin", "fin", "Finnish (Finland)", 0x040B, 0, 1 },
	{ LANG_DAN, "Danish", "da", "dan", "dan", "Danish (Denmark)", 0x0406, 0, 1 },
	{ LANG_ICE, "Icelandic", "is", "ice", "isl", "Icelandic (Iceland)", 0x040F, 0, 0 },
	{ LANG_POR, "Portuguese", "pt", "por", "por", "Portuguese (Portugal)", 0x0816, 1, 1 },
	{ LANG_SPA, "Spanish", "es", "spa", "spa", "Spanish (Spain)", 0x0C0A, 1, 1 },
	{ LANG_CAT, "Catalan", "ca", "cat", "cat", "Catalan (Catalan)", 0x0403, 0, 1 },
	{ LANG_GAL, "Galician", "gl", "glg", "glg", "Galician (Galician)", 0x0456, 0, 0 },
	{ LANG_ITA, "Italian", "it", "ita", "ita", "Italian (Italy)", 0x0410, 1, 1 },
};
const int nlanguages = sizeof languages / sizeof languages[0];

/* the letters each language writes besides ASCII, in the order of languages[] */
static const wchar_t *letters[] = { L"", L"ÄÖÜäöüß", L"ÀÂÆÇÉÈÊËÎÏÔŒÙÛÜŸàâæçéèêëîïôœùûüÿ", L"ÉËÏÓÖÜéëïóöü", L"ÆØÅæøå",
	L"ÅÄÖåäö", L"ÅÄÖåäö", L"ÆØÅæøå", L"ÁÐÉÍÓÚÝÞÆÖáðéíóúýþæö", L"ÀÁÂÃÇÉÊÍÓÔÕÚàáâãçéêíóôõú", L"ÁÉÍÑÓÚÜáéíñóúü¡¿",
	L"ÀÇÈÉÍÏÒÓÚÜàçèéíïòóúü·", L"ÁÉÍÑÓÚáéíñóú", L"ÀÈÉÌÍÒÓÙàèéìíòóù" };

const LanguageInfo *language_info(int32_t id)
{
	for (int i = 0; i < nlanguages; i++)
		if (languages[i].id == id)
			return &languages[i];
	return NULL;
}

/* the vertical (subject) dictionaries: a subject for a language */
static const struct { int32_t language; const char *name; } verticals[] = {
	{ LANG_ENG, "Legal (English)" }, { LANG_ENG, "Medical (English)" }, { LANG_ENG, "Financial (English)" },
	{ LANG_GER, "Legal (German)" }, { LANG_GER, "Medical (German)" },
	{ LANG_FRE, "Legal (French)" }, { LANG_FRE, "Medical (French)" },
	{ LANG_DUT, "Legal (Dutch)" }, { LANG_DUT, "Medical (Dutch)" },
};

typedef struct {
	Collection c;
	Object *document;
} LangCollection;

typedef struct {
	Object base;
	const LanguageInfo *info;
	int enabled;
	LangCollection *parent;
	int32_t name_id;
	const char *name;   /* vertical dictionaries */
	int32_t language;
} Language;

GET_SLOT(lang, Language, ID, int32_t, o->info->id)
GET_STR_SLOT(lang, Language, Name, o->info->name)
GET_STR_SLOT(lang, Language, Name_639_1, o->info->iso639_1)
GET_STR_SLOT(lang, Language, Name_639_2B, o->info->iso639_2b)
GET_STR_SLOT(lang, Language, Name_639_3, o->info->iso639_3)
GET_STR_SLOT(lang, Language, Name_Win, o->info->win)
GET_SLOT(lang, Language, UsableModule, int32_t, RM_OMNIFONT)
GET_SLOT(lang, Language, LanguageGroup, int32_t, B_LAT)
GET_SLOT(lang, Language, Continent, int32_t, C_EUROPE)
GET_SLOT(lang, Language, WinLangID, int32_t, o->info->win_id)

static void set_enabled(Language *l, int enabled)
{
	if (l->enabled == enabled)
		return;
	l->enabled = enabled;
	if (l->info)
		FIRE(l->parent, &IID_IRecognitionLanguagesEvents, 0, HRESULT (*)(void *, int32_t, VARIANT_BOOL),
			l->info->id, enabled ? VARIANT_TRUE : VARIANT_FALSE);
}

static HRESULT lang_SetEnabled(Language *l, VARIANT_BOOL value)
{
	set_enabled(l, value != VARIANT_FALSE);
	return S_OK;
}

GET_SLOT(lang, Language, Enabled, VARIANT_BOOL, o->enabled ? VARIANT_TRUE : VARIANT_FALSE)
GET_OBJ_SLOT(lang, Language, Engine, o->parent->c.engine)
GET_OBJ_SLOT(lang, Language, Document, o->parent->document)
GET_OBJ_SLOT(langs, LangCollection, Document, o->document)

static HRESULT langs_EnableAll(LangCollection *c)
{
	for (int i = 0; i < c->c.count; i++)
		set_enabled((Language *)c->c.items[i], 1);
	return S_OK;
}

static HRESULT langs_DisableAll(LangCollection *c)
{
	for (int i = 0; i < c->c.count; i++)
		set_enabled((Language *)c->c.items[i], 0);
	return S_OK;
}

/* SupportedCharacters/EnabledCharacters: for each character, whether a language (an enabled one) writes it */
static HRESULT langs_characters(LangCollection *c, SAFEARRAY *chars, SAFEARRAY **v, int enabled)
{
	ULONG n = chars ? chars->rgsabound[0].cElements : 0;
	if (!v)
		return E_POINTER;
	*v = SafeArrayCreateVector(VT_BOOL, 0, n);
	for (ULONG i = 0; i < n; i++) {
		wchar_t ch = ((uint16_t *)chars->pvData)[i];
		int ok = ch >= 0x20 && ch < 0x7F;
		for (int k = 0; ch > 0x7F && !ok && k < c->c.count; k++) {
			Language *l = (Language *)c->c.items[k];
			ok = (l->enabled || !enabled) && wcschr(letters[l->info - languages], ch);
		}
		((VARIANT_BOOL *)(*v)->pvData)[i] = ok ? VARIANT_TRUE : VARIANT_FALSE;
	}
	return S_OK;
}

static HRESULT langs_SupportedCharacters(LangCollection *c, SAFEARRAY *chars, SAFEARRAY **v)
{
	return langs_characters(c, chars, v, 0);
}

static HRESULT langs_EnabledCharacters(LangCollection *c, SAFEARRAY *chars, SAFEARRAY **v)
{
	return langs_characters(c, chars, v, 1);
}

static const char *lang_name_of(Object *o)
{
	Language *l = (Language *)o;
	return l->info ? l->info->name : l->name;
}

static LangCollection *langs_new(Object *engine, Object *document, const ClassInfo *cls)
{
	LangCollection *c = obj_new_owned(sizeof(LangCollection), cls, engine);
	c->c.engine = obj_root(engine);
	c->c.name_of = lang_name_of;
	c->document = document;
	return c;
}

static Language *lang_add(LangCollection *c, const ClassInfo *cls, const LanguageInfo *info)
{
	Language *l = obj_new_owned(sizeof(Language), cls, &c->c.base);
	l->info = info;
	l->parent = c;
	coll_add(&c->c, &l->base);
	return l;
}

/* RecognitionLanguage(s) */
VTABLE(rlang_vtbl, 14)
	SLOT(0, lang_GetID) SLOT(1, lang_GetName) SLOT(2, lang_GetName_639_1) SLOT(3, lang_GetName_639_2B)
	SLOT(4, lang_GetName_639_3) SLOT(5, lang_GetName_Win) SLOT(6, lang_GetUsableModule)
	SLOT(7, lang_GetLanguageGroup) SLOT(8, lang_GetContinent) SLOT(9, lang_GetWinLangID)
	SLOT(10, lang_SetEnabled) SLOT(11, lang_GetEnabled) SLOT(12, lang_GetEngine) SLOT(13, lang_GetDocument)
VTABLE_END
static const ClassInfo rlang_class = { "RecognitionLanguage", rlang_vtbl, 14, NULL, { NULL } };

VTABLE(rlangs_vtbl, 9)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, langs_GetDocument) SLOT(5, langs_DisableAll) SLOT(6, langs_EnableAll)
	SLOT(7, langs_SupportedCharacters) SLOT(8, langs_EnabledCharacters)
VTABLE_END
static const ClassInfo rlangs_class = { "RecognitionLanguages", rlangs_vtbl, 9, coll_destroy,
	{ &IID_IRecognitionLanguagesEvents } };

Object *recognition_languages_new(Object *engine, Object *document)
{
	LangCollection *c = langs_new(engine, document, &rlangs_class);
	Engine *e = (Engine *)obj_root(engine);
	for (int i = 0; i < nlanguages; i++) {
		Language *l = lang_add(c, &rlang_class, &languages[i]);
		/* a document starts with the engine's choice; the engine with English */
		if (e->recognition_languages)
			l->enabled = ((Language *)((Collection *)e->recognition_languages)->items[i])->enabled;
		else
			l->enabled = languages[i].id == LANG_ENG;
	}
	return &c->c.base;
}

/* SpellLanguage(s) */
VTABLE(slang_vtbl, 2)
	SLOT(0, lang_GetID) SLOT(1, lang_GetEngine)
VTABLE_END
static const ClassInfo slang_class = { "SpellLanguage", slang_vtbl, 2, NULL, { NULL } };

static const ClassInfo slangs_class = { "SpellLanguages", coll_vtbl, 4, coll_destroy, { NULL } };

Object *spell_languages_new(Engine *e)
{
	LangCollection *c = langs_new(&e->base, NULL, &slangs_class);
	for (int i = 0; i < nlanguages; i++)
		if (languages[i].spell)
			lang_add(c, &slang_class, &languages[i]);
	return &c->c.base;
}

/* UILanguage(s) */
VTABLE(ulang_vtbl, 4)
	SLOT(0, lang_GetID) SLOT(1, lang_GetName) SLOT(2, lang_GetEngine) SLOT(3, lang_GetName_639_2B)
VTABLE_END
static const ClassInfo ulang_class = { "UILanguage", ulang_vtbl, 4, NULL, { NULL } };

static const ClassInfo ulangs_class = { "UILanguages", coll_vtbl, 4, coll_destroy, { NULL } };

Object *ui_languages_new(Engine *e)
{
	LangCollection *c = langs_new(&e->base, NULL, &ulangs_class);
	for (int i = 0; i < nlanguages; i++)
		if (languages[i].ui)
			lang_add(c, &ulang_class, &languages[i]);
	return &c->c.base;
}

/* VerticalDictionary(ies) */
GET_SLOT(vdict, Language, Language, int32_t, o->language)
GET_STR_SLOT(vdict, Language, Name, o->name)
GET_SLOT(vdict, Language, NameID, int32_t, o->name_id)

VTABLE(vdict_vtbl, 7)
	SLOT(0, vdict_GetLanguage) SLOT(1, vdict_GetName) SLOT(2, lang_SetEnabled) SLOT(3, lang_GetEnabled)
	SLOT(4, lang_GetEngine) SLOT(5, lang_GetDocument) SLOT(6, vdict_GetNameID)
VTABLE_END
static const ClassInfo vdict_class = { "VerticalDictionary", vdict_vtbl, 7, NULL, { NULL } };

VTABLE(vdicts_vtbl, 7)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByVariant) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, langs_GetDocument) SLOT(5, langs_EnableAll) SLOT(6, langs_DisableAll)
VTABLE_END
static const ClassInfo vdicts_class = { "VerticalDictionaries", vdicts_vtbl, 7, coll_destroy, { NULL } };

Object *vertical_dictionaries_new(Object *engine, Object *document)
{
	LangCollection *c = langs_new(engine, document, &vdicts_class);
	Engine *e = (Engine *)obj_root(engine);
	for (size_t i = 0; i < sizeof verticals / sizeof verticals[0]; i++) {
		Language *l = lang_add(c, &vdict_class, NULL);
		l->language = verticals[i].language;
		l->name = verticals[i].name;
		l->name_id = (int32_t)i + 1;
		if (e->vertical_dictionaries)
			l->enabled = ((Language *)((Collection *)e->vertical_dictionaries)->items[i])->enabled;
	}
	return &c->c.base;
}
