/* Stand-in for the native IproPlus engine: how form template matching (formtemplates.c) and document
 * classification (classifier.c) compare pages: by image size and shared recognised words. */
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
#endif
