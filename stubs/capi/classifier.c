/* Stand-in for the document classifier (DC) calls of the OmniPage C API kernel library "kernelapi" (built into
 * libkernelapi.so). A project has a folder, classes (each a sub-folder) with their documents, attributes, and meta
 * and stop words per language; what is set reads back. Warnings, the project check and a class's n-grams are
 * computed from the project; a class's documents and a page to classify are read by tesseract (pages.c). */
#include "capi.h"
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

typedef struct attrs { int n; char **key, **value; } attrs;
typedef struct dcdoc { char *path; int page; attrs a; capi_page *text; } dcdoc;
typedef struct dcclass { char *name, *folder; attrs a; int ndocs; dcdoc **docs; } dcclass;
typedef struct dcproject { char *folder, *meta[LANG_SLOTS], *stop[LANG_SLOTS]; int nclasses; dcclass **classes; struct dcproject *next; } dcproject;
static dcproject *projects;

static dcproject *find_project(void *h)
{
	dcproject *p;
	for (p = projects; p && p != h; p = p->next)
		;
	return p;
}

static dcclass *find_class(void *h, dcproject **owner) /* owner may be NULL */
{
	dcproject *p;
	int k;
	for (p = projects; p; p = p->next)
		for (k = 0; k < p->nclasses; k++)
			if (p->classes[k] == h)
				return owner ? *owner = p : 0, p->classes[k];
	return NULL;
}

static dcdoc *find_doc(void *h)
{
	dcproject *p;
	int k, m;
	for (p = projects; p; p = p->next)
		for (k = 0; k < p->nclasses; k++)
			for (m = 0; m < p->classes[k]->ndocs; m++)
				if (p->classes[k]->docs[m] == h)
					return p->classes[k]->docs[m];
	return NULL;
}

static WCHR *answer(const char *text)
{
	return capi_u16(text);
}

static void set_attr(attrs *a, const char *key, const char *value)
{
	int k;
	for (k = 0; k < a->n && strcmp(a->key[k], key) != 0; k++)
		;
	if (k == a->n) {
		a->key = realloc(a->key, (a->n + 1) * sizeof(char *)), a->value = realloc(a->value, (a->n + 1) * sizeof(char *));
		a->key[a->n++] = strdup(key);
	} else {
		free(a->value[k]);
	}
	a->value[k] = strdup(value);
}

static RECERR get_attr(attrs *a, const WCHR *key, WCHR **value)
{
	char *k8 = capi_u8(key);
	int k;
	for (k = 0; k8 && k < a->n && strcmp(a->key[k], k8) != 0; k++)
		;
	free(k8);
	*value = k8 && k < a->n ? answer(a->value[k]) : NULL;
	return *value ? REC_OK : API_PARAMETER_ERR;
}

/* the attribute after prev (the first for NULL); APIP_NOMORE_WARN after the last */
static RECERR next_attr(attrs *a, const WCHR *prev, WCHR **key, WCHR **value)
{
	char *p8 = capi_u8(prev);
	int k = 0;
	if (p8)
		for (; k < a->n && strcmp(a->key[k], p8) != 0; k++)
			;
	k += p8 != NULL;
	free(p8);
	*key = *value = NULL;
	if (k >= a->n)
		return APIP_NOMORE_WARN;
	*key = answer(a->key[k]), *value = answer(a->value[k]);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecCreateDCProject(int sid, const WCHR *folder, dcproject **h)
{
	(void)sid;
	*h = NULL;
	if (!capi_ready() || folder == NULL)
		return capi_ready() ? API_PARAMETER_ERR : API_INIT_ERR;
	*h = calloc(1, sizeof **h);
	(*h)->folder = capi_u8(folder);
	(*h)->next = projects;
	projects = *h;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecCloseDCProject(dcproject *h)
{
	dcproject **p;
	int k, m;
	for (p = &projects; *p && *p != h; p = &(*p)->next)
		;
	if (*p == NULL)
		return API_PARAMETER_ERR;
	*p = h->next;
	for (k = 0; k < h->nclasses; k++) {
		dcclass *c = h->classes[k];
		for (m = 0; m < c->ndocs; m++)
			capi_page_free(c->docs[m]->text), free(c->docs[m]->path), free(c->docs[m]);
		free(c->docs), free(c->name), free(c->folder), free(c);
	}
	for (k = 0; k < LANG_SLOTS; k++)
		free(h->meta[k]), free(h->stop[k]);
	free(h->classes), free(h->folder), free(h);
	return REC_OK;
}

/* a class's folder is the project folder and the class name */
CAPI_EXPORT RECERR kRecCreateDCClass(dcproject *h, const WCHR *name, dcclass **c)
{
	dcproject *p = find_project(h);
	*c = NULL;
	if (p == NULL || name == NULL)
		return API_PARAMETER_ERR;
	*c = calloc(1, sizeof **c);
	(*c)->name = capi_u8(name);
	(*c)->folder = malloc(strlen(p->folder) + strlen((*c)->name) + 2);
	sprintf((*c)->folder, "%s/%s", p->folder, (*c)->name);
	p->classes = realloc(p->classes, (p->nclasses + 1) * sizeof *p->classes);
	p->classes[p->nclasses++] = *c;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecAddDCDocument(dcclass *h, const WCHR *path, int page, dcdoc **d)
{
	dcclass *c = find_class(h, NULL);
	*d = NULL;
	if (c == NULL || path == NULL || page < 0)
		return API_PARAMETER_ERR;
	*d = calloc(1, sizeof **d);
	(*d)->path = capi_u8(path), (*d)->page = page;
	c->docs = realloc(c->docs, (c->ndocs + 1) * sizeof *c->docs);
	c->docs[c->ndocs++] = *d;
	return REC_OK;
}

static RECERR set_attr16(attrs *a, const WCHR *key, const WCHR *value)
{
	char *k = capi_u8(key), *v = capi_u8(value);
	RECERR rc = k && v ? (set_attr(a, k, v), REC_OK) : API_PARAMETER_ERR;
	free(k), free(v);
	return rc;
}

CAPI_EXPORT RECERR kRecSetDCClassAttribute(dcclass *h, const WCHR *key, const WCHR *value)
{
	dcclass *c = find_class(h, NULL);
	return c ? set_attr16(&c->a, key, value) : API_PARAMETER_ERR;
}

CAPI_EXPORT RECERR kRecSetDCDocumentAttribute(dcdoc *h, const WCHR *key, const WCHR *value)
{
	dcdoc *d = find_doc(h);
	return d ? set_attr16(&d->a, key, value) : API_PARAMETER_ERR;
}

CAPI_EXPORT RECERR kRecGetDCClassFolder(dcclass *h, WCHR **folder)
{
	dcclass *c = find_class(h, NULL);
	*folder = c ? answer(c->folder) : NULL;
	return c ? REC_OK : API_PARAMETER_ERR;
}

CAPI_EXPORT RECERR kRecGetDCClassAttribute(dcclass *h, const WCHR *key, WCHR **value)
{
	dcclass *c = find_class(h, NULL);
	return c ? get_attr(&c->a, key, value) : (*value = NULL, API_PARAMETER_ERR);
}

CAPI_EXPORT RECERR kRecGetNextDCClassAttribute(dcclass *h, const WCHR *prev, WCHR **key, WCHR **value)
{
	dcclass *c = find_class(h, NULL);
	return c ? next_attr(&c->a, prev, key, value) : (*key = *value = NULL, API_PARAMETER_ERR);
}

CAPI_EXPORT RECERR kRecGetDCDocumentOriginalPath(dcdoc *h, WCHR **path, int *page)
{
	dcdoc *d = find_doc(h);
	*path = d ? answer(d->path) : NULL;
	*page = d ? d->page : 0;
	return d ? REC_OK : API_PARAMETER_ERR;
}

CAPI_EXPORT RECERR kRecGetDCDocumentAttribute(dcdoc *h, const WCHR *key, WCHR **value)
{
	dcdoc *d = find_doc(h);
	return d ? get_attr(&d->a, key, value) : (*value = NULL, API_PARAMETER_ERR);
}

CAPI_EXPORT RECERR kRecGetNextDCDocumentAttribute(dcdoc *h, const WCHR *prev, WCHR **key, WCHR **value)
{
	dcdoc *d = find_doc(h);
	return d ? next_attr(&d->a, prev, key, value) : (*key = *value = NULL, API_PARAMETER_ERR);
}

/* ---- warnings: a line a problem found ---- */

static void doc_warnings(void *x, char **out, size_t *len)
{
	dcdoc *d = x;
	if (access(d->path, R_OK) != 0)
		capi_appendf(out, len, "document %s: original file not found\n", d->path);
}

static void class_warnings(void *x, char **out, size_t *len)
{
	dcclass *c = x;
	int k;
	if (c->ndocs == 0)
		capi_appendf(out, len, "class %s: no documents\n", c->name);
	for (k = 0; k < c->ndocs; k++)
		doc_warnings(c->docs[k], out, len);
}

static void project_warnings(void *x, char **out, size_t *len)
{
	dcproject *p = x;
	int k;
	if (p->nclasses < 2)
		capi_appendf(out, len, "project %s: fewer than two classes\n", p->folder);
	for (k = 0; k < p->nclasses; k++)
		class_warnings(p->classes[k], out, len);
}

/* the classes and their document counts, then the warnings */
static void project_check(void *x, char **out, size_t *len)
{
	dcproject *p = x;
	int k;
	for (k = 0; k < p->nclasses; k++)
		capi_appendf(out, len, "class %s: %d document(s)\n", p->classes[k]->name, p->classes[k]->ndocs);
	project_warnings(p, out, len);
}

/* the lines that list writes for a document, class or project x (NULL: not found), as one text */
static RECERR warnings(void *x, void (*list)(void *, char **, size_t *), WCHR **text)
{
	char *out = NULL;
	size_t len = 0;
	if (x == NULL)
		return *text = NULL, API_PARAMETER_ERR;
	list(x, &out, &len);
	*text = answer(out ? out : "");
	free(out);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecGetDCDocumentWarningsW(dcdoc *h, WCHR **text)
{
	return warnings(find_doc(h), doc_warnings, text);
}

CAPI_EXPORT RECERR kRecGetDCClassWarningsW(dcclass *h, WCHR **text)
{
	return warnings(find_class(h, NULL), class_warnings, text);
}

CAPI_EXPORT RECERR kRecGetDCProjectWarningsW(dcproject *h, WCHR **text)
{
	return warnings(find_project(h), project_warnings, text);
}

CAPI_EXPORT RECERR kRecCheckDCProject(int sid, dcproject *h, WCHR **info)
{
	(void)sid;
	return warnings(find_project(h), project_check, info);
}

CAPI_EXPORT RECERR kRecGetDCLogFileName(dcproject *h, const WCHR *file, int page, WCHR **name)
{
	dcproject *p = find_project(h);
	char *f = capi_u8(file), *base, *out = NULL;
	size_t len = 0;
	if (p == NULL || f == NULL)
		return free(f), *name = NULL, API_PARAMETER_ERR;
	base = strrchr(f, '/') ? strrchr(f, '/') + 1 : f;
	capi_appendf(&out, &len, "%s/%s.%d.log", p->folder, base, page);
	*name = answer(out);
	free(out), free(f);
	return REC_OK;
}

/* ---- meta and stop words: what was set for the language ---- */

/* where the meta or (stop) the stop words of a language of project h are kept; NULL: no such project or language */
static char **word_slot(dcproject *h, LANGUAGES lang, int stop)
{
	dcproject *p = find_project(h);
	return p && (int)lang >= 0 && lang < LANG_SLOTS ? stop ? &p->stop[lang] : &p->meta[lang] : NULL;
}

static RECERR set_words(char **slot, const WCHR *text)
{
	if (slot)
		free(*slot), *slot = capi_u8(text);
	return slot ? REC_OK : API_PARAMETER_ERR;
}

static RECERR get_words(char **slot, WCHR **text)
{
	*text = slot ? answer(*slot ? *slot : "") : NULL;
	return slot ? REC_OK : API_PARAMETER_ERR;
}

CAPI_EXPORT RECERR kRecSetDCMetaWords(dcproject *h, LANGUAGES lang, const WCHR *xml)
{
	return set_words(word_slot(h, lang, 0), xml);
}

CAPI_EXPORT RECERR kRecSetDCStopWords(dcproject *h, LANGUAGES lang, const WCHR *words)
{
	return set_words(word_slot(h, lang, 1), words);
}

CAPI_EXPORT RECERR kRecGetDCMetaWords(dcproject *h, LANGUAGES lang, WCHR **xml)
{
	return get_words(word_slot(h, lang, 0), xml);
}

CAPI_EXPORT RECERR kRecGetDCStopWords(dcproject *h, LANGUAGES lang, WCHR **words)
{
	return get_words(word_slot(h, lang, 1), words);
}

/* ---- the words of documents and pages ---- */

static void lower_word(char *dst, const char *src, size_t n)
{
	size_t k = 0;
	for (; *src && k + 1 < n; src++)
		if (isalnum((unsigned char)*src) || (*src & 0x80))
			dst[k++] = tolower((unsigned char)*src);
	dst[k] = 0;
}

static int is_stop(const char *stop, const char *word)
{
	const char *s = stop ? stop : "";
	size_t len = strlen(word);
	while (*s) {
		size_t n = strcspn(s, " ,;\n");
		if (n == len && len && strncasecmp(s, word, n) == 0)
			return 1;
		s += n + (s[n] != 0);
	}
	return 0;
}

typedef struct gram { char text[260]; int count; } gram;

static int by_count(const void *a, const void *b)
{
	const gram *x = a, *y = b;
	return x->count != y->count ? y->count - x->count : strcmp(x->text, y->text);
}

/* the word pairs of the class's documents (stop words of the language left out), the most frequent first */
CAPI_EXPORT RECERR kRecGetDCClassNGrams(dcclass *h, LANGUAGES lang, WCHR **xml)
{
	dcproject *p;
	dcclass *c = find_class(h, &p);
	gram *grams = NULL;
	int ngrams = 0, k, m, g;
	char *out = NULL;
	size_t len = 0;
	*xml = NULL;
	if (c == NULL || (int)lang < 0 || lang >= LANG_SLOTS)
		return API_PARAMETER_ERR;
	for (k = 0; k < c->ndocs; k++) {
		dcdoc *d = c->docs[k];
		char prev[128] = "", word[128];
		if (d->text == NULL)
			d->text = capi_page_new(d->path);
		capi_page_recognize(d->text); /* a document that can't be read has no words (see the warnings) */
		for (m = 0; m < d->text->nwords; m++) {
			lower_word(word, d->text->words[m].text, sizeof word);
			if (!*word || is_stop(p->stop[lang], word)) {
				*prev = 0;
				continue;
			}
			if (*prev) {
				char text[260];
				snprintf(text, sizeof text, "%s %s", prev, word);
				for (g = 0; g < ngrams && strcmp(grams[g].text, text) != 0; g++)
					;
				if (g == ngrams)
					grams = realloc(grams, ++ngrams * sizeof *grams), strcpy(grams[g].text, text), grams[g].count = 0;
				grams[g].count++;
			}
			strcpy(prev, word);
		}
	}
	qsort(grams, ngrams, sizeof *grams, by_count);
	capi_appendf(&out, &len, "<ngrams>");
	for (g = 0; g < ngrams && g < 20; g++)
		capi_appendf(&out, &len, "<ngram count=\"%d\">%s</ngram>", grams[g].count, grams[g].text);
	capi_appendf(&out, &len, "</ngrams>");
	*xml = answer(out);
	free(out), free(grams);
	return REC_OK;
}

static int shares(capi_page *a, capi_page *b)
{
	int k, m, n = 0;
	char x[128], y[128];
	for (k = 0; k < a->nwords; k++) {
		lower_word(x, a->words[k].text, sizeof x);
		for (m = 0; *x && m < b->nwords; m++) {
			lower_word(y, b->words[m].text, sizeof y);
			if (strcmp(x, y) == 0) {
				n++;
				break;
			}
		}
	}
	return n;
}

/* the class of the open project with that folder whose documents share most words with the page (a page file or an image) */
CAPI_EXPORT RECERR ClassifyPageT(const WCHR *library, const WCHR *file, WCHR *result, int len)
{
	char *lib = capi_u8(library), *f = capi_u8(file), *text = f ? capi_read_file(f, NULL) : NULL, *cursor = text;
	capi_page *page = text && strncmp(text, "page ", 5) == 0 ? capi_page_parse(&cursor) : f ? capi_page_new(f) : NULL;
	dcproject *p;
	int k, m, best = -1, score = -1;
	RECERR rc;
	for (p = projects; p && lib && strcmp(p->folder, lib) != 0; p = p->next)
		;
	free(lib), free(f), free(text);
	rc = p == NULL || page == NULL || p->nclasses == 0 ? API_PARAMETER_ERR : capi_page_recognize(page);
	for (k = 0; rc == REC_OK && k < p->nclasses; k++) {
		int s = 0;
		for (m = 0; m < p->classes[k]->ndocs; m++) {
			dcdoc *d = p->classes[k]->docs[m];
			if (d->text == NULL)
				d->text = capi_page_new(d->path);
			capi_page_recognize(d->text);
			s += shares(page, d->text);
		}
		if (s > score)
			score = s, best = k;
	}
	if (rc == REC_OK)
		capi_u16cpy(result, p->classes[best]->name, len);
	capi_page_free(page);
	return rc;
}
