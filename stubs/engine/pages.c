/* Stand-in for the native IproPlus engine: a document's Pages collection (with its undo and redo of image changes)
 * and the Page object. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include "page.h"
#include "match.h"

static IID IID_IPagesEvents;

__attribute__((constructor)) static void pages_iids(void)
{
	guid_parse("2EC30932-AC32-4948-B9F5-83850D8937CD", &IID_IPagesEvents);
}

typedef struct { Page *page; PIX *pix; } Undo;  /* the page's image before (undo) or after (redo) a change */

typedef struct {
	Collection c;
	Document *doc;       /* not referenced: the document holds its Pages */
	int32_t active;
	Undo *undo;
	int nundo, pos;      /* records 0..pos-1 can be undone, pos..nundo-1 redone */
} Pages;

static const ClassInfo page_class;

int32_t next_unique_id(void)
{
	static int32_t id;
	return __atomic_add_fetch(&id, 1, __ATOMIC_SEQ_CST);
}

static Pages *pages_of_doc(Document *d)
{
	return (Pages *)doc_pages(d);
}

int doc_page_count(Document *d)
{
	return pages_of_doc(d)->c.count;
}

Page *doc_page(Document *d, int index)
{
	Pages *ps = pages_of_doc(d);
	return index >= 0 && index < ps->c.count ? (Page *)ps->c.items[index] : NULL;
}

int page_index(Page *p)
{
	return p->doc ? coll_index_of(&pages_of_doc(p->doc)->c, &p->base) : -1;
}

int doc_active_page(Document *d)
{
	Pages *ps = pages_of_doc(d);
	return ps->active < ps->c.count ? ps->active : -1;
}

void doc_fire_page(Document *d, int slot, Page *p)
{
	Pages *ps = pages_of_doc(d);
	FIRE(ps, &IID_IPagesEvents, slot, HRESULT (*)(void *, void *, int32_t, int32_t), ps, p->unique_id,
		page_index(p));
}

static void undo_drop(Pages *ps, int from)
{
	for (int i = from; i < ps->nundo; i++) {
		pixDestroy(&ps->undo[i].pix);
		obj_Release(&ps->undo[i].page->base);
	}
	ps->nundo = from;
	if (ps->pos > from)
		ps->pos = from;
}

static void undo_forget(Pages *ps, Page *p)
{
	for (int i = ps->nundo - 1; i >= 0; i--)
		if (ps->undo[i].page == p) {
			pixDestroy(&ps->undo[i].pix);
			obj_Release(&p->base);
			memmove(&ps->undo[i], &ps->undo[i + 1], (ps->nundo - i - 1) * sizeof(Undo));
			ps->nundo--;
			if (ps->pos > i)
				ps->pos--;
		}
}

HRESULT doc_insert_page(Document *d, int pos, Page *p)
{
	Pages *ps = pages_of_doc(d);
	if (pos < 0 || pos > ps->c.count)
		pos = ps->c.count;
	coll_insert(&ps->c, pos, &p->base);
	p->doc = d;
	doc_modified(d);
	doc_fire_page(d, 3, p);
	return S_OK;
}

static void page_leave(Pages *ps, int index)
{
	Page *p = (Page *)ps->c.items[index];
	undo_forget(ps, p);
	p->doc = NULL;
	coll_remove_at(&ps->c, index);
	if (ps->active > index || ps->active >= ps->c.count)
		ps->active = ps->active > 0 ? ps->active - 1 : 0;
}

HRESULT doc_remove_page(Document *d, int index)
{
	Pages *ps = pages_of_doc(d);
	Page *p = doc_page(d, index);
	if (!p)
		return IPRO_E_NOT_FOUND;
	obj_AddRef(&p->base);
	page_leave(ps, index);
	doc_modified(d);
	FIRE(ps, &IID_IPagesEvents, 4, HRESULT (*)(void *, void *, int32_t, int32_t), ps, p->unique_id, index);
	obj_Release(&p->base);
	return S_OK;
}

/* a Pages argument: missing (VT_ERROR) or empty = all pages, an index, an array of indexes, or a Page */
int pages_of(Document *d, const VARIANT *v, int **indexes)
{
	int n = doc_page_count(d), count = 0;
	int32_t i;
	*indexes = malloc((n ? n : 1) * sizeof(int));
	if (v->vt == VT_ERROR || v->vt == VT_EMPTY)
		for (count = 0; count < n; count++)
			(*indexes)[count] = count;
	else if (obj_from_variant(v, &page_class) && ((Page *)v->punkVal)->doc == d)
		(*indexes)[count++] = page_index((Page *)v->punkVal);
	else if (variant_int(v, &i) && i >= 0 && i < n)
		(*indexes)[count++] = i;
	else if (v->vt == (VT_ARRAY | VT_I4)) {
		ULONG k, m = v->parray->rgsabound[0].cElements;
		*indexes = realloc(*indexes, (m ? m : 1) * sizeof(int));
		for (k = 0; k < m; k++) {
			i = ((int32_t *)v->parray->pvData)[k];
			if (i < 0 || i >= n)
				break;
			(*indexes)[count++] = i;
		}
		if (k < m)
			count = -1;
	} else
		count = -1;
	return count;
}

/* ---- Page ---- */

static void page_destroy(Object *o)
{
	Page *p = (Page *)o;
	free(p->words);
	pixDestroy(&p->pix);
	pixDestroy(&p->original);
	free(p->origin);
	free(p->note);
	cd_clear(&p->cd);
}

Object *zones_new(Page *p, int kind);

Page *page_new(PIX *pix, const char *origin, int32_t origin_page)
{
	Page *p = obj_new(sizeof(Page), &page_class);
	p->unique_id = next_unique_id();
	p->pix = pix;
	p->original = pix ? pixClone(pix) : NULL;
	p->origin = str_dup(origin);
	p->origin_page = origin_page;
	p->frames = 1;
	p->note = str_dup("");
	p->user_zones = (Collection *)zones_new(p, ZONE_USER);
	p->ocr_zones = (Collection *)zones_new(p, ZONE_OCR);
	p->bg_zones = (Collection *)zones_new(p, ZONE_BACKGROUND);
	return p;
}

int32_t page_state(Page *p)
{
	return (p->selected ? PS_SELECTED : 0) | (p->preprocessed ? PS_PREPROCESSED : 0)
		| (p->recognized ? PS_RECOGNIZED : 0) | (p->bookmarked ? PS_BOOKMARKED : 0);
}

void page_state_changed(Page *p, int32_t old)
{
	Pages *ps;
	if (!p->doc || old == page_state(p))
		return;
	ps = pages_of_doc(p->doc);
	FIRE(ps, &IID_IPagesEvents, 0, HRESULT (*)(void *, void *, int32_t, int32_t, int32_t, int32_t), ps,
		p->unique_id, page_index(p), old, page_state(p));
}

void page_set_image(Page *p, PIX *pix)
{
	if (p->doc) {
		Pages *ps = pages_of_doc(p->doc);
		undo_drop(ps, ps->pos);
		ps->undo = realloc(ps->undo, (ps->nundo + 1) * sizeof(Undo));
		ps->undo[ps->nundo].page = p;
		ps->undo[ps->nundo++].pix = p->pix;
		ps->pos = ps->nundo;
		obj_AddRef(&p->base);
	} else
		pixDestroy(&p->pix);
	p->pix = pix;
	page_drop_results(p);
	if (p->doc) {
		doc_modified(p->doc);
		doc_fire_page(p->doc, 8, p);
	}
}

char *page_temp_image(Page *p)
{
	char *path = str_dup("/tmp/iproplus-page-XXXXXX.png");
	int fd = mkstemps(path, 4);
	if (fd < 0 || (close(fd), pixWrite(path, p->pix, IFF_PNG)) != 0) {
		if (fd >= 0)
			unlink(path);
		free(path);
		return NULL;
	}
	return path;
}

void page_drop_results(Page *p)
{
	int32_t old = page_state(p);
	free(p->words);
	p->words = NULL;
	p->nwords = 0;
	coll_clear(p->ocr_zones);
	coll_clear(p->bg_zones);
	memset(p->stats, 0, sizeof p->stats);
	p->recognized = VARIANT_FALSE;
	page_state_changed(p, old);
}

static Page *page_copy(Page *src)
{
	Page *p = page_new(pixCopy(NULL, src->pix), src->origin, src->origin_page);
	p->frames = src->frames;
	free(p->note);
	p->note = str_dup(src->note);
	p->recognized = src->recognized, p->preprocessed = src->preprocessed;
	p->pre_rotation = src->pre_rotation, p->pre_slope = src->pre_slope;
	for (int i = 0; i < src->cd.count; i++)
		cd_set(&p->cd, src->cd.items[i].type, src->cd.items[i].name, &src->cd.items[i].value);
	for (int k = 0; k < 3; k++) {
		Collection *from = k == 0 ? src->user_zones : k == 1 ? src->ocr_zones : src->bg_zones;
		for (int i = 0; i < from->count; i++) {
			Zone *z = (Zone *)from->items[i], *c = zone_new(p, z->kind, z->type, zone_bounds(z));
			c->rects = realloc(c->rects, z->nrects * sizeof(IPRORECT));
			memcpy(c->rects, z->rects, z->nrects * sizeof(IPRORECT));
			c->nrects = z->nrects;
			c->module = z->module, c->filling = z->filling, c->filter = z->filter, c->block = z->block;
		}
	}
	if (src->nwords) {
		p->words = malloc(src->nwords * sizeof(ocr_word));
		memcpy(p->words, src->words, src->nwords * sizeof(ocr_word));
		p->nwords = src->nwords;
	}
	memcpy(p->stats, src->stats, sizeof p->stats);
	return p;
}

static HRESULT out_int(int32_t v, int32_t *out)
{
	if (!out)
		return E_POINTER;
	*out = v;
	return S_OK;
}

GET_SLOT(page, Page, PageNumber, int32_t, page_index(o))
GET_SLOT(page, Page, Active, VARIANT_BOOL,
	o->doc && doc_active_page(o->doc) == page_index(o) ? VARIANT_TRUE : VARIANT_FALSE)
GET_SLOT(page, Page, Preprocessed, VARIANT_BOOL, o->preprocessed ? VARIANT_TRUE : VARIANT_FALSE)
GET_SLOT(page, Page, Recognized, VARIANT_BOOL, o->recognized ? VARIANT_TRUE : VARIANT_FALSE)

static HRESULT page_GetImage(Page *p, void **v)
{
	if (!v)
		return E_POINTER;
	*v = image_new(p);
	return S_OK;
}

GET_OBJ_SLOT(page, Page, UserZones, &o->user_zones->base)
GET_OBJ_SLOT(page, Page, OCRZones, &o->ocr_zones->base)
GET_OBJ_SLOT(page, Page, BackgroundZones, &o->bg_zones->base)

static HRESULT page_GetStatistics(Page *p, void **v)
{
	if (!v)
		return E_POINTER;
	*v = statistics_new(p, NULL);
	return S_OK;
}

Object *page_engine(Page *p)
{
	return p ? doc_engine(p->doc) : NULL;
}

GET_OBJ_SLOT(page, Page, Engine, page_engine(o))
GET_OBJ_SLOT(page, Page, Document, (Object *)o->doc)
GET_SLOT(page, Page, FrameCount, int32_t, o->frames)

/* the OCR zone and cell arguments of Characters and CharacterArray: -1 where missing */
static HRESULT zone_cell(Page *p, VARIANT *zone, VARIANT *cell, int32_t *z, int32_t *c)
{
	*z = *c = -1;
	if ((zone->vt != VT_ERROR && !variant_int(zone, z)) || (cell->vt != VT_ERROR && !variant_int(cell, c)))
		return IPRO_E_PARAMETER;
	return *z >= p->ocr_zones->count ? IPRO_E_NOT_FOUND : S_OK;
}

static HRESULT page_Characters(Page *p, VARIANT zone, VARIANT cell, void **v)
{
	int32_t z, c;
	HRESULT hr = v ? zone_cell(p, &zone, &cell, &z, &c) : E_POINTER;
	if (hr >= 0)
		*v = characters_new(p, z, c);
	return hr;
}

SAFEARRAY *character_array(Page *p, int32_t zone, int32_t cell);

static HRESULT page_CharacterArray(Page *p, VARIANT zone, VARIANT cell, SAFEARRAY **v)
{
	int32_t z, c;
	HRESULT hr = v ? zone_cell(p, &zone, &cell, &z, &c) : E_POINTER;
	if (hr >= 0)
		*v = character_array(p, z, c);
	return hr;
}

/* a flag of PAGESTATE: setting it raises PageStateChanged */
#define STATE_SLOTS(n, f) GET_SLOT(page, Page, n, VARIANT_BOOL, o->f ? VARIANT_TRUE : VARIANT_FALSE) \
static HRESULT page_Set##n(Page *p, VARIANT_BOOL v) \
{ int32_t old = page_state(p); p->f = v ? VARIANT_TRUE : VARIANT_FALSE; page_state_changed(p, old); return S_OK; }
STATE_SLOTS(Selected, selected)
STATE_SLOTS(Bookmarked, bookmarked)

static HRESULT page_SetNote(Page *p, BSTR v)
{
	free(p->note);
	p->note = str_of(v);
	doc_modified(p->doc);
	return S_OK;
}

GET_STR_SLOT(page, Page, Note, o->note)
SET_SLOT(page, Page, FindAdditionalZones, VARIANT_BOOL, find_zones)
GET_SLOT(page, Page, FindAdditionalZones, VARIANT_BOOL, o->find_zones ? VARIANT_TRUE : VARIANT_FALSE)
SET_SLOT(page, Page, KeepZoneOrder, VARIANT_BOOL, keep_order)
GET_SLOT(page, Page, KeepZoneOrder, VARIANT_BOOL, o->keep_order ? VARIANT_TRUE : VARIANT_FALSE)
GET_SLOT(page, Page, State, int32_t, page_state(o))
GET_SLOT(page, Page, UniqueID, int32_t, o->unique_id)

static PIX *page_pix(Page *p, int32_t which)
{
	return which == II_ORIGINAL && p->original ? p->original : p->pix;
}

static HRESULT page_SaveImage(Page *p, BSTR file, int32_t format, int32_t which, VARIANT_BOOL append)
{
	char *name = str_of(file);
	HRESULT hr = pix_save(page_pix(p, which), name, format, append != 0);
	free(name);
	return hr;
}

static HRESULT page_SaveImageArea(Page *p, BSTR file, int32_t format, IPRORECT *r, int32_t which,
				  VARIANT_BOOL append)
{
	char *name = str_of(file);
	BOX *box = r ? boxCreate(r->left, r->top, r->right - r->left, r->bottom - r->top) : NULL;
	PIX *area = box ? pixClipRectangle(page_pix(p, which), box, NULL) : NULL;
	HRESULT hr = area ? pix_save(area, name, format, append != 0) : IPRO_E_PARAMETER;
	pixDestroy(&area);
	boxDestroy(&box);
	free(name);
	return hr;
}

static HRESULT page_RemoveLines(Page *p, void **v)
{
	PIX *pix = pixCopy(NULL, p->pix);
	Object *lines = removed_lines_new(p, pix, NULL);
	if (!v) {
		obj_Release(lines);
		pixDestroy(&pix);
		return E_POINTER;
	}
	page_set_image(p, pix);
	*v = lines;
	return S_OK;
}

static HRESULT page_ImagePreprocess(Page *p)
{
	return page_preprocess(p);
}

/* a preprocess template: "[IproPlus Preprocess Template]", then a line an Image operation, in order: "Rotate <IMG_ROTATE>",
 * "Deskew [<slope>]" (none: the detected one), "Despeckle", "Invert", "Convert2BW <IMG_CONVERSION>" */
HRESULT page_apply_preprocess_template(Page *p, const char *file)
{
	FILE *f = fopen(file, "r");
	char line[256], op[32];
	int32_t a = 0, rot, old = page_state(p);
	HRESULT hr = S_OK;
	Object *img;
	if (!f)
		return IPRO_E_FILE;
	if (!fgets(line, sizeof line, f) || strcmp(line, "[IproPlus Preprocess Template]\n") != 0) {
		fclose(f);
		return IPRO_E_FILE_FORMAT;
	}
	img = image_new(p);
	while (hr >= 0 && fgets(line, sizeof line, f)) {
		int n = sscanf(line, "%31s %d", op, &a);
		if (n < 1)
			continue;
		if (n == 1 && strcmp(op, "Deskew") == 0)   /* DetectSkew */
			COM_CALL(img, 3 + 10, HRESULT (*)(void *, int32_t *, int32_t *), &a, &rot);
		hr = strcmp(op, "Rotate") == 0 && n == 2 ? COM_CALL(img, 3 + 14, HRESULT (*)(void *, int32_t), a)
			: strcmp(op, "Deskew") == 0 ? COM_CALL(img, 3 + 11, HRESULT (*)(void *, int32_t), a)
			: strcmp(op, "Despeckle") == 0 ? COM_CALL(img, 3 + 12, HRESULT (*)(void *))
			: strcmp(op, "Invert") == 0 ? COM_CALL(img, 3 + 13, HRESULT (*)(void *, IPRORECT *), NULL)
			: strcmp(op, "Convert2BW") == 0 && n == 2
			? COM_CALL(img, 3 + 15, HRESULT (*)(void *, int32_t, int32_t, int32_t, int32_t), a, 50, 0, 0)
			: IPRO_E_FILE_FORMAT;
	}
	obj_Release(img);
	fclose(f);
	if (hr >= 0)
		p->preprocessed = VARIANT_TRUE;
	page_state_changed(p, old);
	return hr;
}

static HRESULT page_ApplyPreprocessTemplate(Page *p, BSTR name, VARIANT_BOOL embedded)
{
	char *s = str_of(name);
	HRESULT hr = page_apply_preprocess_template(p, s);
	free(s);
	return hr;
}

/* RecommendUserZone: the area of the image at the point: a solid one (what a 1/20 inch opening keeps) is a
 * graphic, else the marks joined within 1/10 inch are a flow zone */
static HRESULT page_RecommendUserZone(Page *p, int32_t x, int32_t y, IPRORECT *r, int32_t *type)
{
	if (!r || !type)
		return E_POINTER;
	for (int k = 0; k < 2; k++) {
		BOXA *b = page_areas(p, 128, k ? 0 : 5, k ? 10 : 0);
		for (int i = 0; i < boxaGetCount(b); i++) {
			l_int32 bx, by, bw, bh;
			boxaGetBoxGeometry(b, i, &bx, &by, &bw, &bh);
			if (x >= bx && x < bx + bw && y >= by && y < by + bh) {
				*r = (IPRORECT){ bx, by, bx + bw, by + bh };
				*type = k ? WT_FLOW : WT_GRAPHIC;
				boxaDestroy(&b);
				return S_OK;
			}
		}
		boxaDestroy(&b);
	}
	return IPRO_E_NOT_FOUND;
}

static HRESULT page_Recognize(Page *p)
{
	return p->doc ? doc_recognize_page(p->doc, page_index(p)) : page_recognize(p);
}

static HRESULT page_LocateZones(Page *p)
{
	return page_locate_zones(p);
}

static HRESULT page_ApplyFormTemplate(Page *p, BSTR name, VARIANT_BOOL embedded)
{
	char *s = str_of(name);
	HRESULT hr = page_apply_form_template ? page_apply_form_template(p, s, embedded) : E_NOTIMPL;
	free(s);
	return hr;
}

static HRESULT page_ApplyZoneTemplate(Page *p, BSTR name, VARIANT_BOOL embedded)
{
	char *s = str_of(name);
	HRESULT hr = page_apply_zone_template(p, s);
	free(s);
	return hr;
}

static HRESULT page_ConvertResults(Page *p, BSTR file, Object *converter)
{
	char *name = str_of(file);
	HRESULT hr = p->doc ? convert_results(p->doc, p, name, converter, NULL) : IPRO_E_PARAMETER;
	free(name);
	return hr;
}

static HRESULT page_CDRemove(Page *p, int32_t type, BSTR name)
{
	char *n = str_of(name);
	HRESULT hr = cd_remove(&p->cd, type, n);
	free(n);
	return hr;
}

static HRESULT page_CDCount(Page *p, int32_t type, int32_t *v)
{
	return out_int(cd_count(&p->cd, type), v);
}

static HRESULT page_CDName(Page *p, int32_t type, int32_t index, BSTR *v)
{
	CDItem *it = cd_at(&p->cd, type, index);
	return it ? out_bstr(it->name, v) : IPRO_E_NOT_FOUND;
}

static HRESULT page_CDSetData(Page *p, int32_t type, BSTR name, VARIANT data)
{
	char *n = str_of(name);
	HRESULT hr = cd_set(&p->cd, type, n, &data);
	free(n);
	doc_modified(p->doc);
	return hr;
}

static HRESULT page_CDGetData(Page *p, int32_t type, BSTR name, VARIANT *v)
{
	char *n = str_of(name);
	CDItem *it = cd_find(&p->cd, type, n);
	free(n);
	if (!v)
		return E_POINTER;
	memset(v, 0, sizeof *v);
	return it ? VariantCopy(v, &it->value) : IPRO_E_NOT_FOUND;
}

static HRESULT page_to(Page *p, Document *to, VARIANT at, int move)
{
	int32_t pos = -1;
	Page *c;
	if (!to)
		return IPRO_E_PARAMETER;
	variant_int(&at, &pos);
	if (!move) {
		c = page_copy(p);
		doc_insert_page(to, pos, c);
		obj_Release(&c->base);
		return S_OK;
	}
	obj_AddRef(&p->base);
	if (p->doc)
		doc_remove_page(p->doc, page_index(p));
	doc_insert_page(to, pos, p);
	obj_Release(&p->base);
	return S_OK;
}

static HRESULT page_CopyPage(Page *p, Document *to, VARIANT at)
{
	return page_to(p, to, at, 0);
}

static HRESULT page_MovePage(Page *p, Document *to, VARIANT at)
{
	return page_to(p, to, at, 1);
}

enum { FM_OMNIFONT = 1, FM_DRAFTDOT9 = 2 };  /* the stand-in's FILLINGMETHOD values (the C# enum names none) */

/* DetectFillingMethod: each zone gets the filling its area shows: dot matrix (FM_DRAFTDOT9) when a 3 pixel closing
 * joins its marks into less than a quarter as many, else machine print (FM_OMNIFONT) */
static HRESULT page_DetectFillingMethod(Page *p)
{
	PIX *bw = pixConvertTo1(p->pix, 128);
	for (int k = 0; k < 2; k++)
		for (int i = 0; i < (k ? p->ocr_zones : p->user_zones)->count; i++) {
			Zone *z = (Zone *)(k ? p->ocr_zones : p->user_zones)->items[i];
			IPRORECT r = zone_bounds(z);
			BOX *b = boxCreate(r.left, r.top, r.right - r.left, r.bottom - r.top);
			PIX *a = b ? pixClipRectangle(bw, b, NULL) : NULL, *c = a ? pixCloseSafeBrick(NULL, a, 3, 3) : NULL;
			l_int32 n = 0, m = 0;
			if (c)
				pixCountConnComp(a, 8, &n), pixCountConnComp(c, 8, &m);
			z->filling = m * 4 < n ? FM_DRAFTDOT9 : FM_OMNIFONT;
			pixDestroy(&c);
			pixDestroy(&a);
			boxDestroy(&b);
		}
	pixDestroy(&bw);
	doc_modified(p->doc);
	return S_OK;
}

/* DetectDropoutColorWeights: the weights (percent) of the mean colour of the area's coloured pixels (not black,
 * white or grey); a grey conversion by them turns that colour white. No colour: even weights */
static HRESULT page_DetectDropoutColorWeights(Page *p, int32_t *wr, int32_t *wg, int32_t *wb, IPRORECT *r,
					      int32_t which)
{
	if (!wr || !wg || !wb)
		return E_POINTER;
	PIX *pix = pixConvertTo32(page_pix(p, which));
	int w = pixGetWidth(pix), h = pixGetHeight(pix);
	IPRORECT a = r && r->right > r->left && r->bottom > r->top ? *r : (IPRORECT){ 0, 0, w, h };
	double sum[3] = { 1, 1, 1 }, all;
	for (int y = a.top > 0 ? a.top : 0; y < a.bottom && y < h; y++)
		for (int x = a.left > 0 ? a.left : 0; x < a.right && x < w; x++) {
			l_int32 c[3];
			pixGetRGBPixel(pix, x, y, &c[0], &c[1], &c[2]);
			for (int k = 0; abs(c[0] - c[1]) + abs(c[1] - c[2]) + abs(c[2] - c[0]) > 96 && k < 3; k++)
				sum[k] += c[k];
		}
	pixDestroy(&pix);
	all = sum[0] + sum[1] + sum[2];
	*wr = (int32_t)(100 * sum[0] / all), *wg = (int32_t)(100 * sum[1] / all), *wb = 100 - *wr - *wg;
	return S_OK;
}

/* GetFrameInfo: a frame of the page is the whole of its image */
static HRESULT page_GetFrameInfo(Page *p, int32_t index, int32_t which, IPRORECT *v)
{
	if (!v)
		return E_POINTER;
	if (index < 0 || index >= p->frames)
		return IPRO_E_NOT_FOUND;
	*v = (IPRORECT){ 0, 0, pixGetWidth(page_pix(p, which)), pixGetHeight(page_pix(p, which)) };
	return S_OK;
}

/* ConvertToDirectTXT: format 0, the page's text as the plain text converter writes it */
static HRESULT page_ConvertToDirectTXT(Page *p, BSTR file, int32_t format)
{
	char *name = str_of(file);
	HRESULT hr = format == 0 ? convert_results(p->doc, p, name, NULL, NULL) : IPRO_E_PARAMETER;
	free(name);
	return hr;
}

static HRESULT page_GetPreprocessInfo(Page *p, int32_t *info)
{
	if (!info)
		return E_POINTER;
	info[0] = p->pre_rotation;
	info[1] = p->pre_slope;
	return S_OK;
}

static HRESULT page_GetLanguage(Page *p, SAFEARRAY **v)
{
	if (!v)
		return E_POINTER;
	*v = SafeArrayCreateVector(VT_I4, 0, 1);
	((int32_t *)(*v)->pvData)[0] = LANG_ENG;
	return S_OK;
}

VTABLE(page_vtbl, 57)
	SLOT(0, page_GetPageNumber) SLOT(1, page_GetActive) SLOT(2, page_GetPreprocessed) SLOT(3, page_GetRecognized)
	SLOT(4, page_GetImage) SLOT(5, page_GetUserZones) SLOT(6, page_GetOCRZones) SLOT(7, page_GetStatistics)
	SLOT(8, page_GetEngine) SLOT(9, page_GetDocument) SLOT(10, page_GetFrameCount) SLOT(11, page_Characters)
	SLOT(12, page_CharacterArray) SLOT(13, page_SetSelected) SLOT(14, page_GetSelected) SLOT(15, page_SetNote)
	SLOT(16, page_GetNote) SLOT(17, page_SetFindAdditionalZones) SLOT(18, page_GetFindAdditionalZones)
	SLOT(19, page_SaveImage) SLOT(20, page_SaveImageArea) SLOT(21, page_RemoveLines)
	SLOT(22, page_ImagePreprocess) SLOT(24, page_ApplyZoneTemplate) SLOT(25, page_ApplyFormTemplate) SLOT(28, page_LocateZones)
	SLOT(30, page_Recognize) SLOT(31, page_ConvertResults) SLOT(32, page_CDRemove) SLOT(33, page_CDCount)
	SLOT(34, page_CDName) SLOT(35, page_CDSetData) SLOT(36, page_CDGetData) SLOT(37, page_CopyPage)
	SLOT(38, page_MovePage) SLOT(43, page_GetKeepZoneOrder) SLOT(44, page_SetKeepZoneOrder)
	SLOT(45, page_GetBookmarked) SLOT(46, page_SetBookmarked) SLOT(47, page_GetState) SLOT(48, page_GetUniqueID)
	SLOT(49, page_GetBackgroundZones) SLOT(51, page_GetPreprocessInfo) SLOT(52, page_GetLanguage)
	SLOT(23, page_ApplyPreprocessTemplate) SLOT(27, page_RecommendUserZone) SLOT(39, page_DetectFillingMethod)
	SLOT(40, page_DetectDropoutColorWeights) SLOT(41, page_GetFrameInfo) SLOT(42, page_ConvertToDirectTXT)
	SLOT(26, page_SaveFormTemplate) SLOT(29, page_CreateFormTemplate) SLOT(53, page_CheckFormTemplate)
	SLOT(54, page_GetClassificationInfo) SLOT(55, page_GetClassificationProject) SLOT(56, page_GetAppliedTemplate)
VTABLE_END
static const ClassInfo page_class = { "Page", page_vtbl, 57, page_destroy, { NULL } };

/* ---- Pages ---- */

static void pages_destroy(Object *o)
{
	Pages *ps = (Pages *)o;
	undo_drop(ps, 0);
	free(ps->undo);
	for (int i = 0; i < ps->c.count; i++)
		((Page *)ps->c.items[i])->doc = NULL;
	coll_destroy(o);
}

GET_OBJ_SLOT(pages, Pages, Engine, doc_engine(o->doc))
GET_OBJ_SLOT(pages, Pages, Document, (Object *)o->doc)

ITEM_BY_UNIQUE_ID(pages, Pages, int32_t, &o->c, Page, unique_id)

static HRESULT pages_set_active(Pages *ps, int32_t index)
{
	int32_t old = ps->active;
	Page *o, *n;
	if (index < 0 || index >= ps->c.count)
		return IPRO_E_NOT_FOUND;
	ps->active = index;
	o = old < ps->c.count ? (Page *)ps->c.items[old] : NULL;
	n = (Page *)ps->c.items[index];
	if (old != index)
		FIRE(ps, &IID_IPagesEvents, 1, HRESULT (*)(void *, void *, int32_t, int32_t, int32_t, int32_t), ps,
			o ? o->unique_id : 0, n->unique_id, old, index);
	return S_OK;
}

static HRESULT pages_SetActivePageIndex(Pages *ps, int32_t index)
{
	return pages_set_active(ps, index);
}

GET_SLOT(pages, Pages, ActivePageIndex, int32_t, o->active < o->c.count ? o->active : -1)

static HRESULT pages_SetActivePageID(Pages *ps, int32_t id)
{
	for (int i = 0; i < ps->c.count; i++)
		if (((Page *)ps->c.items[i])->unique_id == id)
			return pages_set_active(ps, i);
	return IPRO_E_NOT_FOUND;
}

GET_SLOT(pages, Pages, ActivePageID, int32_t,
	o->active < o->c.count ? ((Page *)o->c.items[o->active])->unique_id : 0)

static HRESULT pages_Remove(Pages *ps, VARIANT item)
{
	int i = coll_find(&ps->c, &item, &page_class);
	return i < 0 ? IPRO_E_NOT_FOUND : doc_remove_page(ps->doc, i);
}

static HRESULT pages_MoveAt(Pages *ps, VARIANT from, VARIANT to)
{
	int i = coll_find(&ps->c, &from, &page_class);
	int32_t j;
	Object *p;
	if (i < 0 || !variant_int(&to, &j) || j < 0 || j >= ps->c.count)
		return IPRO_E_NOT_FOUND;
	p = ps->c.items[i];
	memmove(&ps->c.items[i], &ps->c.items[i + 1], (ps->c.count - i - 1) * sizeof(Object *));
	memmove(&ps->c.items[j + 1], &ps->c.items[j], (ps->c.count - j - 1) * sizeof(Object *));
	ps->c.items[j] = p;
	doc_modified(ps->doc);
	FIRE(ps, &IID_IPagesEvents, 6, HRESULT (*)(void *, void *, int32_t, int32_t, int32_t), ps,
		((Page *)p)->unique_id, i, j);
	FIRE(ps, &IID_IPagesEvents, 9, HRESULT (*)(void *, void *), ps);
	return S_OK;
}

static int matches(Page *p, int32_t flags, int32_t mask)
{
	return (page_state(p) & mask) == (flags & mask);
}

static SAFEARRAY *int_array(int *v, int n)
{
	SAFEARRAY *sa = SafeArrayCreateVector(VT_I4, 0, n);
	for (int i = 0; i < n; i++)
		((int32_t *)sa->pvData)[i] = v[i];
	return sa;
}

/* the indexes of the pages in state flags under mask */
static int select_pages(Pages *ps, int32_t flags, int32_t mask, int **idx)
{
	int n = 0;
	*idx = malloc((ps->c.count ? ps->c.count : 1) * sizeof(int));
	for (int i = 0; i < ps->c.count; i++)
		if (matches((Page *)ps->c.items[i], flags, mask))
			(*idx)[n++] = i;
	return n;
}

static HRESULT pages_remove_set(Pages *ps, int *idx, int n)
{
	int *ids = malloc((n ? n : 1) * sizeof(int));
	SAFEARRAY *a, *b;
	for (int i = 0; i < n; i++)
		ids[i] = ((Page *)ps->c.items[idx[i]])->unique_id;
	for (int i = n - 1; i >= 0; i--)
		page_leave(ps, idx[i]);
	if (n) {
		doc_modified(ps->doc);
		a = int_array(ids, n), b = int_array(idx, n);
		FIRE(ps, &IID_IPagesEvents, 5, HRESULT (*)(void *, void *, SAFEARRAY *, SAFEARRAY *), ps, a, b);
		SafeArrayDestroy(a);
		SafeArrayDestroy(b);
	}
	free(ids);
	free(idx);
	return S_OK;
}

/* moved within the document: PagesMoved (unique IDs, old and new indexes), then PagesReordered */
static void pages_moved(Pages *ps, Page **list, int *idx, int n)
{
	int *ids = malloc((n ? n : 1) * sizeof(int)), *now = malloc((n ? n : 1) * sizeof(int));
	SAFEARRAY *a, *b, *c;
	for (int i = 0; i < n; i++)
		ids[i] = list[i]->unique_id, now[i] = page_index(list[i]);
	a = int_array(ids, n), b = int_array(idx, n), c = int_array(now, n);
	if (n) {
		doc_modified(ps->doc);
		FIRE(ps, &IID_IPagesEvents, 7, HRESULT (*)(void *, void *, SAFEARRAY *, SAFEARRAY *, SAFEARRAY *), ps, a, b, c);
		FIRE(ps, &IID_IPagesEvents, 9, HRESULT (*)(void *, void *), ps);
	}
	SafeArrayDestroy(a);
	SafeArrayDestroy(b);
	SafeArrayDestroy(c);
	free(ids);
	free(now);
	free(idx);
}

static HRESULT pages_transfer(Pages *ps, int *idx, int n, Document *to, VARIANT at, int move)
{
	int32_t pos = -1;
	int within = move && to == ps->doc;
	Page **list = malloc((n ? n : 1) * sizeof(Page *));
	if (!to) {
		free(idx);
		free(list);
		return IPRO_E_PARAMETER;
	}
	variant_int(&at, &pos);
	for (int i = 0; i < n; i++) {
		list[i] = move ? (Page *)ps->c.items[idx[i]] : page_copy((Page *)ps->c.items[idx[i]]);
		if (move)
			obj_AddRef(&list[i]->base);
	}
	for (int i = n - 1; within && i >= 0; i--)
		coll_remove_at(&ps->c, idx[i]);
	if (move && !within)
		pages_remove_set(ps, idx, n);
	else if (!move)
		free(idx);
	for (int i = 0; i < n; i++) {
		if (within)
			coll_insert(&ps->c, pos < 0 ? -1 : pos + i, &list[i]->base);
		else
			doc_insert_page(to, pos < 0 ? -1 : pos + i, list[i]);
	}
	if (within)
		pages_moved(ps, list, idx, n);
	for (int i = 0; i < n; i++)
		obj_Release(&list[i]->base);
	free(list);
	return S_OK;
}

static HRESULT pages_CopyPages(Pages *ps, int32_t flags, int32_t mask, Document *to, VARIANT at)
{
	int *idx, n = select_pages(ps, flags, mask, &idx);
	return pages_transfer(ps, idx, n, to, at, 0);
}

static HRESULT pages_MovePages(Pages *ps, int32_t flags, int32_t mask, Document *to, VARIANT at)
{
	int *idx, n = select_pages(ps, flags, mask, &idx);
	return pages_transfer(ps, idx, n, to, at, 1);
}

static HRESULT pages_CopyAllPages(Pages *ps, Document *to, VARIANT at)
{
	return pages_CopyPages(ps, 0, 0, to, at);
}

static HRESULT pages_MoveAllPages(Pages *ps, Document *to, VARIANT at)
{
	return pages_MovePages(ps, 0, 0, to, at);
}

static HRESULT pages_CopySelectedPages(Pages *ps, Document *to, VARIANT at)
{
	return pages_CopyPages(ps, PS_SELECTED, PS_SELECTED, to, at);
}

static HRESULT pages_MoveSelectedPages(Pages *ps, Document *to, VARIANT at)
{
	return pages_MovePages(ps, PS_SELECTED, PS_SELECTED, to, at);
}

static HRESULT pages_RemovePages(Pages *ps, int32_t flags, int32_t mask)
{
	int *idx, n = select_pages(ps, flags, mask, &idx);
	return pages_remove_set(ps, idx, n);
}

static HRESULT pages_RemoveAllPages(Pages *ps)
{
	return pages_RemovePages(ps, 0, 0);
}

static HRESULT pages_RemoveSelectedPages(Pages *ps)
{
	return pages_RemovePages(ps, PS_SELECTED, PS_SELECTED);
}

static HRESULT pages_select(Pages *ps, int32_t flags, int32_t mask, int all, VARIANT_BOOL on)
{
	for (int i = 0; i < ps->c.count; i++)
		if (all || matches((Page *)ps->c.items[i], flags, mask))
			page_SetSelected((Page *)ps->c.items[i], on);
	return S_OK;
}

static HRESULT pages_SelectAll(Pages *ps)
{
	return pages_select(ps, 0, 0, 1, VARIANT_TRUE);
}

static HRESULT pages_DeselectAll(Pages *ps)
{
	return pages_select(ps, 0, 0, 1, VARIANT_FALSE);
}

static HRESULT pages_SelectPages(Pages *ps, int32_t flags, int32_t mask)
{
	return pages_select(ps, flags, mask, 0, VARIANT_TRUE);
}

static HRESULT pages_CountByState(Pages *ps, int32_t flags, int32_t mask, int32_t *v)
{
	int *idx, n = select_pages(ps, flags, mask, &idx);
	free(idx);
	return out_int(n, v);
}

static HRESULT pages_Indices(Pages *ps, int32_t flags, int32_t mask, SAFEARRAY **v)
{
	int *idx, n = select_pages(ps, flags, mask, &idx);
	if (v)
		*v = int_array(idx, n);
	free(idx);
	return v ? S_OK : E_POINTER;
}

static HRESULT pages_UniqueIDs(Pages *ps, int32_t flags, int32_t mask, SAFEARRAY **v)
{
	int *idx, n = select_pages(ps, flags, mask, &idx);
	for (int i = 0; i < n; i++)
		idx[i] = ((Page *)ps->c.items[idx[i]])->unique_id;
	if (v)
		*v = int_array(idx, n);
	free(idx);
	return v ? S_OK : E_POINTER;
}

GET_SLOT(pages, Pages, CanUndo, VARIANT_BOOL, o->pos > 0 ? VARIANT_TRUE : VARIANT_FALSE)
GET_SLOT(pages, Pages, CanRedo, VARIANT_BOOL, o->pos < o->nundo ? VARIANT_TRUE : VARIANT_FALSE)

static HRESULT pages_swap(Pages *ps, Undo *u)
{
	PIX *pix = u->page->pix;
	u->page->pix = u->pix;
	u->pix = pix;
	page_drop_results(u->page);
	doc_modified(ps->doc);
	doc_fire_page(ps->doc, 8, u->page);
	return S_OK;
}

static HRESULT pages_Undo(Pages *ps)
{
	return ps->pos > 0 ? pages_swap(ps, &ps->undo[--ps->pos]) : IPRO_E_NOT_FOUND;
}

static HRESULT pages_Redo(Pages *ps)
{
	return ps->pos < ps->nundo ? pages_swap(ps, &ps->undo[ps->pos++]) : IPRO_E_NOT_FOUND;
}

VTABLE(pages_vtbl, 31)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, pages_GetEngine)
	SLOT(4, pages_GetDocument) SLOT(5, pages_SetActivePageIndex) SLOT(6, pages_GetActivePageIndex)
	SLOT(7, pages_Remove) SLOT(8, pages_MoveAt) SLOT(9, pages_SelectAll) SLOT(10, pages_DeselectAll)
	SLOT(11, pages_CopyPages) SLOT(12, pages_MovePages) SLOT(13, pages_RemovePages) SLOT(14, pages_RemoveAllPages)
	SLOT(15, pages_CopyAllPages) SLOT(16, pages_MoveAllPages) SLOT(17, pages_ItemByUniqueID)
	SLOT(18, pages_CountByState) SLOT(19, pages_Indices) SLOT(20, pages_UniqueIDs) SLOT(21, pages_SelectPages)
	SLOT(22, pages_RemoveSelectedPages) SLOT(23, pages_CopySelectedPages) SLOT(24, pages_MoveSelectedPages)
	SLOT(25, pages_SetActivePageID) SLOT(26, pages_GetActivePageID) SLOT(27, pages_GetCanUndo)
	SLOT(28, pages_GetCanRedo) SLOT(29, pages_Undo) SLOT(30, pages_Redo)
VTABLE_END
static const ClassInfo pages_class = { "Pages", pages_vtbl, 31, pages_destroy, { &IID_IPagesEvents } };

Object *pages_new(Document *d)
{
	Pages *ps = obj_new_owned(sizeof(Pages), &pages_class, (Object *)d);
	ps->doc = d;
	return &ps->c.base;
}
