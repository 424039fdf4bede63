/* Stand-in for the OmniPage C API "recapiplus" library (librecapiplus.so): RecInitPlus/RecQuitPlus, whole settings
 * sets saved to a file and loaded back, OCR thread count, the output converters (formats, level, settings), documents
 * of pages (image files to a document, pages, page stores, statistics), export to Text and HTML, workflows, text
 * search with highlighting and redaction, and form data. Plain: its settings live in the kernel stand-in's tree
 * (libkernelapi.so), a page's text is what tesseract reads on its image, a document file holds its pages. */
#include "capi.h"
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <stdio.h>

/* ---- start and stop ---- */

CAPI_EXPORT RECERR RecInitPlusW(const WCHR *company, const WCHR *product)
{
	char *c = capi_u8(company), *p = capi_u8(product);
	RECERR rc = capi_ready() ? REC_OK : kRecInit(c, p);
	free(c), free(p);
	if (rc == REC_OK)
		capi_plus = 1;
	return rc;
}

CAPI_EXPORT RECERR RecQuitPlus(void)
{
	if (!capi_plus)
		return API_INIT_ERR;
	return kRecQuit();
}

/* ---- settings sets ---- */

CAPI_EXPORT RECERR RecSaveSettingsW(int sid, const WCHR *file)
{
	char *f = capi_u8(file);
	RECERR rc = f ? kRecSettingSave(sid, NULL, f, 0, 0) : API_PARAMETER_ERR;
	free(f);
	return rc;
}

CAPI_EXPORT RECERR RecLoadSettingsW(int sid, const WCHR *file)
{
	char *f = capi_u8(file);
	RECERR rc = f ? capi_settings_reset(sid) : API_PARAMETER_ERR;
	if (rc == REC_OK)
		rc = capi_settings_load(sid, f);
	free(f);
	return rc;
}

CAPI_EXPORT RECERR RecSetDefaultSettings(int sid)
{
	return capi_settings_reset(sid);
}

CAPI_EXPORT RECERR RecSetOCRThreadCount(int sid, int count)
{
	return count < 1 ? API_PARAMETER_ERR : kRecSettingSetInt(sid, capi_setting("APIPlus.OCRThreadCount"), count);
}

CAPI_EXPORT RECERR RecGetOCRThreadCount(int sid, int *count)
{
	return kRecSettingGetInt(sid, capi_setting("APIPlus.OCRThreadCount"), count);
}

/* ---- output converters ---- */

static const struct { const char *name, *description, *extension; } converters[] = {
	{ "Text", "Plain text, one line of the page a line", "txt" },
	{ "HTML", "HTML, one paragraph a line", "html" },
};
#define NCONVERTERS (int)(sizeof converters / sizeof *converters)
static int next_converter;

static int converter(const char *name)
{
	int k;
	for (k = 0; name && k < NCONVERTERS; k++)
		if (strcasecmp(converters[k].name, name) == 0)
			return k;
	return -1;
}

/* the current converter of sid, -1 when no engine runs */
int capi_converter(int sid, const char **name)
{
	const char *v;
	if (kRecSettingGetString(sid, capi_setting("APIPlus.OutputFormat"), &v) != REC_OK)
		return -1;
	if (name)
		*name = converters[converter(v)].name;
	return converter(v);
}

CAPI_EXPORT RECERR RecSetOutputFormatW(int sid, const WCHR *name)
{
	char *n = capi_u8(name);
	RECERR rc = converter(n) < 0 ? API_PARAMETER_ERR : kRecSettingSetString(sid, capi_setting("APIPlus.OutputFormat"), converters[converter(n)].name);
	free(n);
	return capi_ready() ? rc : API_INIT_ERR;
}

/* len: the buffer's size in bytes */
static RECERR copy_name(WCHR *buf, int len, const char *name)
{
	if ((int)strlen(name) >= len / 2)
		return API_PARAMETER_ERR;
	capi_u16cpy(buf, name, len / 2);
	return REC_OK;
}

CAPI_EXPORT RECERR RecGetOutputFormatW(int sid, WCHR *buf, int len)
{
	const char *name;
	if (capi_converter(sid, &name) < 0)
		return capi_ready() ? STSMN_PARAMETER_ERR : API_INIT_ERR;
	return copy_name(buf, len, name);
}

CAPI_EXPORT RECERR RecGetFirstOutputFormatW(WCHR *buf, int len)
{
	if (!capi_ready())
		return API_INIT_ERR;
	next_converter = 1;
	return copy_name(buf, len, converters[0].name);
}

CAPI_EXPORT RECERR RecGetNextOutputFormatW(WCHR *buf, int len)
{
	if (!capi_ready())
		return API_INIT_ERR;
	if (next_converter >= NCONVERTERS)
		return APIP_NOMORE_WARN;
	return copy_name(buf, len, converters[next_converter++].name);
}

CAPI_EXPORT RECERR RecGetOutputFormatInfoW(const WCHR *name, OUTPUTCONVERTERINFO *info)
{
	char *n = capi_u8(name);
	int k = converter(n);
	free(n);
	if (k < 0)
		return API_PARAMETER_ERR;
	capi_u16cpy(info->name, converters[k].name, 64);
	capi_u16cpy(info->description, converters[k].description, 128);
	capi_u16cpy(info->extension, converters[k].extension, 16);
	return REC_OK;
}

/* the converter's settings: the subtree "Converters.<format>" */
CAPI_EXPORT RECERR RecGetOutputSettingsHandle(int sid, setting **handle)
{
	const char *name;
	char path[80];
	if (capi_converter(sid, &name) < 0)
		return capi_ready() ? STSMN_PARAMETER_ERR : API_INIT_ERR;
	strcat(strcpy(path, "Converters."), name);
	return kRecSettingGetHandle(NULL, path, handle, NULL);
}

CAPI_EXPORT RECERR RecSetOutputLevel(int sid, OUTPUTLEVEL level)
{
	return kRecSettingSetInt(sid, capi_setting("APIPlus.OutputLevel"), level);
}

CAPI_EXPORT RECERR RecGetOutputLevel(int sid, OUTPUTLEVEL *level)
{
	int v;
	RECERR rc = kRecSettingGetInt(sid, capi_setting("APIPlus.OutputLevel"), &v);
	if (rc == REC_OK)
		*level = v;
	return rc;
}

/* ---- documents: pages (capi_page copies), page stores and text marks; the file is "CAPIDOC 1" and the pages ---- */

typedef struct mark { int page, position, action; } mark;
typedef struct doc {
	char *file;
	int npages, nstores, nmarks, nredact;
	capi_page **pages;
	struct store { int id; capi_page *page; } *stores;
	mark *marks, *redact; /* RecProcessText; RecRedactText until RecExecuteRedaction */
	struct doc *next;
} doc;
static doc *docs;

static doc *open_doc(doc *h)
{
	doc *d;
	for (d = docs; d && d != h; d = d->next)
		;
	return d;
}
#define DOC(h) doc *d = open_doc(h); if (d == NULL) return capi_ready() ? API_PARAMETER_ERR : API_INIT_ERR

static doc *new_doc(const char *file)
{
	doc *d = calloc(1, sizeof *d);
	d->file = strdup(file);
	d->next = docs;
	return docs = d;
}

static void free_doc(doc *d)
{
	doc **p;
	int k;
	for (p = &docs; *p; p = &(*p)->next)
		if (*p == d) {
			*p = d->next;
			break;
		}
	for (k = 0; k < d->npages; k++)
		capi_page_free(d->pages[k]);
	for (k = 0; k < d->nstores; k++)
		capi_page_free(d->stores[k].page);
	free(d->pages), free(d->stores), free(d->marks), free(d->redact), free(d->file), free(d);
}

static RECERR write_doc(doc *d, const char *file)
{
	char *out = NULL;
	size_t len = 0;
	int k, rc;
	capi_appendf(&out, &len, "CAPIDOC 1\n");
	for (k = 0; k < d->npages; k++)
		capi_page_save(d->pages[k], &out, &len, 1);
	for (k = 0; k < d->nstores; k++) {
		capi_appendf(&out, &len, "store %d\n", d->stores[k].id);
		capi_page_save(d->stores[k].page, &out, &len, 1);
	}
	for (k = 0; k < d->nmarks; k++)
		capi_appendf(&out, &len, "mark %d %d %d\n", d->marks[k].page, d->marks[k].position, d->marks[k].action);
	rc = capi_write_file(file, out, len, 0);
	free(out);
	return rc == 0 ? REC_OK : API_FILEOPEN_ERR;
}

static void add_page(doc *d, capi_page *p, int at)
{
	d->pages = realloc(d->pages, (d->npages + 1) * sizeof *d->pages);
	memmove(d->pages + at + 1, d->pages + at, (d->npages - at) * sizeof *d->pages);
	d->pages[at] = p;
	d->npages++;
}

CAPI_EXPORT RECERR RecCreateDocW(int sid, const WCHR *file, doc **h, DOCOPENMODE mode)
{
	char *f = capi_u8(file);
	RECERR rc;
	(void)sid;
	*h = NULL;
	if (!capi_ready() || f == NULL || mode != DOC_NORMAL)
		return free(f), capi_ready() ? API_PARAMETER_ERR : API_INIT_ERR;
	*h = new_doc(f);
	free(f);
	if ((rc = write_doc(*h, (*h)->file)) != REC_OK)
		free_doc(*h), *h = NULL;
	return rc;
}

CAPI_EXPORT RECERR RecOpenDocW(int sid, const WCHR *file, doc **h)
{
	char *f = capi_u8(file), *text = f ? capi_read_file(f, NULL) : NULL, *cursor;
	capi_page *p;
	doc *d;
	(void)sid;
	*h = NULL;
	if (!capi_ready() || text == NULL || strncmp(text, "CAPIDOC 1\n", 10) != 0)
		return free(f), free(text), capi_ready() ? API_FILEOPEN_ERR : API_INIT_ERR;
	d = new_doc(f);
	for (cursor = text + 10; *cursor;) {
		int id, page, pos, action;
		if (sscanf(cursor, "store %d", &id) == 1) {
			cursor += strcspn(cursor, "\n") + 1;
			if ((p = capi_page_parse(&cursor)) != NULL) {
				d->stores = realloc(d->stores, (d->nstores + 1) * sizeof *d->stores);
				d->stores[d->nstores].id = id, d->stores[d->nstores++].page = p;
			}
		} else if (sscanf(cursor, "mark %d %d %d", &page, &pos, &action) == 3) {
			d->marks = realloc(d->marks, (d->nmarks + 1) * sizeof *d->marks);
			d->marks[d->nmarks++] = (mark){ page, pos, action };
			cursor += strcspn(cursor, "\n") + (cursor[strcspn(cursor, "\n")] != 0);
		} else if ((p = capi_page_parse(&cursor)) != NULL) {
			add_page(d, p, d->npages);
		}
	}
	free(f), free(text);
	*h = d;
	return REC_OK;
}

CAPI_EXPORT RECERR RecSaveDocW(int sid, doc *h, const WCHR *file)
{
	char *f = capi_u8(file);
	(void)sid;
	DOC(h);
	if (f && *f)
		free(d->file), d->file = f;
	else
		free(f);
	return write_doc(d, d->file);
}

CAPI_EXPORT RECERR RecCloseDoc(int sid, doc *h)
{
	(void)sid;
	DOC(h);
	free_doc(d);
	return REC_OK;
}

CAPI_EXPORT RECERR RecDeleteDocW(const WCHR *name)
{
	char *f = capi_u8(name);
	RECERR rc = f && remove(f) == 0 ? REC_OK : API_FILEOPEN_ERR;
	free(f);
	return rc;
}

CAPI_EXPORT RECERR RecGetPageCount(int sid, doc *h, int *n)
{
	(void)sid;
	DOC(h);
	*n = d->npages;
	return REC_OK;
}

/* the document keeps a copy of the page; -1 or the page count appends */
CAPI_EXPORT RECERR RecInsertPage(int sid, doc *h, capi_page *p, int at)
{
	(void)sid;
	DOC(h);
	if (at == -1)
		at = d->npages;
	if (p == NULL || at < 0 || at > d->npages)
		return API_PARAMETER_ERR;
	add_page(d, capi_page_copy(p), at);
	return REC_OK;
}

#define PAGE_INDEX(d, i) do { if ((i) < 0 || (i) >= (d)->npages) return API_PARAMETER_ERR; } while (0)

CAPI_EXPORT RECERR RecUpdatePage(int sid, doc *h, int i, capi_page *p)
{
	(void)sid;
	DOC(h);
	PAGE_INDEX(d, i);
	if (p == NULL)
		return API_PARAMETER_ERR;
	capi_page_free(d->pages[i]);
	d->pages[i] = capi_page_copy(p);
	return REC_OK;
}

/* a copy, freed with kRecFreeImg */
CAPI_EXPORT RECERR RecGetPage(int sid, doc *h, int i, capi_page **p)
{
	(void)sid;
	DOC(h);
	PAGE_INDEX(d, i);
	*p = capi_page_copy(d->pages[i]);
	return REC_OK;
}

CAPI_EXPORT RECERR RecDeletePage(int sid, doc *h, int i)
{
	(void)sid;
	DOC(h);
	PAGE_INDEX(d, i);
	capi_page_free(d->pages[i]);
	memmove(d->pages + i, d->pages + i + 1, (d->npages - i - 1) * sizeof *d->pages);
	d->npages--;
	return REC_OK;
}

CAPI_EXPORT RECERR RecMovePage(int sid, doc *h, int from, int to)
{
	capi_page *p;
	(void)sid;
	DOC(h);
	PAGE_INDEX(d, from);
	PAGE_INDEX(d, to);
	p = d->pages[from];
	memmove(d->pages + from, d->pages + from + 1, (d->npages - from - 1) * sizeof *d->pages);
	memmove(d->pages + to + 1, d->pages + to, (d->npages - 1 - to) * sizeof *d->pages);
	d->pages[to] = p;
	return REC_OK;
}

CAPI_EXPORT RECERR RecGetPageStatistics(int sid, doc *h, int i, STATISTIC *st)
{
	capi_page *p;
	int k, conf = 0;
	RECERR rc;
	(void)sid;
	DOC(h);
	PAGE_INDEX(d, i);
	p = d->pages[i];
	if ((rc = capi_page_recognize(p)) != REC_OK)
		return rc;
	memset(st, 0, sizeof *st);
	for (k = 0; k < p->nwords; k++) {
		const char *c;
		if (k == 0 || p->words[k].line != p->words[k - 1].line)
			st->lines++;
		for (c = p->words[k].text; *c; c++)
			st->characters += (*c & 0xC0) != 0x80;
		st->suspectwords += p->words[k].conf < RE_SUSPECT_THR;
		conf += p->words[k].conf;
	}
	st->words = p->nwords;
	st->confidence = p->nwords ? conf / p->nwords : 0;
	return REC_OK;
}

/* ---- page stores: other versions of a page, kept in the document by id ---- */

static struct store *find_store(doc *d, int id)
{
	int k;
	for (k = 0; k < d->nstores; k++)
		if (d->stores[k].id == id)
			return &d->stores[k];
	return NULL;
}

CAPI_EXPORT RECERR RecCreatePageStore(int sid, doc *h, int id, capi_page *p)
{
	(void)sid;
	DOC(h);
	if (p == NULL || find_store(d, id))
		return API_PARAMETER_ERR;
	d->stores = realloc(d->stores, (d->nstores + 1) * sizeof *d->stores);
	d->stores[d->nstores].id = id, d->stores[d->nstores++].page = capi_page_copy(p);
	return REC_OK;
}

CAPI_EXPORT RECERR RecDeletePageStore(int sid, doc *h, int id)
{
	struct store *s;
	(void)sid;
	DOC(h);
	if ((s = find_store(d, id)) == NULL)
		return API_PARAMETER_ERR;
	capi_page_free(s->page);
	*s = d->stores[--d->nstores];
	return REC_OK;
}

CAPI_EXPORT RECERR RecGetPageStore(int sid, doc *h, int id, capi_page **p)
{
	struct store *s;
	(void)sid;
	DOC(h);
	if ((s = find_store(d, id)) == NULL)
		return *p = NULL, API_PARAMETER_ERR;
	*p = capi_page_copy(s->page);
	return REC_OK;
}

/* readies a page for a store: only its image stays, the recognition is done again when needed */
CAPI_EXPORT RECERR RecFormatPageStore(int sid, capi_page *p)
{
	(void)sid;
	if (p == NULL)
		return API_PARAMETER_ERR;
	free(p->words);
	p->words = NULL, p->nwords = 0, p->recognized = 0;
	return REC_OK;
}

/* ---- image files to a document ---- */

static char **u8_list(const WCHR **list, int *n)
{
	char **out = NULL;
	for (*n = 0; list && list[*n]; (*n)++)
		out = realloc(out, (*n + 1) * sizeof *out), out[*n] = capi_u8(list[*n]);
	return out;
}

static void free_list(char **list, int n)
{
	while (n-- > 0)
		free(list[n]);
	free(list);
}

static int *rpp_errors; /* the count of image files of the last RecProcessPagesEx, then each one's result */

RECERR process_pages(int sid, const char *docfile, char **files, int n, ONETOUCH_CB cb, void *context)
{
	doc *d;
	RECERR rc = REC_OK;
	int k;
	(void)sid;
	if (!capi_ready() || docfile == NULL || n < 1)
		return capi_ready() ? API_PARAMETER_ERR : API_INIT_ERR;
	free(rpp_errors);
	rpp_errors = calloc(n + 1, sizeof(int));
	rpp_errors[0] = n;
	d = new_doc(docfile);
	for (k = 0; k < n; k++) {
		capi_page *p = capi_page_new(files[k]);
		FILE *f = fopen(files[k], "rb");
		RECERR e = f == NULL ? API_FILEOPEN_ERR : capi_page_recognize(p);
		if (f)
			fclose(f);
		if (e == REC_OK)
			add_page(d, p, d->npages);
		else
			capi_page_free(p);
		if ((rpp_errors[k + 1] = e) != REC_OK && rc == REC_OK)
			rc = e;
		if (cb)
			cb(k, (k + 1) * 100 / n, context);
	}
	if (write_doc(d, docfile) != REC_OK)
		rc = API_FILEOPEN_ERR;
	free_doc(d);
	return rc;
}

CAPI_EXPORT RECERR RecProcessPagesExW(int sid, const WCHR *docfile, const WCHR **images, ONETOUCH_CB cb, void *context)
{
	char *d = capi_u8(docfile), **files;
	int n;
	RECERR rc;
	files = u8_list(images, &n);
	rc = process_pages(sid, d, files, n, cb, context);
	free_list(files, n), free(d);
	return rc;
}

CAPI_EXPORT RECERR RecGetRPPErrorList(int **list)
{
	*list = rpp_errors;
	return rpp_errors ? REC_OK : API_PARAMETER_ERR;
}

/* ---- export: the document's words a line at a time, in the converter of sid ---- */

static const mark *marked(doc *d, int page, int pos)
{
	int k;
	for (k = 0; k < d->nmarks; k++)
		if (d->marks[k].page == page && d->marks[k].position == pos)
			return &d->marks[k];
	return NULL;
}

static void html_text(char **out, size_t *len, const char *t)
{
	for (; *t; t++)
		capi_appendf(out, len, "%s", *t == '<' ? "&lt;" : *t == '>' ? "&gt;" : *t == '&' ? "&amp;" : (char[]){ *t, 0 });
}

CAPI_EXPORT RECERR RecConvert2DocW(int sid, doc *h, const WCHR *file)
{
	static const char *const tags[] = { "mark", "u", "s" }; /* FindTextAction */
	const char *name, *title;
	char *out = NULL, *f;
	size_t len = 0;
	int html, breaks = 1, pg, k;
	RECERR rc = REC_OK;
	DOC(h);
	if ((html = capi_converter(sid, &name)) < 0)
		return STSMN_PARAMETER_ERR;
	kRecSettingGetInt(sid, capi_setting("Converters.Text.PageBreaks"), &breaks);
	kRecSettingGetString(sid, capi_setting("Converters.HTML.Title"), &title);
	if (html) {
		capi_appendf(&out, &len, "<html><head><title>");
		html_text(&out, &len, title);
		capi_appendf(&out, &len, "</title></head><body>\n");
	}
	for (pg = 0; pg < d->npages && rc == REC_OK; pg++) {
		capi_page *p = d->pages[pg];
		if ((rc = capi_page_recognize(p)) != REC_OK)
			break;
		if (pg > 0)
			capi_appendf(&out, &len, html ? "<hr>\n" : breaks ? "\f" : "");
		for (k = 0; k < p->nwords; k++) {
			const mark *m = html ? marked(d, pg, k) : NULL;
			int first = k == 0 || p->words[k].line != p->words[k - 1].line;
			int last = k + 1 == p->nwords || p->words[k].line != p->words[k + 1].line;
			capi_appendf(&out, &len, "%s", first ? (html ? "<p>" : "") : " ");
			if (m)
				capi_appendf(&out, &len, "<%s>", tags[m->action]);
			if (html)
				html_text(&out, &len, p->words[k].text);
			else
				capi_appendf(&out, &len, "%s", p->words[k].text);
			if (m)
				capi_appendf(&out, &len, "</%s>", tags[m->action]);
			if (last)
				capi_appendf(&out, &len, html ? "</p>\n" : "\n");
		}
	}
	if (html)
		capi_appendf(&out, &len, "</body></html>\n");
	f = capi_u8(file);
	if (rc == REC_OK)
		rc = f && capi_write_file(f, out ? out : "", len, 0) == 0 ? REC_OK : API_FILEOPEN_ERR;
	free(f), free(out);
	return rc;
}

/* a workflow file: "Input=<image file>" lines, "Document=<document file>", optionally "Output=<export file>" */
CAPI_EXPORT RECERR RecExecuteWorkflowW(int sid, const WCHR *file)
{
	char *f = capi_u8(file), *text = f ? capi_read_file(f, NULL) : NULL, *line, *save = NULL, *docfile = NULL, *output = NULL, **inputs = NULL;
	int n = 0;
	RECERR rc;
	free(f);
	if (text == NULL)
		return API_FILEOPEN_ERR;
	for (line = strtok_r(text, "\r\n", &save); line; line = strtok_r(NULL, "\r\n", &save))
		if (strncmp(line, "Input=", 6) == 0)
			inputs = realloc(inputs, (n + 1) * sizeof *inputs), inputs[n++] = line + 6;
		else if (strncmp(line, "Document=", 9) == 0)
			docfile = line + 9;
		else if (strncmp(line, "Output=", 7) == 0)
			output = line + 7;
	rc = process_pages(sid, docfile, inputs, n, NULL, NULL);
	if (rc == REC_OK && output) {
		WCHR *d16 = capi_u16(docfile), *o16 = capi_u16(output);
		doc *d;
		if ((rc = RecOpenDocW(sid, d16, &d)) == REC_OK) {
			rc = RecConvert2DocW(sid, d, o16);
			RecCloseDoc(sid, d);
		}
		free(d16), free(o16);
	}
	free(inputs), free(text);
	return rc;
}

/* ---- find text: whole words (punctuation around them left out), any of the list; marks and redaction ---- */

typedef struct finder { doc *d; char **words; int nwords, flags, env, page, pos; } finder;

static int word_matches(const char *word, const char *wanted, int matchcase)
{
	size_t len;
	while (*word && !isalnum((unsigned char)*word) && (*word & 0x80) == 0)
		word++;
	for (len = strlen(word); len && !isalnum((unsigned char)word[len - 1]) && (word[len - 1] & 0x80) == 0; len--)
		;
	return len == strlen(wanted) && (matchcase ? strncmp(word, wanted, len) : strncasecmp(word, wanted, len)) == 0;
}

static RECERR find_next(finder *f, FoundText *ft)
{
	char text[FT_TEXTLEN * 4] = "";
	int k, w;
	RECERR rc;
	if (open_doc(f->d) == NULL)
		return API_PARAMETER_ERR;
	for (; f->page < f->d->npages; f->page++, f->pos = 0) {
		capi_page *p = f->d->pages[f->page];
		if ((rc = capi_page_recognize(p)) != REC_OK)
			return rc;
		for (; f->pos < p->nwords; f->pos++)
			for (w = 0; w < f->nwords; w++)
				if (word_matches(p->words[f->pos].text, f->words[w], f->flags & FTF_MATCHCASE)) {
					ocr_word *hit = &p->words[f->pos];
					for (k = f->pos - f->env < 0 ? 0 : f->pos - f->env; k < p->nwords && k <= f->pos + f->env; k++)
						strncat(strncat(text, *text ? " " : "", sizeof text - strlen(text) - 1), p->words[k].text, sizeof text - strlen(text) - 1);
					ft->page = f->page, ft->position = f->pos;
					ft->rect = (RECT){ hit->left, hit->top, hit->right, hit->bottom };
					capi_u16cpy(ft->text, text, FT_TEXTLEN);
					f->pos++;
					return REC_OK;
				}
	}
	return APIP_NOMORE_WARN;
}

/* page and position -1 (FT_LAST): the last page, its last word */
CAPI_EXPORT RECERR RecFindTextFirst(doc *h, int page, int pos, const WCHR **words, FindTextFlags flags, int env, finder **hft, FoundText *ft)
{
	finder *f;
	*hft = NULL;
	DOC(h);
	if (words == NULL || words[0] == NULL || env < 0)
		return API_PARAMETER_ERR;
	f = calloc(1, sizeof *f);
	f->d = d, f->flags = flags, f->env = env;
	f->words = u8_list(words, &f->nwords);
	f->page = page < 0 ? d->npages - 1 : page;
	if (pos < 0 && f->page >= 0 && f->page < d->npages && capi_page_recognize(d->pages[f->page]) == REC_OK)
		pos = d->pages[f->page]->nwords - 1;
	f->pos = pos < 0 ? 0 : pos;
	*hft = f;
	return find_next(f, ft);
}

CAPI_EXPORT RECERR RecFindTextNext(finder *f, FoundText *ft)
{
	return f ? find_next(f, ft) : API_PARAMETER_ERR;
}

CAPI_EXPORT RECERR RecFindTextClose(finder *f)
{
	if (f == NULL)
		return API_PARAMETER_ERR;
	free_list(f->words, f->nwords), free(f);
	return REC_OK;
}

static int found_word(finder *f, const FoundText *ft)
{
	return f && open_doc(f->d) && ft->page >= 0 && ft->page < f->d->npages && ft->position >= 0 &&
	       ft->position < f->d->pages[ft->page]->nwords;
}

/* set: the found word gets the mark (HTML export shows it); clear: its mark goes */
CAPI_EXPORT RECERR RecProcessText(finder *f, const FoundText *ft, FindTextAction action, int set)
{
	mark *m;
	if (!found_word(f, ft) || (int)action < 0 || action > FTA_STRIKEOUT)
		return API_PARAMETER_ERR;
	if ((m = (mark *)marked(f->d, ft->page, ft->position)) != NULL)
		*m = f->d->marks[--f->d->nmarks];
	if (set) {
		f->d->marks = realloc(f->d->marks, (f->d->nmarks + 1) * sizeof *f->d->marks);
		f->d->marks[f->d->nmarks++] = (mark){ ft->page, ft->position, action };
	}
	return REC_OK;
}

CAPI_EXPORT RECERR RecRedactText(finder *f, FoundText *ft)
{
	doc *d;
	if (!found_word(f, ft))
		return API_PARAMETER_ERR;
	d = f->d;
	d->redact = realloc(d->redact, (d->nredact + 1) * sizeof *d->redact);
	d->redact[d->nredact++] = (mark){ ft->page, ft->position, 0 };
	return REC_OK;
}

/* every word given to RecRedactText becomes a run of 'X' as long as it was */
CAPI_EXPORT RECERR RecExecuteRedaction(doc *h)
{
	int k;
	DOC(h);
	for (k = 0; k < d->nredact; k++) {
		char *t = d->pages[d->redact[k].page]->words[d->redact[k].position].text;
		memset(t, 'X', strlen(t));
	}
	free(d->redact);
	d->redact = NULL, d->nredact = 0;
	return REC_OK;
}

/* ---- forms: a filled form's data are its lines that the empty form (sample or template) does not have ---- */

static char *line_text(capi_page *p, int *k)
{
	char *out = NULL;
	size_t len = 0;
	int first = *k;
	for (; *k < p->nwords && p->words[*k].line == p->words[first].line; (*k)++)
		capi_appendf(&out, &len, "%s%s", *k > first ? " " : "", p->words[*k].text);
	return out;
}

static int has_line(capi_page *p, const char *line)
{
	int k = 0, found = 0;
	while (k < p->nwords && !found) {
		char *t = line_text(p, &k);
		found = strcmp(t, line) == 0;
		free(t);
	}
	return found;
}

static int shared_lines(capi_page *form, capi_page *filled)
{
	int k = 0, n = 0;
	while (k < filled->nwords) {
		char *t = line_text(filled, &k);
		n += has_line(form, t);
		free(t);
	}
	return n;
}

static RECERR form_data(capi_page **forms, int nforms, char **inputs, int ninputs, const char *outfile)
{
	char *out = NULL;
	size_t len = 0;
	int i, k, best;
	RECERR rc = REC_OK;
	for (i = 0; i < nforms && rc == REC_OK; i++)
		rc = capi_page_recognize(forms[i]);
	for (i = 0; i < ninputs && rc == REC_OK; i++) {
		capi_page *p = capi_page_new(inputs[i]);
		if ((rc = capi_page_recognize(p)) == REC_OK) {
			for (k = best = 0; k < nforms; k++)
				if (shared_lines(forms[k], p) > shared_lines(forms[best], p))
					best = k;
			capi_appendf(&out, &len, "[%s] %s\n", inputs[i], forms[best]->image);
			for (k = 0; k < p->nwords;) {
				char *t = line_text(p, &k);
				if (!has_line(forms[best], t))
					capi_appendf(&out, &len, "%s\n", t);
				free(t);
			}
		}
		capi_page_free(p);
	}
	if (rc == REC_OK)
		rc = capi_write_file(outfile, out ? out : "", len, 0) == 0 ? REC_OK : API_FILEOPEN_ERR;
	free(out);
	return rc;
}

/* the sample is one page: the page range may only be empty or "1" */
CAPI_EXPORT RECERR RecProcessFormPagesPDFW(int sid, const WCHR *sample, const WCHR *range, const WCHR **inputs, const WCHR *outfile)
{
	char *s = capi_u8(sample), *r = capi_u8(range), *o = capi_u8(outfile), **in;
	int n;
	RECERR rc;
	capi_page *form;
	(void)sid;
	in = u8_list(inputs, &n);
	if (!capi_ready() || s == NULL || o == NULL || n == 0 || (r && *r && strcmp(r, "1") != 0))
		rc = capi_ready() ? API_PARAMETER_ERR : API_INIT_ERR;
	else
		form = capi_page_new(s), rc = form_data(&form, 1, in, n, o), capi_page_free(form);
	free(s), free(r), free(o), free_list(in, n);
	return rc;
}

/* each filled form is read against the template sharing most lines with it */
CAPI_EXPORT RECERR RecProcessFormPagesTemplateW(int sid, const WCHR **templates, const WCHR **inputs, const WCHR *outfile)
{
	char *o = capi_u8(outfile), **t, **in;
	int nt, n, k;
	RECERR rc;
	capi_page **forms;
	(void)sid;
	t = u8_list(templates, &nt), in = u8_list(inputs, &n);
	forms = calloc(nt + 1, sizeof *forms);
	for (k = 0; k < nt; k++)
		forms[k] = capi_page_new(t[k]);
	rc = !capi_ready() ? API_INIT_ERR : o == NULL || nt == 0 || n == 0 ? API_PARAMETER_ERR : form_data(forms, nt, in, n, o);
	for (k = 0; k < nt; k++)
		capi_page_free(forms[k]);
	free(forms), free(o), free_list(t, nt), free_list(in, n);
	return rc;
}
