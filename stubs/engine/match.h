/* Stand-in for the native IproPlus engine: how form template matching (formtemplates.c) and document
 * classification (classifier.c) compare pages: by image size and shared recognised words; the texts they are
 * saved to; the Page's slots of form templates and classification (pages.c lists them). */
#ifndef STUBS_ENGINE_MATCH_H
#define STUBS_ENGINE_MATCH_H
#include <stdio.h>
#include "page.h"

typedef struct {
	int32_t width, height;    /* pixels, 0 when only text is known */
	char **words;             /* distinct, lower case, sorted */
	int nwords;
} PageSig;

void sig_of_page(PageSig *s, Page *p);
void sig_of_text(PageSig *s, int32_t width, int32_t height, const char *text);
void sig_free(PageSig *s);
int32_t sig_compare(const PageSig *a, const PageSig *b);  /* confidence 0..100 */
void sig_write(FILE *f, const PageSig *s);                 /* "<width>\t<height>\t<words>" */
int sig_read(PageSig *s, const char *line);
void split_tabs(char *s, char **f, int n);  /* f[0..n-1]: s cut at its first n - 1 tabs, "" where none */

enum { CD_FORMTEMPLATE = 3, CD_FORMTEMPLATELIB = 8, CD_DOCCLASSIFIER = 9 };  /* CD_TYPE */

/* a text file, or (holder not NULL) the string of the custom data element (type, name) of a Document or Page */
FILE *text_in(const char *name, Object *holder, int32_t type);  /* NULL: no such file or element */
HRESULT text_out(const char *name, Object *holder, int32_t type, void (*write)(FILE *f, void *what), void *what);

HRESULT page_SaveFormTemplate(Page *p, BSTR name, VARIANT_BOOL embedded);
HRESULT page_CreateFormTemplate(Page *p);
HRESULT page_CheckFormTemplate(Page *p, BSTR *xml);
HRESULT page_GetAppliedTemplate(Page *p, int32_t *confidence, int32_t *page, BSTR *name);
HRESULT page_GetClassificationInfo(Page *p, SAFEARRAY **info);
HRESULT page_GetClassificationProject(Page *p, int32_t *confidence, int32_t *classes, BSTR *name);
#endif
