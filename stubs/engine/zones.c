/* Stand-in for the native IproPlus engine: zones: UserZones, UserZone, OCRZones, OCRZone,
 * BackgroundZones, BackgroundZone, TableCells, TableCell. A zone is a union of rectangles on a page. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "page.h"

typedef struct {
	Collection c;
	Page *page;        /* not referenced: the page holds its zone collections */
	int kind;
} Zones;

static const ClassInfo user_class, ocr_class, background_class, cells_class, cell_class;

static void zone_destroy(Object *o)
{
	Zone *z = (Zone *)o;
	free(z->rects);
	free(z->dict_section);
	free(z->form_field);
}

static Zones *zones_of(Page *p, int kind)
{
	return (Zones *)(kind == ZONE_USER ? p->user_zones : kind == ZONE_OCR ? p->ocr_zones : p->bg_zones);
}

static Zone *zone_make(Page *p, int kind, int32_t type, IPRORECT r)
{
	Zone *z = obj_new_owned(sizeof(Zone), kind == ZONE_USER ? &user_class : kind == ZONE_OCR ? &ocr_class
		: &background_class, &p->base);
	z->kind = kind;
	z->type = type;
	z->unique_id = next_unique_id();
	z->rects = malloc(sizeof(IPRORECT));
	z->rects[0] = r;
	z->nrects = 1;
	z->block = -1;
	z->dict_section = str_dup("");
	z->form_field = str_dup("");
	return z;
}

Zone *zone_new(Page *p, int kind, int32_t type, IPRORECT r)
{
	Zone *z = zone_make(p, kind, type, r);
	z->page = p;
	coll_add(&zones_of(p, kind)->c, &z->base);
	return z;
}

IPRORECT zone_bounds(Zone *z)
{
	IPRORECT b = z->nrects ? z->rects[0] : (IPRORECT){ 0, 0, 0, 0 };
	for (int i = 1; i < z->nrects; i++) {
		IPRORECT r = z->rects[i];
		b.left = r.left < b.left ? r.left : b.left;
		b.top = r.top < b.top ? r.top : b.top;
		b.right = r.right > b.right ? r.right : b.right;
		b.bottom = r.bottom > b.bottom ? r.bottom : b.bottom;
	}
	return b;
}

static void zone_changed(Zone *z)
{
	if (z->page)
		doc_modified(z->page->doc);
}

/* ---- the slots the three zone kinds share ---- */

GET_OBJ_SLOT(zone, Zone, Engine, page_engine(o->page))
GET_OBJ_SLOT(zone, Zone, Document, o->page ? (Object *)o->page->doc : NULL)
GET_SLOT(zone, Zone, Type, int32_t, o->type)

static HRESULT zone_SetType(Zone *z, int32_t v)
{
	if (v < WT_FLOW || v > WT_FORM)
		return IPRO_E_PARAMETER;
	z->type = v;
	zone_changed(z);
	return S_OK;
}

GET_SLOT(zone, Zone, BoundingRect, IPRORECT, zone_bounds(o))

static HRESULT zone_SetBoundingRect(Zone *z, IPRORECT v)
{
	if (v.right < v.left || v.bottom < v.top)
		return IPRO_E_PARAMETER;
	z->rects = realloc(z->rects, sizeof(IPRORECT));
	z->rects[0] = v;
	z->nrects = 1;
	zone_changed(z);
	return S_OK;
}

GET_SLOT(zone, Zone, RectCount, int32_t, o->nrects)

/* the points: the corners of each rectangle, clockwise from its top left */
GET_SLOT(zone, Zone, PointCount, int32_t, 4 * o->nrects)

static HRESULT zone_Rect(Zone *z, int32_t index, IPRORECT *v)
{
	if (!v)
		return E_POINTER;
	if (index < 0 || index >= z->nrects)
		return IPRO_E_NOT_FOUND;
	*v = z->rects[index];
	return S_OK;
}

static HRESULT zone_Point(Zone *z, int32_t index, IPROPOINT *v)
{
	IPRORECT r;
	if (!v)
		return E_POINTER;
	if (index < 0 || index >= 4 * z->nrects)
		return IPRO_E_NOT_FOUND;
	r = z->rects[index / 4];
	v->x = index % 4 == 1 || index % 4 == 2 ? r.right : r.left;
	v->y = index % 4 >= 2 ? r.bottom : r.top;
	return S_OK;
}

GET_SLOT(zone, Zone, UniqueID, int32_t, o->unique_id)

#define ZONE_INT(n, f) \
static HRESULT zone_Get##n(Zone *z, int32_t *v) { if (!v) return E_POINTER; *v = z->f; return S_OK; } \
static HRESULT zone_Set##n(Zone *z, int32_t v) { z->f = v; zone_changed(z); return S_OK; }
ZONE_INT(Module, module)
ZONE_INT(ZoneFillingMethod, filling)
ZONE_INT(Filter, filter)

#define ZONE_STR(n, f) \
static HRESULT zone_Get##n(Zone *z, BSTR *v) { return out_bstr(z->f, v); } \
static HRESULT zone_Set##n(Zone *z, BSTR v) { free(z->f); z->f = str_of(v); zone_changed(z); return S_OK; }
ZONE_STR(UserDictSection, dict_section)
ZONE_STR(FormFieldName, form_field)

#define ZONE_FLAG(n, i) \
static HRESULT zone_Get##n(Zone *z, VARIANT_BOOL *v) { if (!v) return E_POINTER; *v = z->flags[i]; return S_OK; } \
static HRESULT zone_Set##n(Zone *z, VARIANT_BOOL v) { z->flags[i] = v ? VARIANT_TRUE : VARIANT_FALSE; zone_changed(z); return S_OK; }
ZONE_FLAG(IgnoreCase, ZF_IGNORECASE)
ZONE_FLAG(DisableUserDict, ZF_USERDICT)
ZONE_FLAG(DisableVerticalDict, ZF_VERTDICT)
ZONE_FLAG(DisableSpellLangDict, ZF_SPELLDICT)
ZONE_FLAG(DisableCorrection, ZF_CORRECTION)
ZONE_FLAG(DisableUserCheck, ZF_USERCHECK)
ZONE_FLAG(IgnoreWhiteSpace, ZF_WHITESPACE)
ZONE_FLAG(CheckFullLines, ZF_FULLLINES)
ZONE_FLAG(IncludePunctuation, ZF_PUNCTUATION)
ZONE_FLAG(CorrectProperNames, ZF_PROPERNAMES)

static HRESULT zone_GetTableCells(Zone *z, void **v)
{
	if (!v)
		return E_POINTER;
	if (!z->cells)
		z->cells = (Collection *)table_cells_new(z);
	return obj_out(&z->cells->base, v);
}

GET_SLOT(zone, Zone, Selected, VARIANT_BOOL, o->selected)

static HRESULT zone_SetSelected(Zone *z, VARIANT_BOOL v)
{
	z->selected = v ? VARIANT_TRUE : VARIANT_FALSE;
	return S_OK;
}

static HRESULT zone_AddRect(Zone *z, IPRORECT *r)
{
	if (!r || r->right < r->left || r->bottom < r->top)
		return IPRO_E_PARAMETER;
	z->rects = realloc(z->rects, (z->nrects + 1) * sizeof(IPRORECT));
	z->rects[z->nrects++] = *r;
	zone_changed(z);
	return S_OK;
}

/* takes a rectangle out of the zone: each rectangle it overlaps leaves up to four pieces */
static HRESULT zone_SubRect(Zone *z, IPRORECT *s)
{
	IPRORECT *out = malloc((4 * z->nrects + 1) * sizeof(IPRORECT));
	int n = 0;
	if (!s) {
		free(out);
		return E_POINTER;
	}
	for (int i = 0; i < z->nrects; i++) {
		IPRORECT a = z->rects[i];
		int top, bottom;
		if (s->left >= a.right || s->right <= a.left || s->top >= a.bottom || s->bottom <= a.top) {
			out[n++] = a;
			continue;
		}
		top = s->top > a.top ? s->top : a.top;
		bottom = s->bottom < a.bottom ? s->bottom : a.bottom;
		if (s->top > a.top)
			out[n++] = (IPRORECT){ a.left, a.top, a.right, s->top };
		if (s->bottom < a.bottom)
			out[n++] = (IPRORECT){ a.left, s->bottom, a.right, a.bottom };
		if (s->left > a.left)
			out[n++] = (IPRORECT){ a.left, top, s->left, bottom };
		if (s->right < a.right)
			out[n++] = (IPRORECT){ s->right, top, a.right, bottom };
	}
	free(z->rects);
	z->rects = out;
	z->nrects = n;
	zone_changed(z);
	return S_OK;
}

static void zone_shift(Zone *z, int dx, int dy)
{
	for (int i = 0; i < z->nrects; i++) {
		z->rects[i].left += dx, z->rects[i].right += dx;
		z->rects[i].top += dy, z->rects[i].bottom += dy;
	}
	zone_changed(z);
}

static void zone_scale(Zone *z, float percent)
{
	for (int i = 0; i < z->nrects; i++) {
		z->rects[i].left = (int32_t)(z->rects[i].left * percent / 100);
		z->rects[i].top = (int32_t)(z->rects[i].top * percent / 100);
		z->rects[i].right = (int32_t)(z->rects[i].right * percent / 100);
		z->rects[i].bottom = (int32_t)(z->rects[i].bottom * percent / 100);
	}
	zone_changed(z);
}

static HRESULT zone_Shift(Zone *z, IPROPOINT *d)
{
	if (!d)
		return E_POINTER;
	zone_shift(z, d->x, d->y);
	return S_OK;
}

static HRESULT zone_Scale(Zone *z, float percent)
{
	if (percent <= 0)
		return IPRO_E_PARAMETER;
	zone_scale(z, percent);
	return S_OK;
}

VTABLE(user_vtbl, 48)
	SLOT(0, zone_GetEngine) SLOT(1, zone_GetDocument) SLOT(2, zone_GetType) SLOT(3, zone_SetType)
	SLOT(4, zone_GetBoundingRect) SLOT(5, zone_SetBoundingRect) SLOT(6, zone_GetRectCount)
	SLOT(7, zone_GetPointCount) SLOT(8, zone_Rect) SLOT(9, zone_Point) SLOT(10, zone_GetModule)
	SLOT(11, zone_SetModule) SLOT(12, zone_GetZoneFillingMethod) SLOT(13, zone_SetZoneFillingMethod)
	SLOT(14, zone_GetFilter) SLOT(15, zone_SetFilter) SLOT(16, zone_GetUserDictSection)
	SLOT(17, zone_SetUserDictSection) SLOT(18, zone_GetIgnoreCase) SLOT(19, zone_SetIgnoreCase)
	SLOT(20, zone_GetDisableUserDict) SLOT(21, zone_SetDisableUserDict) SLOT(22, zone_GetDisableVerticalDict)
	SLOT(23, zone_SetDisableVerticalDict) SLOT(24, zone_GetDisableSpellLangDict)
	SLOT(25, zone_SetDisableSpellLangDict) SLOT(26, zone_GetDisableCorrection) SLOT(27, zone_SetDisableCorrection)
	SLOT(28, zone_GetDisableUserCheck) SLOT(29, zone_SetDisableUserCheck) SLOT(30, zone_GetIgnoreWhiteSpace)
	SLOT(31, zone_SetIgnoreWhiteSpace) SLOT(32, zone_GetCheckFullLines) SLOT(33, zone_SetCheckFullLines)
	SLOT(34, zone_GetIncludePunctuation) SLOT(35, zone_SetIncludePunctuation) SLOT(36, zone_GetCorrectProperNames)
	SLOT(37, zone_SetCorrectProperNames) SLOT(38, zone_GetTableCells) SLOT(39, zone_AddRect)
	SLOT(40, zone_SubRect) SLOT(41, zone_Shift) SLOT(42, zone_Scale) SLOT(43, zone_GetFormFieldName)
	SLOT(44, zone_SetFormFieldName) SLOT(45, zone_GetUniqueID) SLOT(46, zone_SetSelected) SLOT(47, zone_GetSelected)
VTABLE_END
static const ClassInfo user_class = { "UserZone", user_vtbl, 48, zone_destroy, { NULL } };

VTABLE(ocr_vtbl, 25)
	SLOT(0, zone_GetEngine) SLOT(1, zone_GetDocument) SLOT(2, zone_GetType) SLOT(3, zone_GetBoundingRect)
	SLOT(4, zone_GetRectCount) SLOT(5, zone_GetPointCount) SLOT(6, zone_Rect) SLOT(7, zone_Point)
	SLOT(8, zone_GetModule) SLOT(9, zone_GetZoneFillingMethod) SLOT(10, zone_GetFilter)
	SLOT(11, zone_GetUserDictSection) SLOT(12, zone_GetIgnoreCase) SLOT(13, zone_GetDisableUserDict)
	SLOT(14, zone_GetDisableVerticalDict) SLOT(15, zone_GetDisableSpellLangDict) SLOT(16, zone_GetDisableCorrection)
	SLOT(17, zone_GetDisableUserCheck) SLOT(18, zone_GetIgnoreWhiteSpace) SLOT(19, zone_GetCheckFullLines)
	SLOT(20, zone_GetIncludePunctuation) SLOT(21, zone_GetCorrectProperNames) SLOT(22, zone_GetTableCells)
	SLOT(23, zone_GetFormFieldName) SLOT(24, zone_GetUniqueID)
VTABLE_END
static const ClassInfo ocr_class = { "OCRZone", ocr_vtbl, 25, zone_destroy, { NULL } };

VTABLE(background_vtbl, 9)
	SLOT(0, zone_GetEngine) SLOT(1, zone_GetDocument) SLOT(2, zone_GetType) SLOT(3, zone_GetBoundingRect)
	SLOT(4, zone_GetRectCount) SLOT(5, zone_GetPointCount) SLOT(6, zone_Rect) SLOT(7, zone_Point)
	SLOT(8, zone_GetUniqueID)
VTABLE_END
static const ClassInfo background_class = { "BackgroundZone", background_vtbl, 9, zone_destroy, { NULL } };

/* ---- the collections ---- */

static void zones_destroy(Object *o)
{
	Zones *zs = (Zones *)o;
	for (int i = 0; i < zs->c.count; i++)
		((Zone *)zs->c.items[i])->page = NULL;
	coll_destroy(o);
}

GET_OBJ_SLOT(zones, Zones, Engine, page_engine(o->page))
GET_OBJ_SLOT(zones, Zones, Document, o->page ? (Object *)o->page->doc : NULL)

ITEM_BY_UNIQUE_ID(zones, Zones, int32_t, &o->c, Zone, unique_id)

static HRESULT zones_Add(Zones *zs, int32_t type, int32_t index, void **v)
{
	Zone *z;
	if (type < WT_FLOW || type > WT_FORM)
		return IPRO_E_PARAMETER;
	z = zone_make(zs->page, ZONE_USER, type, (IPRORECT){ 0, 0, 0, 0 });
	z->nrects = 0;   /* no rectangle yet: AddRect or BoundingRect gives it its first */
	z->page = zs->page;
	coll_insert(&zs->c, index, &z->base);
	doc_modified(zs->page->doc);
	return obj_out(&z->base, v);
}

static void zone_leave(Zones *zs, int i)
{
	((Zone *)zs->c.items[i])->page = NULL;
	coll_remove_at(&zs->c, i);
}

static HRESULT zones_Remove(Zones *zs, VARIANT item)
{
	int i = coll_find(&zs->c, &item, &user_class);
	if (i < 0)
		return IPRO_E_NOT_FOUND;
	zone_leave(zs, i);
	doc_modified(zs->page->doc);
	return S_OK;
}

static HRESULT zones_RemoveAll(Zones *zs)
{
	while (zs->c.count)
		zone_leave(zs, zs->c.count - 1);
	doc_modified(zs->page->doc);
	return S_OK;
}

static HRESULT zones_ShiftZones(Zones *zs, IPROPOINT *d)
{
	if (!d)
		return E_POINTER;
	for (int i = 0; i < zs->c.count; i++)
		zone_shift((Zone *)zs->c.items[i], d->x, d->y);
	return S_OK;
}

static HRESULT zones_ScaleZones(Zones *zs, float percent)
{
	if (percent <= 0)
		return IPRO_E_PARAMETER;
	for (int i = 0; i < zs->c.count; i++)
		zone_scale((Zone *)zs->c.items[i], percent);
	return S_OK;
}

static HRESULT zones_select(Zones *zs, VARIANT_BOOL on)
{
	for (int i = 0; i < zs->c.count; i++)
		((Zone *)zs->c.items[i])->selected = on;
	return S_OK;
}

static HRESULT zones_SelectAll(Zones *zs)
{
	return zones_select(zs, VARIANT_TRUE);
}

static HRESULT zones_DeselectAll(Zones *zs)
{
	return zones_select(zs, VARIANT_FALSE);
}

/* a zone template file: one "type left top right bottom ..." line a zone */
static HRESULT zones_SaveTemplate(Zones *zs, BSTR file, VARIANT_BOOL to_file)
{
	char *name = str_of(file);
	FILE *f = fopen(name, "w");
	free(name);
	if (!f)
		return IPRO_E_FILE;
	fputs("[IproPlus Zone Template]\n", f);
	for (int i = 0; i < zs->c.count; i++) {
		Zone *z = (Zone *)zs->c.items[i];
		fprintf(f, "%d", z->type);
		for (int k = 0; k < z->nrects; k++)
			fprintf(f, " %d %d %d %d", z->rects[k].left, z->rects[k].top, z->rects[k].right, z->rects[k].bottom);
		fputc('\n', f);
	}
	return fclose(f) == 0 ? S_OK : IPRO_E_FILE;
}

HRESULT page_apply_zone_template(Page *p, const char *file)
{
	FILE *f = fopen(file, "r");
	char line[4096];
	Zones *zs = zones_of(p, ZONE_USER);
	if (!f)
		return IPRO_E_FILE;
	if (!fgets(line, sizeof line, f) || strcmp(line, "[IproPlus Zone Template]\n") != 0) {
		fclose(f);
		return IPRO_E_FILE_FORMAT;
	}
	zones_RemoveAll(zs);
	while (fgets(line, sizeof line, f)) {
		char *s = line;
		int32_t type = (int32_t)strtol(s, &s, 10);
		Zone *z = NULL;
		IPRORECT r;
		while (sscanf(s, "%d %d %d %d", &r.left, &r.top, &r.right, &r.bottom) == 4) {
			for (int k = 0; k < 4; k++)
				strtol(s, &s, 10);
			if (!z)
				z = zone_new(p, ZONE_USER, type, r);
			else
				zone_AddRect(z, &r);
		}
	}
	fclose(f);
	return S_OK;
}

/* RestoreUserZones: the user zones of the document's zone template (Document.ZoneTemplate), if it names one */
static HRESULT zones_RestoreUserZones(Zones *zs, VARIANT_BOOL *v)
{
	BSTR name = NULL;
	VARIANT_BOOL embedded;
	HRESULT hr = S_OK;
	char *s;
	if (!v)
		return E_POINTER;
	*v = VARIANT_FALSE;
	if (zs->page->doc)
		COM_CALL(zs->page->doc, 3 + 88, HRESULT (*)(void *, BSTR *, VARIANT_BOOL *), &name, &embedded);
	s = str_of(name);
	if (*s && (hr = page_apply_zone_template(zs->page, s)) >= 0)
		*v = VARIANT_TRUE;
	free(s);
	SysFreeString(name);
	return hr;
}

VTABLE(user_zones_vtbl, 15)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, zones_GetEngine)
	SLOT(4, zones_GetDocument) SLOT(5, zones_SaveTemplate) SLOT(6, zones_RestoreUserZones) SLOT(7, zones_Add) SLOT(8, zones_Remove)
	SLOT(9, zones_RemoveAll) SLOT(10, zones_ShiftZones) SLOT(11, zones_ScaleZones) SLOT(12, zones_ItemByUniqueID)
	SLOT(13, zones_SelectAll) SLOT(14, zones_DeselectAll)
VTABLE_END
static const ClassInfo user_zones_class = { "UserZones", user_zones_vtbl, 15, zones_destroy, { NULL } };

VTABLE(zones_vtbl, 6)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, zones_GetEngine)
	SLOT(4, zones_GetDocument) SLOT(5, zones_ItemByUniqueID)
VTABLE_END
static const ClassInfo ocr_zones_class = { "OCRZones", zones_vtbl, 6, zones_destroy, { NULL } };
static const ClassInfo background_zones_class = { "BackgroundZones", zones_vtbl, 6, zones_destroy, { NULL } };

Object *zones_new(Page *p, int kind)
{
	Zones *zs = obj_new_owned(sizeof(Zones), kind == ZONE_USER ? &user_zones_class : kind == ZONE_OCR
		? &ocr_zones_class : &background_zones_class, &p->base);
	zs->page = p;
	zs->kind = kind;
	return &zs->c.base;
}

/* ---- TableCells: a grid over the zone's bounding rectangle; cells span grid columns and rows ---- */

typedef struct {
	Collection c;
	Zone *zone;          /* not referenced: the zone holds its cells */
	int32_t *col, ncols, *row, nrows;  /* widths and heights */
	int32_t table_border, cell_border;
} TableCells;

typedef struct {
	Object base;
	TableCells *t;       /* not referenced */
	int32_t c0, r0, c1, r1, type;  /* grid columns c0..c1-1, rows r0..r1-1 */
} TableCell;

static void cells_destroy(Object *o)
{
	TableCells *t = (TableCells *)o;
	for (int i = 0; i < t->c.count; i++)
		((TableCell *)t->c.items[i])->t = NULL;
	free(t->col);
	free(t->row);
	coll_destroy(o);
}

static void cell_add(TableCells *t, int c0, int r0, int c1, int r1)
{
	TableCell *c = obj_new_owned(sizeof(TableCell), &cell_class, &t->c.base);
	c->t = t, c->c0 = c0, c->r0 = r0, c->c1 = c1, c->r1 = r1, c->type = WT_FLOW;
	coll_add(&t->c, &c->base);
}

static void grid(TableCells *t, int32_t *col, int ncols, int32_t *row, int nrows)
{
	coll_clear(&t->c);
	free(t->col);
	free(t->row);
	t->col = col, t->ncols = ncols, t->row = row, t->nrows = nrows;
	for (int r = 0; r < nrows; r++)
		for (int c = 0; c < ncols; c++)
			cell_add(t, c, r, c + 1, r + 1);
}

static HRESULT cells_SetGrid(TableCells *t, int32_t cols, int32_t rows)
{
	IPRORECT b = zone_bounds(t->zone);
	int32_t *col, *row;
	if (cols <= 0 || rows <= 0)
		return IPRO_E_PARAMETER;
	col = malloc(cols * sizeof(int32_t)), row = malloc(rows * sizeof(int32_t));
	for (int i = 0; i < cols; i++)
		col[i] = (b.right - b.left) * (i + 1) / cols - (b.right - b.left) * i / cols;
	for (int i = 0; i < rows; i++)
		row[i] = (b.bottom - b.top) * (i + 1) / rows - (b.bottom - b.top) * i / rows;
	grid(t, col, cols, row, rows);
	return S_OK;
}

/* the grid from the page image: columns and rows split where a blank band of at least 12 pixels runs across */
static int bands(const int32_t *ink, int n, int32_t **sizes)
{
	int count = 0, start = 0, blank = 0;
	*sizes = malloc((n + 1) * sizeof(int32_t));
	for (int i = 0; i <= n; i++) {
		if (i < n && ink[i] == 0) {
			blank++;
			continue;
		}
		if (blank >= 12 && i - blank > start && i < n) {
			(*sizes)[count++] = i - blank / 2 - start;
			start = i - blank / 2;
		}
		blank = 0;
	}
	(*sizes)[count++] = n - start;
	return count;
}

static HRESULT cells_LocateCells(TableCells *t)
{
	IPRORECT b = zone_bounds(t->zone);
	Page *p = t->zone->page;
	PIX *bw, *area;
	BOX *box;
	int w = b.right - b.left, h = b.bottom - b.top, ncols, nrows;
	int32_t *cx, *cy, *col, *row;
	if (!p || w <= 0 || h <= 0)
		return IPRO_E_PARAMETER;
	bw = pixConvertTo1(p->pix, 128);
	box = boxCreate(b.left, b.top, w, h);
	area = pixClipRectangle(bw, box, NULL);
	cx = calloc(w, sizeof(int32_t)), cy = calloc(h, sizeof(int32_t));
	for (int y = 0; area && y < pixGetHeight(area); y++)
		for (int x = 0; x < pixGetWidth(area); x++) {
			l_uint32 v = 0;
			pixGetPixel(area, x, y, &v);
			cx[x] += v, cy[y] += v;
		}
	ncols = bands(cx, w, &col);
	nrows = bands(cy, h, &row);
	grid(t, col, ncols, row, nrows);
	free(cx);
	free(cy);
	pixDestroy(&area);
	pixDestroy(&bw);
	boxDestroy(&box);
	return S_OK;
}

static HRESULT size_get(int32_t *sizes, int n, int32_t i, int32_t *v)
{
	if (!v)
		return E_POINTER;
	if (i < 0 || i >= n)
		return IPRO_E_NOT_FOUND;
	*v = sizes[i];
	return S_OK;
}

static HRESULT size_set(int32_t *sizes, int n, int32_t i, int32_t v)
{
	if (i < 0 || i >= n - 1 || v <= 0 || v >= sizes[i] + sizes[i + 1])
		return IPRO_E_PARAMETER;
	sizes[i + 1] += sizes[i] - v;   /* the next one gives or takes: the table keeps its size */
	sizes[i] = v;
	return S_OK;
}

static HRESULT cells_GetColumnWidth(TableCells *t, int32_t i, int32_t *v)
{
	return size_get(t->col, t->ncols, i, v);
}

static HRESULT cells_SetColumnWidth(TableCells *t, int32_t i, int32_t v)
{
	return size_set(t->col, t->ncols, i, v);
}

static HRESULT cells_GetRowHeight(TableCells *t, int32_t i, int32_t *v)
{
	return size_get(t->row, t->nrows, i, v);
}

static HRESULT cells_SetRowHeight(TableCells *t, int32_t i, int32_t v)
{
	return size_set(t->row, t->nrows, i, v);
}

static TableCell *cell_at(TableCells *t, int32_t c, int32_t r)
{
	for (int i = 0; i < t->c.count; i++) {
		TableCell *x = (TableCell *)t->c.items[i];
		if (c >= x->c0 && c < x->c1 && r >= x->r0 && r < x->r1)
			return x;
	}
	return NULL;
}

/* merges the cells from start to end along a row (by_rows 0) or a column (by_rows 1), -1: each, into the first */
static HRESULT cells_merge(TableCells *t, int32_t start, int32_t end, int32_t line, int by_rows)
{
	TableCell *first;
	if (line < 0) {
		HRESULT hr = S_OK;
		for (int32_t k = 0; hr >= 0 && k < (by_rows ? t->ncols : t->nrows); k++)
			hr = cells_merge(t, start, end, k, by_rows);
		return hr;
	}
	first = by_rows ? cell_at(t, line, start) : cell_at(t, start, line);
	if (!first || end <= start || end >= (by_rows ? t->nrows : t->ncols))
		return IPRO_E_PARAMETER;
	for (int32_t k = start + 1; k <= end; k++) {
		TableCell *x = by_rows ? cell_at(t, line, k) : cell_at(t, k, line);
		if (x && x != first) {
			first->c0 = x->c0 < first->c0 ? x->c0 : first->c0;
			first->r0 = x->r0 < first->r0 ? x->r0 : first->r0;
			first->c1 = x->c1 > first->c1 ? x->c1 : first->c1;
			first->r1 = x->r1 > first->r1 ? x->r1 : first->r1;
			x->t = NULL;
			coll_remove_at(&t->c, coll_index_of(&t->c, &x->base));
		}
	}
	return S_OK;
}

static HRESULT cells_MergeColumns(TableCells *t, int32_t start, int32_t end, int32_t row)
{
	return cells_merge(t, start, end, row, 0);
}

static HRESULT cells_MergeRows(TableCells *t, int32_t start, int32_t end, int32_t column)
{
	return cells_merge(t, start, end, column, 1);
}

/* splits grid column (or row) i at a position inside it (-1: its middle): a new grid line that cells crossing it span */
static HRESULT cells_split(TableCells *t, int32_t i, int32_t pos, int by_rows)
{
	int32_t **sizes = by_rows ? &t->row : &t->col, *n = by_rows ? &t->nrows : &t->ncols;
	if (pos < 0 && i >= 0 && i < *n)
		pos = (*sizes)[i] / 2;
	if (i < 0 || i >= *n || pos <= 0 || pos >= (*sizes)[i])
		return IPRO_E_PARAMETER;
	*sizes = realloc(*sizes, (*n + 1) * sizeof(int32_t));
	memmove(&(*sizes)[i + 2], &(*sizes)[i + 1], (*n - i - 1) * sizeof(int32_t));
	(*sizes)[i + 1] = (*sizes)[i] - pos;
	(*sizes)[i] = pos;
	(*n)++;
	for (int k = 0, m = t->c.count; k < m; k++) {
		TableCell *x = (TableCell *)t->c.items[k];
		int32_t *a = by_rows ? &x->r0 : &x->c0, *b = by_rows ? &x->r1 : &x->c1;
		if (*a > i)
			(*a)++;
		if (*b > i)
			(*b)++;
		if (*a == i && *b == i + 2) {     /* the split one: now two cells */
			*b = i + 1;
			if (by_rows)
				cell_add(t, x->c0, i + 1, x->c1, i + 2);
			else
				cell_add(t, i + 1, x->r0, i + 2, x->r1);
		}
	}
	return S_OK;
}

static HRESULT cells_SplitColumn(TableCells *t, int32_t column, int32_t position, int32_t row)
{
	return cells_split(t, column, position, 0);
}

static HRESULT cells_SplitRow(TableCells *t, int32_t row, int32_t position, int32_t column)
{
	return cells_split(t, row, position, 1);
}

GET_SET_SLOTS(cells, TableCells, TableBorder, int32_t, table_border)
GET_SET_SLOTS(cells, TableCells, CellBorder, int32_t, cell_border)

static HRESULT cells_GetColumnCount(TableCells *t, int32_t *v)
{
	return size_get(&t->ncols, 1, 0, v);
}

static HRESULT cells_GetRowCount(TableCells *t, int32_t *v)
{
	return size_get(&t->nrows, 1, 0, v);
}

static HRESULT cells_GetEngine(TableCells *t, void **v)
{
	return zone_GetEngine(t->zone, v);
}

static HRESULT cells_GetDocument(TableCells *t, void **v)
{
	return zone_GetDocument(t->zone, v);
}

VTABLE(cells_vtbl, 21)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, cells_GetEngine)
	SLOT(4, cells_GetDocument) SLOT(5, cells_LocateCells) SLOT(6, cells_SetGrid) SLOT(7, cells_GetColumnWidth)
	SLOT(8, cells_SetColumnWidth) SLOT(9, cells_GetRowHeight) SLOT(10, cells_SetRowHeight)
	SLOT(11, cells_MergeColumns) SLOT(12, cells_MergeRows) SLOT(13, cells_SplitColumn) SLOT(14, cells_SplitRow)
	SLOT(15, cells_GetTableBorder) SLOT(16, cells_SetTableBorder) SLOT(17, cells_GetCellBorder)
	SLOT(18, cells_SetCellBorder) SLOT(19, cells_GetColumnCount) SLOT(20, cells_GetRowCount)
VTABLE_END
static const ClassInfo cells_class = { "TableCells", cells_vtbl, 21, cells_destroy, { NULL } };

Object *table_cells_new(Zone *z)
{
	TableCells *t = obj_new_owned(sizeof(TableCells), &cells_class, &z->base);
	t->zone = z;
	t->table_border = t->cell_border = CB_AUTO;
	cells_SetGrid(t, 1, 1);
	return &t->c.base;
}

static HRESULT cell_GetEngine(TableCell *c, void **v)
{
	return c->t ? zone_GetEngine(c->t->zone, v) : obj_out(NULL, v);
}

static HRESULT cell_GetDocument(TableCell *c, void **v)
{
	return c->t ? zone_GetDocument(c->t->zone, v) : obj_out(NULL, v);
}

static HRESULT cell_Rect(TableCell *c, int32_t mapping, IPRORECT *v)
{
	IPRORECT b;
	if (!v)
		return E_POINTER;
	if (!c->t)
		return IPRO_E_NOT_FOUND;
	if (mapping == CM_GRIDS) {
		*v = (IPRORECT){ c->c0, c->r0, c->c1, c->r1 };
		return S_OK;
	}
	b = zone_bounds(c->t->zone);
	*v = (IPRORECT){ b.left, b.top, b.left, b.top };
	for (int i = 0; i < c->c1; i++)
		v->left += i < c->c0 ? c->t->col[i] : 0, v->right += c->t->col[i];
	for (int i = 0; i < c->r1; i++)
		v->top += i < c->r0 ? c->t->row[i] : 0, v->bottom += c->t->row[i];
	return S_OK;
}

GET_SET_SLOTS(cell, TableCell, Type, int32_t, type)

VTABLE(cell_vtbl, 5)
	SLOT(0, cell_GetEngine) SLOT(1, cell_GetDocument) SLOT(2, cell_Rect) SLOT(3, cell_GetType) SLOT(4, cell_SetType)
VTABLE_END
static const ClassInfo cell_class = { "TableCell", cell_vtbl, 5, NULL, { NULL } };
