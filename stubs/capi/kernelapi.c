/* Stand-in for the OmniPage C API kernel library "kernelapi" (libkernelapi.so): engine start and stop, licence
 * calls (refused), paths, temporary files, the settings tree (names, types, values per settings ID, defaults,
 * enum elements, save to a file and load back) and the language table. Plain: answers come from what was set. */
#include "capi.h"
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include <sys/stat.h>

#define MAXSID 16

int capi_plus; /* RecInitPlus has run (recapiplus.c) */
static int engine_ready;
static void *stream_api[4]; /* IOStreamCB: open(name, mode 0 read 1 write 2 append), read, write, close */
typedef void *(*io_open)(const char *, int);
typedef int (*io_rw)(void *, void *, int);
typedef void (*io_close)(void *);

/* ---- strings and files ---- */

char *capi_u8(const WCHR *s)
{
	size_t n = 0, i;
	char *o, *p;
	if (s == NULL)
		return NULL;
	while (s[n])
		n++;
	p = o = malloc(n * 3 + 1);
	for (i = 0; i < n; i++) {
		uint32_t c = s[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
		if (c < 0x80)
			*p++ = c;
		else if (c < 0x800)
			*p++ = 0xC0 | c >> 6, *p++ = 0x80 | (c & 63);
		else if (c < 0x10000)
			*p++ = 0xE0 | c >> 12, *p++ = 0x80 | (c >> 6 & 63), *p++ = 0x80 | (c & 63);
		else
			*p++ = 0xF0 | c >> 18, *p++ = 0x80 | (c >> 12 & 63), *p++ = 0x80 | (c >> 6 & 63), *p++ = 0x80 | (c & 63);
	}
	*p = 0;
	return o;
}

WCHR *capi_u16(const char *s)
{
	const unsigned char *p = (const unsigned char *)s;
	WCHR *o, *q;
	if (s == NULL)
		return NULL;
	q = o = malloc((strlen(s) + 1) * sizeof(WCHR));
	while (*p) {
		uint32_t c = *p++;
		int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
		c &= more == 3 ? 7 : more == 2 ? 15 : more == 1 ? 31 : 127;
		while (more-- > 0 && (*p & 0xC0) == 0x80)
			c = c << 6 | (*p++ & 63);
		if (c >= 0x10000)
			*q++ = 0xD800 + ((c - 0x10000) >> 10), *q++ = 0xDC00 + (c & 0x3FF);
		else
			*q++ = c;
	}
	*q = 0;
	return o;
}

void capi_u16cpy(WCHR *dst, const char *src, size_t n)
{
	WCHR *w = capi_u16(src ? src : "");
	size_t i;
	for (i = 0; i + 1 < n && w[i]; i++)
		dst[i] = w[i];
	if (n)
		dst[i] = 0;
	free(w);
}

int capi_ready(void)
{
	return engine_ready;
}

int capi_write_file(const char *path, const char *data, size_t len, int append)
{
	FILE *f;
	int ok;
	if (stream_api[0]) {
		void *h = ((io_open)stream_api[0])(path, append ? 2 : 1);
		if (h == NULL)
			return -1;
		ok = ((io_rw)stream_api[2])(h, (void *)data, (int)len) == (int)len;
		((io_close)stream_api[3])(h);
		return ok ? 0 : -1;
	}
	if ((f = fopen(path, append ? "a" : "w")) == NULL)
		return -1;
	ok = fwrite(data, 1, len, f) == len;
	return fclose(f) == 0 && ok ? 0 : -1;
}

char *capi_read_file(const char *path, size_t *len)
{
	size_t n = 0, cap = 4096;
	char *buf = malloc(cap + 1);
	void *h = NULL;
	FILE *f = NULL;
	int got;
	if (stream_api[0] ? (h = ((io_open)stream_api[0])(path, 0)) == NULL : (f = fopen(path, "rb")) == NULL) {
		free(buf);
		return NULL;
	}
	for (;;) {
		if (n == cap)
			buf = realloc(buf, (cap *= 2) + 1);
		got = h ? ((io_rw)stream_api[1])(h, buf + n, (int)(cap - n)) : (int)fread(buf + n, 1, cap - n, f);
		if (got <= 0)
			break;
		n += got;
	}
	if (h)
		((io_close)stream_api[3])(h);
	else
		fclose(f);
	buf[n] = 0;
	if (len)
		*len = n;
	return buf;
}

/* ---- languages: the stand-in's table, indexed by LANGUAGES ---- */

static const struct { const char *id, *name, *iso1, *iso2; int codepage; } langs[] = {
	{ "LANG_ENG", "English", "en", "eng", 1252 },	{ "LANG_GER", "German", "de", "ger", 1252 },
	{ "LANG_FRE", "French", "fr", "fre", 1252 },	{ "LANG_DUT", "Dutch", "nl", "dut", 1252 },
	{ "LANG_NOR", "Norwegian", "no", "nor", 1252 }, { "LANG_SWE", "Swedish", "sv", "swe", 1252 },
	{ "LANG_FIN", "Finnish", "fi", "fin", 1252 },	{ "LANG_DAN", "Danish", "da", "dan", 1252 },
	{ "LANG_ICE", "Icelandic", "is", "ice", 1252 }, { "LANG_POR", "Portuguese", "pt", "por", 1252 },
	{ "LANG_SPA", "Spanish", "es", "spa", 1252 },	{ "LANG_CAT", "Catalan", "ca", "cat", 1252 },
	{ "LANG_GAL", "Galician", "gl", "glg", 1252 },	{ "LANG_ITA", "Italian", "it", "ita", 1252 },
	{ "LANG_POL", "Polish", "pl", "pol", 1250 },	{ "LANG_CZH", "Czech", "cs", "cze", 1250 },
	{ "LANG_RUS", "Russian", "ru", "rus", 1251 },	{ "LANG_GRE", "Greek", "el", "gre", 1253 },
};
#define NLANGS (int)(sizeof langs / sizeof *langs)

/* ---- settings tree ---- */

typedef struct val { int set; int *i; double *d; char *s; } val;
struct setting {
	char *name, *full;
	int has, type, flags, n; /* n: elements of an array or bool set, 1 for a scalar */
	val def, v[MAXSID];
	int nenum;
	char **eid;
	int *eval;
	WCHR *u16; /* the last UTF-16 answer, alive until the next */
	struct setting *parent, *child, *next, *origin;
};
static setting *roots;

static int kind_of(int type)
{
	switch (type) {
	case kRecSTSInt: case kRecSTSBool: case kRecSTSEnum: return 'i';
	case kRecSTSDouble: return 'd';
	case kRecSTSString: case kRecSTSUString: return 's';
	case kRecSTSDoubleArray: return 'D';
	default: return 'I';
	}
}

static RECERR check(setting *s, int sid, int kind)
{
	if (!engine_ready)
		return API_INIT_ERR;
	if (s == NULL || !s->has)
		return STSMN_NOSETTING_ERR;
	if (sid != -1 && (sid < 0 || sid >= MAXSID))
		return STSMN_PARAMETER_ERR;
	return kind && kind_of(s->type) != kind ? STSMN_PARAMETER_ERR : REC_OK;
}
#define CHECK(s, sid, kind) do { RECERR e_ = check(s, sid, kind); if (e_ != REC_OK) return e_; } while (0)
/* a node that may be only the path of settings below it (sid -1: none) */
#define CHECK_NODE(s, sid) do { if (!engine_ready) return API_INIT_ERR; if ((s) == NULL) return STSMN_NOSETTING_ERR; \
	if ((sid) != -1 && ((sid) < 0 || (sid) >= MAXSID)) return STSMN_PARAMETER_ERR; } while (0)

static void val_free(val *v)
{
	free(v->i), free(v->d), free(v->s);
	memset(v, 0, sizeof *v);
}

static void val_copy(setting *s, val *dst, const val *src)
{
	val_free(dst);
	dst->set = 1;
	if (src->i)
		dst->i = memcpy(malloc(s->n * sizeof(int)), src->i, s->n * sizeof(int));
	if (src->d)
		dst->d = memcpy(malloc(s->n * sizeof(double)), src->d, s->n * sizeof(double));
	if (src->s)
		dst->s = strdup(src->s);
}

static int val_equal(setting *s, const val *a, const val *b)
{
	if (a->i)
		return memcmp(a->i, b->i, s->n * sizeof(int)) == 0;
	if (a->d)
		return memcmp(a->d, b->d, s->n * sizeof(double)) == 0;
	return strcmp(a->s, b->s) == 0;
}

static val *cur(setting *s, int sid)
{
	return s->v[sid].set ? &s->v[sid] : &s->def;
}

static val *own(setting *s, int sid)
{
	if (!s->v[sid].set)
		val_copy(s, &s->v[sid], &s->def);
	return &s->v[sid];
}

static const char *enum_id(setting *s, int v)
{
	int k;
	for (k = 0; k < s->nenum; k++)
		if (s->eval[k] == v)
			return s->eid[k];
	return NULL;
}

static int enum_val(setting *s, const char *tok, size_t len, int *v)
{
	int k;
	char *end;
	for (k = 0; k < s->nenum; k++)
		if (strlen(s->eid[k]) == len && strncmp(s->eid[k], tok, len) == 0)
			return *v = s->eval[k], 0;
	*v = (int)strtol(tok, &end, 10);
	return end == tok + len && len ? 0 : -1;
}

/* the symbolic form: numbers, TRUE/FALSE, enum ids, the text; arrays comma separated; a bool set lists its set members */
static char *format(setting *s, const val *v)
{
	size_t cap = 64 + (v->s ? strlen(v->s) : 0) + s->n * 40, k;
	char *o = malloc(cap), *p = o;
	const char *id;
	*o = 0;
	switch (s->type) {
	case kRecSTSString: case kRecSTSUString: strcpy(o, v->s); break;
	case kRecSTSBool: strcpy(o, v->i[0] ? "TRUE" : "FALSE"); break;
	case kRecSTSDouble: sprintf(o, "%.15g", v->d[0]); break;
	case kRecSTSDoubleArray:
		for (k = 0; k < (size_t)s->n; k++)
			p += sprintf(p, "%s%.15g", k ? "," : "", v->d[k]);
		break;
	case kRecSTSBoolSet:
		for (k = 0; k < (size_t)s->n; k++)
			if (v->i[k]) {
				if ((id = enum_id(s, (int)k)) != NULL)
					p += sprintf(p, "%s%s", p > o ? "," : "", id);
				else
					p += sprintf(p, "%s%d", p > o ? "," : "", (int)k);
			}
		break;
	default:
		for (k = 0; k < (size_t)s->n; k++) {
			id = s->type == kRecSTSEnum || s->type == kRecSTSEnumArray ? enum_id(s, v->i[k]) : NULL;
			if (id)
				p += sprintf(p, "%s%s", k ? "," : "", id);
			else
				p += sprintf(p, "%s%d", k ? "," : "", v->i[k]);
		}
	}
	return o;
}

static int parse(setting *s, const char *text, val *v)
{
	const char *p = text;
	int k = 0, x;
	char *end;
	val_free(v);
	v->set = 1;
	if (kind_of(s->type) == 's')
		return v->s = strdup(text), 0;
	if (kind_of(s->type) == 'd' || kind_of(s->type) == 'D') {
		v->d = calloc(s->n, sizeof(double));
		for (; k < s->n; k++, p = end + 1) {
			v->d[k] = strtod(p, &end);
			if (end == p || (*end != ',' && *end != 0) || (*end == 0 && k + 1 < s->n))
				return -1;
		}
		return 0;
	}
	v->i = calloc(s->n, sizeof(int));
	if (s->type == kRecSTSBool)
		return v->i[0] = strcasecmp(text, "TRUE") == 0 || atoi(text) != 0, 0;
	while (*p) {
		size_t len = strcspn(p, ",");
		if (enum_val(s, p, len, &x) != 0)
			return -1;
		if (s->type == kRecSTSBoolSet) {
			if (x < 0 || x >= s->n)
				return -1;
			v->i[x] = 1;
		} else if (k < s->n) {
			v->i[k++] = x;
		}
		p += len + (p[len] == ',');
	}
	return s->type == kRecSTSBoolSet || k == s->n ? 0 : -1;
}

static setting *child_named(setting *parent, const char *name, size_t len)
{
	setting *c;
	for (c = parent ? parent->child : roots; c; c = c->next)
		if (strlen(c->name) == len && strncmp(c->name, name, len) == 0)
			return c;
	return NULL;
}

static setting *lookup(setting *root, const char *path)
{
	while (*path) {
		size_t len = strcspn(path, ".");
		if ((root = child_named(root, path, len)) == NULL)
			return NULL;
		path += len + (path[len] == '.');
	}
	return root;
}

static setting *make_path(setting *root, const char *path)
{
	while (*path) {
		size_t len = strcspn(path, ".");
		setting *c = child_named(root, path, len), **tail;
		if (c == NULL) {
			c = calloc(1, sizeof *c);
			c->name = strndup(path, len);
			c->full = malloc((root ? strlen(root->full) + 1 : 0) + len + 1);
			sprintf(c->full, "%s%s%s", root ? root->full : "", root ? "." : "", c->name);
			c->parent = root;
			c->n = 1;
			for (tail = root ? &root->child : &roots; *tail; tail = &(*tail)->next)
				;
			*tail = c;
		}
		root = c;
		path += len + (path[len] == '.');
	}
	return root;
}

static void forget(setting *s, setting *dead)
{
	for (; s; s = s->next) {
		if (s->origin == dead)
			s->origin = NULL;
		forget(s->child, dead);
	}
}

static void clear_values(setting *s)
{
	int k;
	val_free(&s->def);
	for (k = 0; k < MAXSID; k++)
		val_free(&s->v[k]);
	for (k = 0; k < s->nenum; k++)
		free(s->eid[k]);
	free(s->eid), free(s->eval), free(s->u16);
	s->eid = NULL, s->eval = NULL, s->u16 = NULL, s->nenum = 0, s->has = 0;
}

static void free_tree(setting *s)
{
	while (s) {
		setting *next = s->next;
		free_tree(s->child);
		s->child = NULL;
		forget(roots, s);
		clear_values(s);
		free(s->name), free(s->full), free(s);
		s = next;
	}
}

static void unlink_node(setting *s)
{
	setting **p;
	for (p = s->parent ? &s->parent->child : &roots; *p != s; p = &(*p)->next)
		;
	*p = s->next;
	s->next = NULL;
}

static RECERR create(setting **out, setting *root, const char *name, int type, int flags, int n, const SEnumTypeElement *e, int ne)
{
	setting *s;
	int k;
	if (!engine_ready)
		return API_INIT_ERR;
	if (name == NULL || *name == 0 || n < 1 || ((s = lookup(root, name)) != NULL && s->has))
		return STSMN_PARAMETER_ERR;
	s = make_path(root, name);
	s->has = 1, s->type = type, s->flags = flags, s->n = n, s->nenum = ne;
	s->eid = calloc(ne + 1, sizeof(char *));
	s->eval = calloc(ne + 1, sizeof(int));
	for (k = 0; k < ne; k++)
		s->eid[k] = strdup(e[k].id ? e[k].id : ""), s->eval[k] = e[k].val;
	if (out)
		*out = s;
	return REC_OK;
}

/* the engine's own settings; "#lang" gives a bool set over the language table */
static const struct { const char *name; int type, n; const char *def, *enums; } builtin[] = {
	{ "Kernel.Languages", kRecSTSBoolSet, LANG_SLOTS, "LANG_ENG", "#lang" },
	{ "Kernel.Languages.SingleLanguageDetection", kRecSTSBool, 1, "FALSE", NULL },
	{ "Kernel.Scanner.Selected", kRecSTSUString, 1, "", NULL },
	{ "Kernel.Scanner.Resolution", kRecSTSInt, 1, "300", NULL },
	{ "Kernel.Scanner.PaperSize", kRecSTSIntArray, 2, "8268,11693", NULL }, /* A4 in 1/1000 inch */
	{ "Kernel.Scanner.Area", kRecSTSIntArray, 4, "0,0,0,0", NULL },	       /* empty: the whole paper */
	{ "Kernel.Barcode.AutoTypes", kRecSTSBoolSet, BAR_SLOTS, "0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,32,33,34,35,36,37,38,39,40", NULL },
	{ "APIPlus.OCRThreadCount", kRecSTSInt, 1, "1", NULL },
	{ "APIPlus.OutputFormat", kRecSTSUString, 1, "Text", NULL },
	{ "APIPlus.OutputLevel", kRecSTSEnum, 1, "OUTLEVEL_BASIC", "OUTLEVEL_BASIC=0,OUTLEVEL_ADVANCED=1" },
	{ "Converters.Text.PageBreaks", kRecSTSBool, 1, "TRUE", NULL },
	{ "Converters.HTML.Title", kRecSTSUString, 1, "", NULL },
};

static void build_tree(void)
{
	size_t b;
	for (b = 0; b < sizeof builtin / sizeof *builtin; b++) {
		SEnumTypeElement e[LANG_SLOTS];
		char buf[256], *tok, *save = NULL;
		int ne = 0;
		setting *s;
		if (builtin[b].enums && strcmp(builtin[b].enums, "#lang") == 0) {
			for (; ne < NLANGS; ne++)
				e[ne].id = langs[ne].id, e[ne].val = ne;
		} else if (builtin[b].enums) {
			snprintf(buf, sizeof buf, "%s", builtin[b].enums);
			for (tok = strtok_r(buf, ",", &save); tok; tok = strtok_r(NULL, ",", &save), ne++)
				*strchr(tok, '=') = 0, e[ne].id = tok, e[ne].val = atoi(tok + strlen(tok) + 1);
		}
		create(&s, NULL, builtin[b].name, builtin[b].type, 0, builtin[b].n, e, ne);
		parse(s, builtin[b].def, &s->def);
	}
}

setting *capi_setting(const char *name)
{
	return lookup(NULL, name);
}

/* ---- engine ---- */

CAPI_EXPORT RECERR kRecSetLicense(const char *file, const char *key)
{
	(void)file, (void)key;
	return API_LICENSEVALIDATION_ERR;
}

CAPI_EXPORT RECERR kRecSetLicenseExW(const WCHR *file, const WCHR *version, const WCHR *key)
{
	(void)file, (void)version, (void)key;
	return API_LICENSEVALIDATION_ERR;
}

CAPI_EXPORT int RecTestAuthorized(unsigned feature, void *page, int count)
{
	(void)feature, (void)page, (void)count;
	return 0;
}

CAPI_EXPORT RECERR kRecInit(const char *company, const char *product)
{
	(void)company, (void)product;
	if (!engine_ready) {
		engine_ready = 1;
		build_tree();
	}
	return REC_OK;
}

CAPI_EXPORT RECERR kRecQuit(void)
{
	setting *all = roots;
	if (!engine_ready)
		return API_INIT_ERR;
	roots = NULL;
	free_tree(all);
	engine_ready = capi_plus = 0;
	capi_scan_quit();
	return REC_OK;
}

CAPI_EXPORT int kRecGetVersion(void)
{
	return CAPI_VERSION;
}

/* the serial number comes with a licence; the stand-in has none */
CAPI_EXPORT RECERR kRecGetSerialNumber(char *buf, int len)
{
	if (!engine_ready)
		return API_INIT_ERR;
	if (len > 0)
		*buf = 0;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecGetModulesInfo(KRECMODULEINFO *info, int *count)
{
	KRECMODULEINFO m[3];
	char line[128] = "";
	FILE *f = popen("tesseract --version 2>&1", "r");
	int k;
	if (f) {
		if (fgets(line, sizeof line, f) == NULL)
			*line = 0;
		pclose(f);
	}
	memset(m, 0, sizeof m);
	snprintf(m[0].name, 32, "KERNEL"), snprintf(m[0].version, 32, "%d", CAPI_VERSION);
	m[0].initcode = engine_ready ? REC_OK : API_INIT_ERR;
	snprintf(m[1].name, 32, "APIPLUS"), snprintf(m[1].version, 32, "%d", CAPI_VERSION);
	m[1].initcode = capi_plus ? REC_OK : API_INIT_ERR;
	snprintf(m[2].name, 32, "OCR (tesseract)");
	m[2].initcode = strncmp(line, "tesseract ", 10) == 0 ? REC_OK : API_OCR_ERR;
	line[strcspn(line, "\r\n")] = 0;
	snprintf(m[2].version, 32, "%.31s", m[2].initcode == REC_OK ? line + 10 : "");
	if (info)
		for (k = 0; k < 3 && k < *count; k++)
			info[k] = m[k];
	*count = 3;
	return REC_OK;
}

static RECERR check_dir(const char *path)
{
	struct stat st;
	return path && stat(path, &st) == 0 && S_ISDIR(st.st_mode) ? REC_OK : API_PARAMETER_ERR;
}

CAPI_EXPORT RECERR kRecSetLibraryPath(const char *path)
{
	return check_dir(path);
}

CAPI_EXPORT RECERR kRecSetDataPath(const char *path)
{
	return check_dir(path);
}

CAPI_EXPORT RECERR kRecSetIOStreamHandler(void **api)
{
	int k;
	for (k = 0; k < 4; k++)
		stream_api[k] = api ? api[k] : NULL;
	return REC_OK;
}

static const char *tmp_dir(void)
{
	const char *t = getenv("TMPDIR");
	return t && *t ? t : "/tmp";
}

CAPI_EXPORT RECERR kRecGetTmpPathW(WCHR *buf, int len)
{
	char path[4096];
	snprintf(path, sizeof path, "%s%s", tmp_dir(), tmp_dir()[strlen(tmp_dir()) - 1] == '/' ? "" : "/");
	capi_u16cpy(buf, path, len);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecGetTmpFileNameW(const WCHR *dir, const WCHR *prefix, const WCHR *postfix, WCHR *buf, int len)
{
	char *d = capi_u8(dir), *pre = capi_u8(prefix), *post = capi_u8(postfix), path[4200];
	int fd;
	snprintf(path, sizeof path, "%s%s%sXXXXXX%s", d && *d ? d : tmp_dir(), d && *d && d[strlen(d) - 1] == '/' ? "" : "/",
		 pre ? pre : "", post ? post : "");
	fd = mkstemps(path, post ? (int)strlen(post) : 0);
	free(d), free(pre), free(post);
	if (fd < 0)
		return API_FILEOPEN_ERR;
	close(fd);
	capi_u16cpy(buf, path, len);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecFree(void *p)
{
	free(p);
	return REC_OK;
}

/* ---- settings entry points ---- */

CAPI_EXPORT RECERR kRecSettingGetHandle(setting *root, const char *name, setting **handle, int *has)
{
	setting *s;
	if (!engine_ready)
		return API_INIT_ERR;
	if (name == NULL || (s = lookup(root, name)) == NULL)
		return *handle = NULL, STSMN_NOSETTING_ERR;
	*handle = s;
	if (has)
		*has = s->has;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetName(setting *s, const char **name)
{
	CHECK_NODE(s, -1);
	*name = s->full;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetNextChild(setting *parent, setting *prev, setting **child)
{
	if (!engine_ready)
		return API_INIT_ERR;
	*child = prev ? prev->next : parent ? parent->child : roots;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingHasSetting(setting *s, int *has)
{
	CHECK_NODE(s, -1);
	*has = s->has;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetSizeOfArray(setting *s, int *size)
{
	CHECK(s, -1, 0);
	*size = s->n;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetType(setting *s, int *type)
{
	CHECK(s, -1, 0);
	*type = s->type;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingIsFlagSet(setting *s, int flag, int *set)
{
	CHECK(s, -1, 0);
	*set = (s->flags & flag) != 0;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingIsDefault(int sid, setting *s, int *is_default)
{
	CHECK(s, sid, 0);
	*is_default = val_equal(s, cur(s, sid), &s->def);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetCloneOrigin(setting *s, setting **origin)
{
	CHECK(s, -1, 0);
	*origin = s->origin;
	return s->origin ? REC_OK : STSMN_NOSETTING_ERR;
}

/* a clone is a sibling with its own name, the same type, default, enum elements and values, that remembers its origin */
CAPI_EXPORT RECERR kRecSettingClone(setting *s, const char *name)
{
	setting *c;
	SEnumTypeElement e[256];
	int k;
	RECERR rc;
	CHECK(s, -1, 0);
	for (k = 0; k < s->nenum && k < 256; k++)
		e[k].id = s->eid[k], e[k].val = s->eval[k];
	if ((rc = create(&c, s->parent, name, s->type, s->flags, s->n, e, k)) != REC_OK)
		return rc;
	val_copy(s, &c->def, &s->def);
	for (k = 0; k < MAXSID; k++)
		if (s->v[k].set)
			val_copy(s, &c->v[k], &s->v[k]);
	c->origin = s;
	return REC_OK;
}

static void copy_values(setting *s, int from, int to, int subtree)
{
	for (; s; s = subtree ? s->next : NULL) {
		if (s->has) {
			val_free(&s->v[to]);
			if (s->v[from].set)
				val_copy(s, &s->v[to], &s->v[from]);
		}
		if (subtree)
			copy_values(s->child, from, to, 1);
	}
}

CAPI_EXPORT RECERR kRecSettingCopyValues(setting *s, int from, int to, int subtree)
{
	CHECK_NODE(s, from);
	CHECK_NODE(s, to);
	if (s->has) {
		val_free(&s->v[to]);
		if (s->v[from].set)
			val_copy(s, &s->v[to], &s->v[from]);
	}
	if (subtree)
		copy_values(s->child, from, to, 1);
	return REC_OK;
}

/* deletes the setting; a node that still has children stays as their path */
CAPI_EXPORT RECERR kRecSettingDelete(setting *s)
{
	CHECK(s, -1, 0);
	forget(roots, s);
	if (s->child)
		return clear_values(s), REC_OK;
	unlink_node(s);
	free_tree(s);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingDeleteSubtree(setting *s)
{
	CHECK_NODE(s, -1);
	unlink_node(s);
	free_tree(s);
	return REC_OK;
}

static void set_default(int sid, setting *s, int recursive, int clones);

static void set_default_clones(int sid, setting *t, setting *origin, int recursive)
{
	for (; t; t = t->next) {
		if (t->origin == origin)
			set_default(sid, t, recursive, 1);
		set_default_clones(sid, t->child, origin, recursive);
	}
}

static void set_default(int sid, setting *s, int recursive, int clones)
{
	setting *c;
	val_free(&s->v[sid]);
	if (clones)
		set_default_clones(sid, roots, s, recursive);
	if (recursive)
		for (c = s->child; c; c = c->next)
			set_default(sid, c, 1, clones);
}

CAPI_EXPORT RECERR kRecSettingSetToDefault(int sid, setting *s, int recursive)
{
	CHECK_NODE(s, sid);
	set_default(sid, s, recursive, 0);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingSetToDefaultPlusC(int sid, setting *s, int recursive)
{
	CHECK_NODE(s, sid);
	set_default(sid, s, recursive, 1);
	return REC_OK;
}

static RECERR save_tree(int sid, setting *s, int all, char **out, size_t *len, int siblings)
{
	for (; s; s = siblings ? s->next : NULL) {
		if (s->has && !(s->flags & STSF_DONTSAVE) && (all || !val_equal(s, cur(s, sid), &s->def))) {
			char *text = format(s, cur(s, sid));
			*out = realloc(*out, *len + strlen(s->full) + strlen(text) + 3);
			*len += sprintf(*out + *len, "%s=%s\n", s->full, text);
			free(text);
		}
		save_tree(sid, s->child, all, out, len, 1);
	}
	return REC_OK;
}

/* writes "full.name=symbolic value" lines: the node and its subtree (all of the tree for a NULL node) */
CAPI_EXPORT RECERR kRecSettingSave(int sid, setting *s, const char *file, int all, int append)
{
	char *out = calloc(1, 1);
	size_t len = 0;
	int rc;
	if (!engine_ready)
		return free(out), API_INIT_ERR;
	if (sid < 0 || sid >= MAXSID || file == NULL)
		return free(out), STSMN_PARAMETER_ERR;
	save_tree(sid, s ? s : roots, all, &out, &len, s == NULL);
	rc = capi_write_file(file, out, len, append);
	free(out);
	return rc == 0 ? REC_OK : API_FILEOPEN_ERR;
}

/* reads what kRecSettingSave wrote into the values of sid */
RECERR capi_settings_load(int sid, const char *file)
{
	char *text, *line, *save = NULL;
	RECERR rc = REC_OK;
	if (!engine_ready)
		return API_INIT_ERR;
	if (sid < 0 || sid >= MAXSID)
		return STSMN_PARAMETER_ERR;
	if ((text = capi_read_file(file, NULL)) == NULL)
		return API_FILEOPEN_ERR;
	for (line = strtok_r(text, "\n", &save); line; line = strtok_r(NULL, "\n", &save)) {
		char *eq = strchr(line, '=');
		setting *s;
		val v = { 0 };
		if (eq == NULL)
			continue;
		*eq = 0;
		if ((s = capi_setting(line)) == NULL || !s->has || parse(s, eq + 1, &v) != 0) {
			val_free(&v);
			rc = STSMN_PARAMETER_ERR;
			continue;
		}
		val_free(&s->v[sid]);
		s->v[sid] = v;
	}
	free(text);
	return rc;
}

static void reset(setting *s, int sid)
{
	for (; s; s = s->next) {
		val_free(&s->v[sid]);
		reset(s->child, sid);
	}
}

RECERR capi_settings_reset(int sid)
{
	if (!engine_ready)
		return API_INIT_ERR;
	if (sid < 0 || sid >= MAXSID)
		return STSMN_PARAMETER_ERR;
	reset(roots, sid);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingSetArrayToDefaultAt(int sid, setting *s, int index)
{
	CHECK(s, sid, 0);
	if (kind_of(s->type) != 'I' && kind_of(s->type) != 'D')
		return STSMN_PARAMETER_ERR;
	if (index < 0 || index >= s->n)
		return STSMN_PARAMETER_ERR;
	if (s->def.i)
		own(s, sid)->i[index] = s->def.i[index];
	else
		own(s, sid)->d[index] = s->def.d[index];
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingCreateInt(setting **out, int type, setting *root, const char *name, int flags, int def,
					const SEnumTypeElement *e, int ne)
{
	RECERR rc;
	if (kind_of(type) != 'i' || (type == kRecSTSEnum && ne < 1))
		return STSMN_PARAMETER_ERR;
	if ((rc = create(out, root, name, type, flags, 1, e, ne)) != REC_OK)
		return rc;
	(*out)->def.i = malloc(sizeof(int));
	(*out)->def.i[0] = type == kRecSTSBool ? def != 0 : def;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingCreateIntArray(setting **out, int type, setting *root, const char *name, int count, int flags,
					     const int *def, const SEnumTypeElement *e, int ne)
{
	RECERR rc;
	if (kind_of(type) != 'I')
		return STSMN_PARAMETER_ERR;
	if ((rc = create(out, root, name, type, flags, count, e, ne)) != REC_OK)
		return rc;
	(*out)->def.i = memcpy(malloc(count * sizeof(int)), def, count * sizeof(int));
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingCreateDoubleArray(setting **out, setting *root, const char *name, int count, int flags, const double *def)
{
	RECERR rc;
	if ((rc = create(out, root, name, kRecSTSDoubleArray, flags, count, NULL, 0)) != REC_OK)
		return rc;
	(*out)->def.d = memcpy(malloc(count * sizeof(double)), def, count * sizeof(double));
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingCreateDouble(setting **out, setting *root, const char *name, int flags, double def)
{
	RECERR rc = kRecSettingCreateDoubleArray(out, root, name, 1, flags, &def);
	if (rc == REC_OK)
		(*out)->type = kRecSTSDouble;
	return rc;
}

CAPI_EXPORT RECERR kRecSettingCreateString(setting **out, setting *root, const char *name, int flags, const char *def)
{
	RECERR rc;
	if ((rc = create(out, root, name, kRecSTSString, flags, 1, NULL, 0)) != REC_OK)
		return rc;
	(*out)->def.s = strdup(def ? def : "");
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingCreateUString(setting **out, setting *root, const char *name, int flags, const WCHR *def)
{
	char *d = capi_u8(def);
	RECERR rc = kRecSettingCreateString(out, root, name, flags, d);
	free(d);
	if (rc == REC_OK)
		(*out)->type = kRecSTSUString;
	return rc;
}

/* element index of an int or double setting, read (sid -1: the default) into out or written from in */
static RECERR element(int sid, setting *s, int kind, int index, void *out, const void *in)
{
	int d = tolower(kind) == 'd';
	val *v;
	char *at;
	CHECK(s, sid, kind);
	if (index < 0 || index >= s->n)
		return STSMN_PARAMETER_ERR;
	v = in ? own(s, sid) : sid == -1 ? &s->def : cur(s, sid);
	at = d ? (char *)(v->d + index) : (char *)(v->i + index);
	memcpy(in ? at : out, in ? in : at, d ? sizeof(double) : sizeof(int));
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetInt(int sid, setting *s, int *v)
{
	return element(sid, s, 'i', 0, v, NULL);
}

CAPI_EXPORT RECERR kRecSettingGetIntDefault(setting *s, int *v)
{
	return element(-1, s, 'i', 0, v, NULL);
}

CAPI_EXPORT RECERR kRecSettingSetInt(int sid, setting *s, int v)
{
	CHECK(s, sid, 'i');
	if (s->type == kRecSTSEnum && enum_id(s, v) == NULL)
		return STSMN_PARAMETER_ERR;
	own(s, sid)->i[0] = s->type == kRecSTSBool ? v != 0 : v;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetDouble(int sid, setting *s, double *v)
{
	return element(sid, s, 'd', 0, v, NULL);
}

CAPI_EXPORT RECERR kRecSettingGetDoubleDefault(setting *s, double *v)
{
	return element(-1, s, 'd', 0, v, NULL);
}

CAPI_EXPORT RECERR kRecSettingSetDouble(int sid, setting *s, double v)
{
	return element(sid, s, 'd', 0, NULL, &v);
}

CAPI_EXPORT RECERR kRecSettingGetString(int sid, setting *s, const char **v)
{
	CHECK(s, sid, 's');
	*v = cur(s, sid)->s;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetStringDefault(setting *s, const char **v)
{
	CHECK(s, -1, 's');
	*v = s->def.s;
	return REC_OK;
}

static const WCHR *keep_u16(setting *s, const char *text)
{
	free(s->u16);
	return s->u16 = capi_u16(text);
}

CAPI_EXPORT RECERR kRecSettingGetUString(int sid, setting *s, const WCHR **v)
{
	CHECK(s, sid, 's');
	*v = keep_u16(s, cur(s, sid)->s);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetUStringDefault(setting *s, const WCHR **v)
{
	CHECK(s, -1, 's');
	*v = keep_u16(s, s->def.s);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingSetString(int sid, setting *s, const char *v)
{
	val *o;
	CHECK(s, sid, 's');
	o = own(s, sid);
	free(o->s);
	o->s = strdup(v ? v : "");
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingSetUString(int sid, setting *s, const WCHR *v)
{
	char *t = capi_u8(v);
	RECERR rc = kRecSettingSetString(sid, s, t);
	free(t);
	return rc;
}

/* *len: the buffer's size in chars; too small gives STSMN_PARAMETER_ERR and the size needed */
CAPI_EXPORT RECERR kRecSettingGetSymbolic(int sid, setting *s, char *buf, unsigned *len)
{
	char *text;
	CHECK(s, sid, 0);
	text = format(s, cur(s, sid));
	if (strlen(text) + 1 > *len) {
		*len = strlen(text) + 1;
		free(text);
		return STSMN_PARAMETER_ERR;
	}
	strcpy(buf, text);
	free(text);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetIntArray(int sid, setting *s, const int **v)
{
	CHECK(s, sid, 'I');
	*v = cur(s, sid)->i;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetIntArrayDefault(setting *s, const int **v)
{
	CHECK(s, -1, 'I');
	*v = s->def.i;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetDoubleArray(int sid, setting *s, const double **v)
{
	CHECK(s, sid, 'D');
	*v = cur(s, sid)->d;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetDoubleArrayDefault(setting *s, const double **v)
{
	CHECK(s, -1, 'D');
	*v = s->def.d;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingSetIntArray(int sid, setting *s, const int *v)
{
	CHECK(s, sid, 'I');
	memcpy(own(s, sid)->i, v, s->n * sizeof(int));
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingSetDoubleArray(int sid, setting *s, const double *v)
{
	CHECK(s, sid, 'D');
	memcpy(own(s, sid)->d, v, s->n * sizeof(double));
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetIntArrayAt(int sid, setting *s, int index, int *v)
{
	return element(sid, s, 'I', index, v, NULL);
}

CAPI_EXPORT RECERR kRecSettingGetIntArrayDefaultAt(setting *s, int index, int *v)
{
	return element(-1, s, 'I', index, v, NULL);
}

CAPI_EXPORT RECERR kRecSettingSetIntArrayAt(int sid, setting *s, int index, int v)
{
	return element(sid, s, 'I', index, NULL, &v);
}

CAPI_EXPORT RECERR kRecSettingGetDoubleArrayAt(int sid, setting *s, int index, double *v)
{
	return element(sid, s, 'D', index, v, NULL);
}

CAPI_EXPORT RECERR kRecSettingGetDoubleArrayDefaultAt(setting *s, int index, double *v)
{
	return element(-1, s, 'D', index, v, NULL);
}

CAPI_EXPORT RECERR kRecSettingSetDoubleArrayAt(int sid, setting *s, int index, double v)
{
	return element(sid, s, 'D', index, NULL, &v);
}

CAPI_EXPORT RECERR kRecSettingGetNumberOfEnumElements(setting *s, int *count)
{
	CHECK(s, -1, 0);
	*count = s->nenum;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSettingGetEnumElement(setting *s, int index, const char **id, int *v)
{
	CHECK(s, -1, 0);
	if (index < 0 || index >= s->nenum)
		return STSMN_PARAMETER_ERR;
	if (id)
		*id = s->eid[index];
	if (v)
		*v = s->eval[index];
	return REC_OK;
}

/* ---- languages: the selection is the bool set "Kernel.Languages" of each settings ID ---- */

CAPI_EXPORT RECERR kRecGetLanguages(int sid, LANG_ENA *ena)
{
	const int *v;
	int k;
	RECERR rc = kRecSettingGetIntArray(sid, capi_setting("Kernel.Languages"), &v);
	if (rc != REC_OK)
		return rc;
	for (k = 0; k < LANG_SLOTS; k++)
		ena[k] = v[k] ? EN : DIS;
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSetLanguages(int sid, const LANG_ENA *ena)
{
	int v[LANG_SLOTS], k;
	for (k = 0; k < LANG_SLOTS; k++) {
		if (ena[k] == EN && k >= NLANGS)
			return API_PARAMETER_ERR;
		v[k] = ena[k] == EN;
	}
	return kRecSettingSetIntArray(sid, capi_setting("Kernel.Languages"), v);
}

CAPI_EXPORT RECERR kRecManageLanguages(int sid, MANAGE_LANG action, LANGUAGES lang)
{
	LANG_ENA ena[LANG_SLOTS];
	RECERR rc;
	if ((int)lang < 0 || lang >= NLANGS)
		return API_PARAMETER_ERR;
	if ((rc = kRecGetLanguages(sid, ena)) != REC_OK)
		return rc;
	if (action == SET_LANG)
		memset(ena, 0, sizeof ena);
	ena[lang] = action == REMOVE_LANG ? DIS : EN;
	return kRecSetLanguages(sid, ena);
}

CAPI_EXPORT RECERR kRecGetSingleLanguageDetection(int sid, int *enabled)
{
	return kRecSettingGetInt(sid, capi_setting("Kernel.Languages.SingleLanguageDetection"), enabled);
}

CAPI_EXPORT RECERR kRecSetSingleLanguageDetection(int sid, int enabled)
{
	return kRecSettingSetInt(sid, capi_setting("Kernel.Languages.SingleLanguageDetection"), enabled);
}

static int find_language(LANGUAGE_CODE coding, const char *name, size_t len, int from)
{
	int k;
	for (k = from; k < NLANGS; k++)
		if ((coding == LCODE_ISO639_1 && strlen(langs[k].iso1) == len && strncasecmp(langs[k].iso1, name, len) == 0) ||
		    (coding == LCODE_ISO639_2 && strlen(langs[k].iso2) == len && strncasecmp(langs[k].iso2, name, len) == 0) ||
		    (coding == LCODE_NAME && len && strncasecmp(langs[k].name, name, len) == 0))
			return k;
	return -1;
}

/* the selection as 3-letter codes joined by '+', e.g. "eng+ger" */
CAPI_EXPORT RECERR kRecGetLanguagesPlus(int sid, char *buf, int len)
{
	LANG_ENA ena[LANG_SLOTS];
	char out[NLANGS * 4 + 1] = "";
	int k;
	RECERR rc = kRecGetLanguages(sid, ena);
	if (rc != REC_OK)
		return rc;
	for (k = 0; k < NLANGS; k++)
		if (ena[k] == EN)
			strcat(strcat(out, *out ? "+" : ""), langs[k].iso2);
	if ((int)strlen(out) >= len)
		return API_PARAMETER_ERR;
	strcpy(buf, out);
	return REC_OK;
}

CAPI_EXPORT RECERR kRecSetLanguagesPlus(int sid, const char *text)
{
	LANG_ENA ena[LANG_SLOTS] = { 0 };
	const char *p = text ? text : "";
	while (*p) {
		size_t len = strcspn(p, "+,");
		int k = find_language(LCODE_ISO639_2, p, len, 0);
		if (k < 0 && (k = find_language(LCODE_ISO639_1, p, len, 0)) < 0)
			return API_PARAMETER_ERR;
		ena[k] = EN;
		p += len + (p[len] != 0);
	}
	return kRecSetLanguages(sid, ena);
}

CAPI_EXPORT RECERR kRecGetLanguageInfo(LANGUAGES lang, LANGUAGE_INFO *info)
{
	if ((int)lang < 0 || lang >= NLANGS)
		return API_PARAMETER_ERR;
	capi_u16cpy(info->name, langs[lang].name, 64);
	capi_u16cpy(info->iso639_1, langs[lang].iso1, 4);
	capi_u16cpy(info->iso639_2, langs[lang].iso2, 4);
	info->codepage = langs[lang].codepage;
	return REC_OK;
}

/* by English name or ISO 639 code */
CAPI_EXPORT RECERR kRecFindLanguage(const char *name, LANGUAGES *lang)
{
	int k;
	for (k = 0; name && k < NLANGS; k++)
		if (strcasecmp(langs[k].name, name) == 0 || strcasecmp(langs[k].iso1, name) == 0 || strcasecmp(langs[k].iso2, name) == 0)
			return *lang = k, REC_OK;
	*lang = LANG_UNKNOWN;
	return API_PARAMETER_ERR;
}

/* the first language whose code (or name, by its beginning) matches; ena marks every match */
CAPI_EXPORT RECERR kRecFindLanguageEx(LANGUAGE_CODE coding, const char *name, LANGUAGES *lang, LANG_ENA *ena)
{
	int k = find_language(coding, name ? name : "", name ? strlen(name) : 0, 0), m;
	*lang = k < 0 ? LANG_UNKNOWN : (LANGUAGES)k;
	for (m = k; ena && m >= 0; m = find_language(coding, name, strlen(name), m + 1))
		ena[m] = EN;
	return k < 0 ? API_PARAMETER_ERR : REC_OK;
}

/* the languages whose name, codes and code page equal the ones given (empty or 0: any) */
CAPI_EXPORT RECERR kRecFindLanguages(const LANGUAGE_INFO *info, LANG_ENA *ena)
{
	char *name = capi_u8(info->name), *iso1 = capi_u8(info->iso639_1), *iso2 = capi_u8(info->iso639_2);
	int k;
	for (k = 0; k < NLANGS; k++)
		ena[k] = (!*name || strcasecmp(name, langs[k].name) == 0) && (!*iso1 || strcasecmp(iso1, langs[k].iso1) == 0) &&
				 (!*iso2 || strcasecmp(iso2, langs[k].iso2) == 0) && (!info->codepage || info->codepage == langs[k].codepage)
			 ? EN : DIS;
	free(name), free(iso1), free(iso2);
	return REC_OK;
}
