/* Stand-in for the OmniPage C API (kernelapi, recapiplus, recdiag): the values, structures and entry points that
 * RecAPI, RecAPIPlus and the Objects layer (Galtarix.OmniPageCSDK.NETCore.CAPI and .Objects) use. The C# enums of
 * namespace Galtarix.OmniPageCSDK.ArgTypes (Galtarix.OmniPageCSDK.NETCore.CAPI/ArgTypes/ArgTypes.cs) carry the same
 * values. */
#ifndef STUBS_CAPI_H
#define STUBS_CAPI_H

#include <stdint.h>
#include <stddef.h>

#define CAPI_VERSION 2030 /* RecAPI.RECAPI_VERSION */
#define CAPI_EXPORT __attribute__((visibility("default")))

typedef uint16_t WCHR; /* .NET's CharSet.Unicode strings are UTF-16 on every platform */

/* errors are ERR_SEV_ERROR | ERR_FAC_ITF | n (RecAPI.cs), so (int)rc >= 0 is success */
typedef enum {
	REC_OK = 0,
	RCERR_OK = 0,
	STSMN_SUCCESS = 0,
	APIP_NOMORE_WARN = 0x00040001,
	API_ERROR_ERR = (int)0x80040001,
	API_INIT_ERR = (int)0x80040002,
	API_LICENSEVALIDATION_ERR = (int)0x80040003,
	API_PARAMETER_ERR = (int)0x80040004,
	API_FILEOPEN_ERR = (int)0x80040005,
	STSMN_PARAMETER_ERR = (int)0x80040006,
	STSMN_NOSETTING_ERR = (int)0x80040007,
	RCERR_OEMFEAUNAVAIL = (int)0x80040008,
	API_OCR_ERR = (int)0x80040009,
} RECERR;

typedef enum {
	LANG_ENG, LANG_GER, LANG_FRE, LANG_DUT, LANG_NOR, LANG_SWE, LANG_FIN, LANG_DAN,
	LANG_ICE, LANG_POR, LANG_SPA, LANG_CAT, LANG_GAL, LANG_ITA, LANG_POL, LANG_CZH, LANG_RUS, LANG_GRE,
	LANG_UNKNOWN = 127
} LANGUAGES;
#define LANG_SLOTS 127

typedef enum { DIS = 0, EN = 1 } LANG_ENA;
typedef enum { BAR_DIS = 0, BAR_EN = 1 } BAR_ENA;
#define BAR_SLOTS 41

typedef enum {
	kRecSTSInt, kRecSTSBool, kRecSTSEnum, kRecSTSDouble, kRecSTSString, kRecSTSUString,
	kRecSTSIntArray, kRecSTSBoolArray, kRecSTSEnumArray, kRecSTSDoubleArray, kRecSTSBoolSet
} STSTYPES;

typedef enum { STSF_DONTSAVE = 1 } STSFLAGS;
typedef enum { OUTLEVEL_BASIC, OUTLEVEL_ADVANCED } OUTPUTLEVEL;
typedef enum { FF_TIFNO, FF_TIFG4, FF_PNG, FF_JPG, FF_BMP, FF_PDF } IMF_FORMAT;
typedef enum { II_CURRENT, II_BW, II_ORIGINAL } IMAGEINDEX;
typedef enum { PP_A4, PP_LETTER, PP_LEGAL, PP_A5 } RSDPP;
typedef enum { PO_PORTRAIT, PO_LANDSCAPE } RSDPO;
typedef enum { PS_FLATBED, PS_ADF } RSDPS;
typedef enum { SI_DEFAULT, SI_FILE } SCAN_INI;
typedef enum { LCODE_ISO639_1, LCODE_ISO639_2, LCODE_NAME } LANGUAGE_CODE;
typedef enum { SET_LANG, ADD_LANG, REMOVE_LANG } MANAGE_LANG;
typedef enum { DOC_NORMAL } DOCOPENMODE;
typedef enum { FTF_DEFAULT = 0, FTF_MATCHCASE = 1 } FindTextFlags;
typedef enum { FTA_HIGHLIGHT, FTA_UNDERLINE, FTA_STRIKEOUT } FindTextAction;

typedef struct { const char *id; int val; } SEnumTypeElement;
typedef struct { WCHR name[64], iso639_1[4], iso639_2[4]; int codepage; } LANGUAGE_INFO;
typedef struct { char name[32], version[32]; RECERR initcode; } KRECMODULEINFO;
typedef struct { int cx, cy; } SIZE;
typedef struct { int left, top, right, bottom; } RECT;
typedef struct { RECT rect; int row, col; } CELL_INFO;
typedef struct { int lines, words, characters, suspectwords, confidence; } STATISTIC;
typedef struct { WCHR name[64], description[128], extension[16]; } OUTPUTCONVERTERINFO;
#define FT_TEXTLEN 256
typedef struct { int page, position; RECT rect; WCHR text[FT_TEXTLEN]; } FoundText;

typedef void (*ONETOUCH_CB)(int page, int percent, void *context);

/* shared by the three libraries (kernelapi.c) */
char *capi_u8(const WCHR *s);                       /* malloc'd UTF-8 copy of a UTF-16 string */
WCHR *capi_u16(const char *s);                      /* malloc'd UTF-16 copy of a UTF-8 string */
void capi_u16cpy(WCHR *dst, const char *src, size_t n); /* copies at most n-1 units, ends with 0 */
int capi_ready(void);                               /* kRecInit has run */
int capi_write_file(const char *path, const char *data, size_t len, int append); /* through the IOStream handler if set */
char *capi_read_file(const char *path, size_t *len);
RECERR capi_settings_load(int sid, const char *file); /* what kRecSettingSave wrote */
RECERR capi_settings_reset(int sid);                  /* every setting of sid back to its default */
extern int capi_plus;                                 /* RecInitPlus has run */
typedef struct setting setting;
setting *capi_setting(const char *name);             /* by full name, NULL if there is none */
RECERR kRecInit(const char *company, const char *product);
RECERR kRecQuit(void);
RECERR kRecSettingGetHandle(setting *root, const char *name, setting **handle, int *has);
RECERR kRecSettingSave(int sid, setting *s, const char *file, int all, int append);
RECERR kRecSettingGetInt(int sid, setting *s, int *v);
RECERR kRecSettingSetInt(int sid, setting *s, int v);
RECERR kRecSettingGetIntArray(int sid, setting *s, const int **v);
RECERR kRecSettingSetIntArray(int sid, setting *s, const int *v);
RECERR kRecSettingGetString(int sid, setting *s, const char **v);
RECERR kRecSettingSetString(int sid, setting *s, const char *v);
RECERR kRecSettingGetUString(int sid, setting *s, const WCHR **v);


/* a page (HPAGE): its image file and, once recognised, the words tesseract read on it (pages.c) */
#include "ocr.h"
typedef struct capi_page {
	char *image, *file; /* file: the page file it was opened from or created as */
	int recognized, nwords, sflags; /* sflags: bit 0 SFLAGS_SAVELETTERS, bit 1 SFLAGS_SAVEFRAMES */
	ocr_word *words;
} capi_page;
capi_page *capi_page_new(const char *image);
capi_page *capi_page_copy(const capi_page *p);
void capi_page_free(capi_page *p);
RECERR capi_page_recognize(capi_page *p); /* once; counts the processed pages */
void capi_page_save(const capi_page *p, char **out, size_t *len, int letters); /* appends "page …" … "end" lines */
capi_page *capi_page_parse(char **cursor); /* reads what capi_page_save wrote, moves the cursor past it */
char *capi_appendf(char **out, size_t *len, const char *fmt, ...);
void capi_scan_quit(void); /* kRecQuit ends scanning too */
#define RE_SUSPECT_THR 64 /* RecAPI.RE_SUSPECT_THR: a word read with less confidence is suspect */

#endif
