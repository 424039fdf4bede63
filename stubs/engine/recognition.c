/* Stand-in for the native IproPlus engine: recognition and its results: a page's image handed
 * to Debian's tesseract (stubs/common/ocr.c), OCR zones from the text's blocks, Characters, Character, Statistics,
 * and the Links/Link of Engine.Links (the desktop applications that open web links or mail addresses). */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include "page.h"

static int32_t ms_since(const struct timespec *t0)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return (int32_t)((t.tv_sec - t0->tv_sec) * 1000 + (t.tv_nsec - t0->tv_nsec) / 1000000);
}

static int run_ocr(Page *p, ocr_word **words, int32_t *write_ms)
{
	struct timespec t0;
	char *path;
	int n;
	clock_gettime(CLOCK_MONOTONIC, &t0);
	if (!(path = page_temp_image(p)))
		return -1;
	*write_ms = ms_since(&t0);
	n = ocr_recognize(path, words);
	unlink(path);
	free(path);
	return n;
}

static int center_in(const ocr_word *w, IPRORECT r)
{
	int x = (w->left + w->right) / 2, y = (w->top + w->bottom) / 2;
	return x >= r.left && x < r.right && y >= r.top && y < r.bottom;
}

static int zone_holds(Zone *z, const ocr_word *w)
{
	for (int i = 0; i < z->nrects; i++)
		if (center_in(w, z->rects[i]))
			return 1;
	return 0;
}

/* OCR zones, one a block of words in the order the blocks come; each word's block becomes its zone's index */
static void zones_from_blocks(Page *p, ocr_word *w, int n)
{
	coll_clear(p->ocr_zones);
	for (int i = 0; i < n; i++) {
		int k;
		for (k = 0; k < p->ocr_zones->count; k++)
			if (((Zone *)p->ocr_zones->items[k])->block == w[i].block)
				break;
		if (k == p->ocr_zones->count) {
			IPRORECT r = { w[i].left, w[i].top, w[i].right, w[i].bottom };
			Zone *z = zone_new(p, ZONE_OCR, WT_FLOW, r);
			z->block = w[i].block;
			for (int j = i + 1; j < n; j++)
				if (w[j].block == w[i].block) {
					IPRORECT *b = &z->rects[0];
					b->left = w[j].left < b->left ? w[j].left : b->left;
					b->top = w[j].top < b->top ? w[j].top : b->top;
					b->right = w[j].right > b->right ? w[j].right : b->right;
					b->bottom = w[j].bottom > b->bottom ? w[j].bottom : b->bottom;
				}
		}
	}
	for (int i = 0; i < n; i++)
		for (int k = 0; k < p->ocr_zones->count; k++)
			if (((Zone *)p->ocr_zones->items[k])->block == w[i].block)
				w[i].block = -1 - k;
	for (int i = 0; i < n; i++)
		w[i].block = -1 - w[i].block;
	for (int k = 0; k < p->ocr_zones->count; k++)
		((Zone *)p->ocr_zones->items[k])->block = k;
}

/* OCR zones from the user zones (text zones only), each word in the first one holding it; the rest dropped */
static int zones_from_user(Page *p, ocr_word *w, int n)
{
	int kept = 0;
	coll_clear(p->ocr_zones);
	for (int k = 0; k < p->user_zones->count; k++) {
		Zone *u = (Zone *)p->user_zones->items[k], *z;
		if (u->type == WT_IGNORE || u->type == WT_GRAPHIC || !u->nrects)
			continue;
		z = zone_new(p, ZONE_OCR, u->type, u->rects[0]);
		z->rects = realloc(z->rects, u->nrects * sizeof(IPRORECT));
		memcpy(z->rects, u->rects, u->nrects * sizeof(IPRORECT));
		z->nrects = u->nrects;
		z->module = u->module, z->filling = u->filling, z->filter = u->filter;
		z->block = p->ocr_zones->count - 1;
		memcpy(z->flags, u->flags, sizeof z->flags);
	}
	for (int i = 0; i < n; i++)
		for (int k = 0; k < p->ocr_zones->count; k++)
			if (zone_holds((Zone *)p->ocr_zones->items[k], &w[i])) {
				w[i].block = k;
				w[kept++] = w[i];
				break;
			}
	return kept;
}

/* the boxes of the image's areas darker than level, after an opening by open (what is thinner goes) and a closing
 * by close (what is nearer joins), both in 1/100 inch */
BOXA *page_areas(Page *p, int level, int open, int close)
{
	int dpi = pixGetXRes(p->pix) > 0 ? pixGetXRes(p->pix) : 300;
	PIX *g = pixConvertTo8(p->pix, 0), *bw = g ? pixThresholdToBinary(g, level) : NULL;
	PIX *o = bw ? pixOpenBrick(NULL, bw, open * dpi / 100 + 1, open * dpi / 100 + 1) : NULL;
	PIX *c = o ? pixCloseSafeBrick(NULL, o, close * dpi / 100 + 1, close * dpi / 100 + 1) : NULL;
	BOXA *b = c ? pixConnComp(c, NULL, 8) : boxaCreate(0);
	pixDestroy(&g);
	pixDestroy(&bw);
	pixDestroy(&o);
	pixDestroy(&c);
	return b;
}

/* background zones: the shaded or filled areas, darker than light grey and wider than 1/20 inch (text strokes are
 * thinner) */
static void zones_from_background(Page *p)
{
	BOXA *b = page_areas(p, 224, 5, 0);
	coll_clear(p->bg_zones);
	for (int i = 0; i < boxaGetCount(b); i++) {
		l_int32 x, y, w, h;
		boxaGetBoxGeometry(b, i, &x, &y, &w, &h);
		zone_new(p, ZONE_BACKGROUND, WT_GRAPHIC, (IPRORECT){ x, y, x + w, y + h });
	}
	boxaDestroy(&b);
}

static int utf8_count(const char *s)
{
	int n = 0;
	for (; *s; s++)
		n += ((unsigned char)*s & 0xC0) != 0x80;
	return n;
}

HRESULT page_recognize(Page *p)
{
	struct timespec t0, t1;
	ocr_word *w;
	int32_t old = page_state(p), write_ms = 0;
	int n;
	clock_gettime(CLOCK_MONOTONIC, &t0);
	page_drop_results(p);
	if ((n = run_ocr(p, &w, &write_ms)) < 0)
		return E_FAIL;
	clock_gettime(CLOCK_MONOTONIC, &t1);
	if (p->user_zones->count)
		n = zones_from_user(p, w, n);
	else
		zones_from_blocks(p, w, n);
	zones_from_background(p);
	p->words = w;
	p->nwords = n;
	memset(p->stats, 0, sizeof p->stats);
	for (int i = 0; i < n; i++) {
		int chars = utf8_count(w[i].text);
		p->stats[ST_CHARS] += chars;
		p->stats[ST_REJECTED] += w[i].conf < 40 ? chars : 0;
		p->stats[ST_SUSPECT] += w[i].conf < 75;
	}
	p->stats[ST_WORDS] = n;
	p->stats[ST_ZONES] = p->ocr_zones->count;
	for (int k = 0; k < p->ocr_zones->count; k++) {
		p->stats[ST_TABLES] += ((Zone *)p->ocr_zones->items[k])->type == WT_TABLE;
		p->stats[ST_GRAPHICS] += ((Zone *)p->ocr_zones->items[k])->type == WT_GRAPHIC;
	}
	p->stats[ST_LOADTIME] = write_ms;
	p->stats[ST_RECTIME] = ms_since(&t0) - write_ms;
	p->stats[ST_DECOMPTIME] = ms_since(&t1);
	p->stats[ST_FULLTIME] = ms_since(&t0);
	p->recognized = VARIANT_TRUE;
	page_state_changed(p, old);
	if (p->doc) {
		doc_modified(p->doc);
		doc_fire_page(p->doc, 2, p);
	}
	return S_OK;
}

HRESULT page_locate_zones(Page *p)
{
	ocr_word *w = p->words;
	int32_t ms;
	int n = p->nwords;
	if (!p->recognized && (n = run_ocr(p, &w, &ms)) < 0)
		return E_FAIL;
	zones_from_blocks(p, w, n);
	zones_from_background(p);
	if (w != p->words)
		free(w);
	doc_modified(p->doc);
	return S_OK;
}

char *page_text(Page *p)
{
	size_t size = 1;
	char *text, *s;
	for (int i = 0; i < p->nwords; i++)
		size += strlen(p->words[i].text) + 2;
	s = text = malloc(size);
	for (int i = 0; i < p->nwords; i++) {
		const ocr_word *w = &p->words[i];
		if (i > 0)
			s += sprintf(s, "%s", w->block != w[-1].block ? "\n\n" : w->line != w[-1].line ? "\n" : " ");
		s += sprintf(s, "%s", w->text);
	}
	*s = 0;
	if (p->nwords)
		strcat(text, "\n");
	return text;
}

/* ---- Character: a letter of a recognised word, its box an even share of the word's box ---- */

typedef struct {
	Collection c;
	Page *page;           /* referenced */
	int32_t zone, cell;
} Characters;

typedef struct {
	Object base;
	Characters *owner;    /* owned by it */
	int32_t left, top, width, height, code, conf, font_size;
	char word[128];
	int space;
} Character;

#define CHAR_INT(n, expr) GET_SLOT(char, Character, n, int32_t, expr)
CHAR_INT(left, o->left)
CHAR_INT(top, o->top)
CHAR_INT(Width, o->width)
CHAR_INT(Height, o->height)
CHAR_INT(Base, o->top + o->height)
CHAR_INT(Code, o->code)
CHAR_INT(Confidence, o->conf)
CHAR_INT(FontSize, o->font_size)
CHAR_INT(Font, 0)
CHAR_INT(Data, 0)
CHAR_INT(Language, LANG_ENG)
CHAR_INT(Language2, LANG_ENG)
CHAR_INT(ForeColor, 0)
CHAR_INT(BackColor, 0xFFFFFF)
GET_SLOT(char, Character, CertainWord, VARIANT_BOOL, o->conf >= 90 ? VARIANT_TRUE : VARIANT_FALSE)
GET_OBJ_SLOT(char, Character, Engine, page_engine(o->owner->page))
GET_OBJ_SLOT(char, Character, Document, (Object *)o->owner->page->doc)

static HRESULT char_GetGuesses(Character *c, SAFEARRAY **v)
{
	if (!v)
		return E_POINTER;
	*v = SafeArrayCreateVector(VT_I2, 0, 1);
	((int16_t *)(*v)->pvData)[0] = (int16_t)c->code;
	return S_OK;
}

static HRESULT char_GetSuggestions(Character *c, SAFEARRAY **v)
{
	if (!v)
		return E_POINTER;
	*v = SafeArrayCreateVector(VT_BSTR, 0, c->space ? 0 : 1);
	if (!c->space)
		((BSTR *)(*v)->pvData)[0] = bstr(c->word);
	return S_OK;
}

static HRESULT char_GetSpaceInfo(Character *c, int32_t *count, int32_t *type)
{
	if (!count || !type)
		return E_POINTER;
	*count = c->space;
	*type = 0;
	return S_OK;
}

VTABLE(character_vtbl, 20)
	SLOT(0, char_Getleft) SLOT(1, char_Gettop) SLOT(2, char_GetWidth) SLOT(3, char_GetHeight) SLOT(4, char_GetBase)
	SLOT(5, char_GetCode) SLOT(6, char_GetConfidence) SLOT(7, char_GetCertainWord) SLOT(8, char_GetFontSize)
	SLOT(9, char_GetFont) SLOT(10, char_GetData) SLOT(11, char_GetLanguage) SLOT(12, char_GetLanguage2)
	SLOT(13, char_GetForeColor) SLOT(14, char_GetBackColor) SLOT(15, char_GetEngine) SLOT(16, char_GetDocument)
	SLOT(17, char_GetGuesses) SLOT(18, char_GetSuggestions) SLOT(19, char_GetSpaceInfo)
VTABLE_END
static const ClassInfo character_class = { "Character", character_vtbl, 20, NULL, { NULL } };

static int utf8_next(const char **s)
{
	const unsigned char *p = (const unsigned char *)*s;
	int c = *p++, extra = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
	c &= extra ? 0x3F >> extra : 0x7F;
	while (extra-- && (*p & 0xC0) == 0x80)
		c = (c << 6) | (*p++ & 0x3F);
	*s = (const char *)p;
	return c;
}

typedef struct { int32_t code, conf, left, top, right, bottom; } IPROCHARACTER;

/* the characters of zone `zone` (-1: all), within cell `cell` of its table (-1: any), spaces and line ends
 * between the words; calls each(c, arg) and returns how many */
static int each_char(Page *p, int32_t zone, int32_t cell, void (*each)(const IPROCHARACTER *, const ocr_word *,
	int space, void *), void *arg)
{
	IPRORECT in = { -1, -1, -1, -1 };
	int count = 0;
	if (cell >= 0 && zone >= 0) {
		Zone *z = (Zone *)p->ocr_zones->items[zone];
		void *cells = NULL, *c = NULL;
		COM_CALL(z, 3 + 22, HRESULT (*)(void *, void **), &cells);
		if (cells && COM_CALL(cells, 3 + 1, HRESULT (*)(void *, int32_t, void **), cell, &c) >= 0 && c) {
			COM_CALL(c, 3 + 2, HRESULT (*)(void *, int32_t, IPRORECT *), CM_PIXELS, &in);
			COM_RELEASE(c);
		}
		if (cells)
			COM_RELEASE(cells);
	}
	for (int i = 0; i < p->nwords; i++) {
		const ocr_word *w = &p->words[i], *next = i + 1 < p->nwords ? w + 1 : NULL;
		const char *s = w->text;
		int n = utf8_count(s), k = 0;
		if ((zone >= 0 && w->block != zone) || (in.left >= 0 && !center_in(w, in)))
			continue;
		while (*s) {
			IPROCHARACTER c = { utf8_next(&s), w->conf, w->left + (w->right - w->left) * k / n, w->top,
				w->left + (w->right - w->left) * (k + 1) / n, w->bottom };
			k++;
			each(&c, w, 0, arg);
			count++;
		}
		if (next && next->block == w->block && next->line == w->line) {
			IPROCHARACTER c = { ' ', w->conf, w->right, w->top, next->left, w->bottom };
			each(&c, w, 1, arg);
			count++;
		} else {
			IPROCHARACTER c = { '\n', w->conf, w->right, w->top, w->right, w->bottom };
			each(&c, w, 1, arg);
			count++;
		}
	}
	return count;
}

static void characters_destroy(Object *o)
{
	obj_Release(&((Characters *)o)->page->base);
	coll_destroy(o);
}

static void add_character(const IPROCHARACTER *ic, const ocr_word *w, int space, void *arg)
{
	Characters *cs = arg;
	Character *c = obj_new_owned(sizeof(Character), &character_class, &cs->c.base);
	int dpi = pixGetYRes(cs->page->pix) > 0 ? pixGetYRes(cs->page->pix) : 300;
	c->owner = cs;
	c->left = ic->left, c->top = ic->top, c->width = ic->right - ic->left, c->height = ic->bottom - ic->top;
	c->code = ic->code, c->conf = ic->conf, c->space = space;
	c->font_size = (w->bottom - w->top) * 72 / dpi;
	snprintf(c->word, sizeof c->word, "%s", w->text);
	coll_add(&cs->c, &c->base);
}

GET_OBJ_SLOT(characters, Characters, Engine, page_engine(o->page))
GET_OBJ_SLOT(characters, Characters, Document, (Object *)o->page->doc)
GET_SLOT(characters, Characters, OCRZoneIndex, int32_t, o->zone)
GET_SLOT(characters, Characters, CellNumber, int32_t, o->cell)

VTABLE(characters_vtbl, 7)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, characters_GetEngine)
	SLOT(4, characters_GetDocument) SLOT(5, characters_GetOCRZoneIndex) SLOT(6, characters_GetCellNumber)
VTABLE_END
static const ClassInfo characters_class = { "Characters", characters_vtbl, 7, characters_destroy, { NULL } };

Object *characters_new(Page *p, int32_t zone, int32_t cell)
{
	Characters *cs = obj_new(sizeof(Characters), &characters_class);
	obj_AddRef(&p->base);
	cs->page = p, cs->zone = zone, cs->cell = cell;
	each_char(p, zone, cell, add_character, cs);
	return &cs->c.base;
}

/* Page.CharacterArray: a SAFEARRAY(VT_RECORD) of IPROCHARACTER */
static RecordInfo character_record = RECORD_INFO("5B0D3C2E-7E4A-4C61-9B53-2F0A8E1C6D41", IPROCHARACTER);

static void count_character(const IPROCHARACTER *c, const ocr_word *w, int space, void *arg)
{
	++*(int *)arg;
}

static void put_character(const IPROCHARACTER *c, const ocr_word *w, int space, void *arg)
{
	IPROCHARACTER **at = arg;
	*(*at)++ = *c;
}

SAFEARRAY *character_array(Page *p, int32_t zone, int32_t cell)
{
	int n = 0;
	SAFEARRAY *sa;
	IPROCHARACTER *at;
	each_char(p, zone, cell, count_character, &n);
	sa = record_array(&character_record, n);
	at = sa->pvData;
	each_char(p, zone, cell, put_character, &at);
	return sa;
}

/* ---- Statistics: of a page, or the sum over a document's pages ---- */

typedef struct {
	Object base;
	Document *doc;        /* referenced */
	int32_t v[ST_COUNT];
} Statistics;

static void statistics_destroy(Object *o)
{
	if (((Statistics *)o)->doc)
		obj_Release((Object *)((Statistics *)o)->doc);
}

#define STAT_SLOT(n, i) GET_SLOT(stat, Statistics, n, int32_t, o->v[i])
STAT_SLOT(CharNum, ST_CHARS)
STAT_SLOT(WordNum, ST_WORDS)
STAT_SLOT(RejectedCharNum, ST_REJECTED)
STAT_SLOT(SuspectWordNum, ST_SUSPECT)
STAT_SLOT(ZoneNum, ST_ZONES)
STAT_SLOT(TableNum, ST_TABLES)
STAT_SLOT(GraphicsNum, ST_GRAPHICS)
STAT_SLOT(RecognitionTime, ST_RECTIME)
STAT_SLOT(ImageLoadTime, ST_LOADTIME)
STAT_SLOT(FullRecognitionTime, ST_FULLTIME)
STAT_SLOT(PreprocTime, ST_PREPTIME)
STAT_SLOT(DecompTime, ST_DECOMPTIME)

GET_OBJ_SLOT(stat, Statistics, Engine, doc_engine(o->doc))
GET_OBJ_SLOT(stat, Statistics, Document, (Object *)o->doc)

VTABLE(statistics_vtbl, 14)
	SLOT(0, stat_GetCharNum) SLOT(1, stat_GetWordNum) SLOT(2, stat_GetRejectedCharNum) SLOT(3, stat_GetSuspectWordNum)
	SLOT(4, stat_GetZoneNum) SLOT(5, stat_GetTableNum) SLOT(6, stat_GetGraphicsNum) SLOT(7, stat_GetRecognitionTime)
	SLOT(8, stat_GetImageLoadTime) SLOT(9, stat_GetFullRecognitionTime) SLOT(10, stat_GetPreprocTime)
	SLOT(11, stat_GetDecompTime) SLOT(12, stat_GetEngine) SLOT(13, stat_GetDocument)
VTABLE_END
static const ClassInfo statistics_class = { "Statistics", statistics_vtbl, 14, statistics_destroy, { NULL } };

Object *statistics_new(Page *p, Document *d)
{
	Statistics *s = obj_new(sizeof(Statistics), &statistics_class);
	s->doc = p ? p->doc : d;
	if (s->doc)
		obj_AddRef((Object *)s->doc);
	if (p)
		memcpy(s->v, p->stats, sizeof s->v);
	else
		for (int i = 0; i < doc_page_count(d); i++)
			for (int k = 0; k < ST_COUNT; k++)
				s->v[k] += doc_page(d, i)->stats[k];
	return &s->base;
}

/* ---- Links: the desktop entries (XDG applications folders) that open web links (LT_URL) or mail (LT_EMAIL) ---- */

typedef struct {
	Object base;
	char *name, *id, *description;
	int32_t caps;         /* 1: opens URLs (%u, %U), 2: opens files (%f, %F) */
} Link;

static void link_destroy(Object *o)
{
	Link *l = (Link *)o;
	free(l->name);
	free(l->id);
	free(l->description);
}

GET_STR_SLOT(link, Link, Name, o->name)
GET_STR_SLOT(link, Link, IID, o->id)
GET_SLOT(link, Link, Capa, int32_t, o->caps)
GET_OBJ_SLOT(link, Link, Engine, obj_root(&o->base))
GET_STR_SLOT(link, Link, Description, o->description)

/* slot 4, Image (the application's icon as a COM IStream), stays E_NOTIMPL: the wrapper's delegate returns an
 * `out IStream`, which .NET on Linux refuses to marshal (MarshalDirectiveException) before the call gets here */
VTABLE(link_vtbl, 6)
	SLOT(0, link_GetName) SLOT(1, link_GetIID) SLOT(2, link_GetCapa) SLOT(3, link_GetEngine)
	SLOT(5, link_GetDescription)
VTABLE_END
static const ClassInfo link_class = { "Link", link_vtbl, 6, link_destroy, { NULL } };

static const ClassInfo links_class = { "Links", coll_vtbl, 4, coll_destroy, { NULL } };

static char *entry_value(char *text, const char *key)
{
	size_t n = strlen(key);
	for (char *line = text; line && *line; line = strchr(line, '\n') ? strchr(line, '\n') + 1 : NULL)
		if (strncmp(line, key, n) == 0 && line[n] == '=') {
			char *v = line + n + 1;
			return strndup(v, strcspn(v, "\n"));
		}
	return NULL;
}

static void links_scan(Collection *c, const char *dir, int32_t type)
{
	DIR *d = opendir(dir);
	struct dirent *e;
	while (d && (e = readdir(d))) {
		char *path, text[16384], *mime, *exec, *name;
		size_t n;
		FILE *f;
		if (!strstr(e->d_name, ".desktop"))
			continue;
		path = str_printf("%s/%s", dir, e->d_name);
		f = fopen(path, "r");
		free(path);
		if (!f)
			continue;
		n = fread(text, 1, sizeof text - 1, f);
		text[n] = 0;
		fclose(f);
		mime = entry_value(text, "MimeType");
		exec = entry_value(text, "Exec");
		name = entry_value(text, "Name");
		if (mime && exec && name && (type == LT_EMAIL ? strstr(mime, "x-scheme-handler/mailto") != NULL
				: strstr(mime, "x-scheme-handler/http") || strstr(mime, "text/html"))) {
			Link *l = obj_new_owned(sizeof(Link), &link_class, &c->base);
			l->name = name;
			name = NULL;
			l->id = strndup(e->d_name, strlen(e->d_name) - strlen(".desktop"));
			if (!(l->description = entry_value(text, "Comment")) && !(l->description = entry_value(text, "GenericName")))
				l->description = str_dup("");
			l->caps = (strstr(exec, "%u") || strstr(exec, "%U") ? 1 : 0) | (strstr(exec, "%f") || strstr(exec, "%F") ? 2 : 0);
			coll_add(c, &l->base);
		}
		free(mime);
		free(exec);
		free(name);
	}
	if (d)
		closedir(d);
}

Object *links_new(Object *engine, int32_t type)
{
	Collection *c = obj_new_owned(sizeof(Collection), &links_class, engine);
	const char *home = getenv("XDG_DATA_HOME"), *dirs = getenv("XDG_DATA_DIRS");
	char *list, *dir, *save = NULL, *path;
	c->engine = engine;
	path = home && *home ? str_printf("%s/applications", home) : str_printf("%s/.local/share/applications",
		getenv("HOME") ? getenv("HOME") : "");
	links_scan(c, path, type);
	free(path);
	list = str_dup(dirs && *dirs ? dirs : "/usr/local/share:/usr/share");
	for (dir = strtok_r(list, ":", &save); dir; dir = strtok_r(NULL, ":", &save)) {
		path = str_printf("%s/applications", dir);
		links_scan(c, path, type);
		free(path);
	}
	free(list);
	return &c->base;
}
