/* Stand-in for the native IproPlus engine: image files and images: ImageFiles, ImageFile,
 * ImageInfo, Image (a page's image operations), MemoryBitmaps, MemoryBitmap, RemovedLines, RemovedLine.
 * Images are read, changed and written with Debian's leptonica. */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include "page.h"

__attribute__((constructor)) static void images_quiet(void)
{
	setMsgSeverity(L_SEVERITY_ERROR);   /* leptonica's notes on stderr would reach the callers' consoles */
}

/* ---- formats ---- */

int imf_to_iff(int32_t imf)
{
	switch (imf) {
	case FF_TIFNO: return IFF_TIFF;
	case FF_TIFPB: return IFF_TIFF_PACKBITS;
	case FF_TIFLZW: return IFF_TIFF_LZW;
	case FF_TIFG31: case FF_TIFG32: return IFF_TIFF_G3;
	case FF_TIFG4: return IFF_TIFF_G4;
	case FF_BMP: return IFF_BMP;
	case FF_PNG: return IFF_PNG;
	case FF_JPG: return IFF_JFIF_JPEG;
	case FF_GIF: return IFF_GIF;
	default: return IFF_UNKNOWN;
	}
}

int32_t iff_to_imf(int iff)
{
	switch (iff) {
	case IFF_TIFF: case IFF_TIFF_RLE: case IFF_TIFF_ZIP: case IFF_TIFF_JPEG: return FF_TIFNO;
	case IFF_TIFF_PACKBITS: return FF_TIFPB;
	case IFF_TIFF_LZW: return FF_TIFLZW;
	case IFF_TIFF_G3: return FF_TIFG31;
	case IFF_TIFF_G4: return FF_TIFG4;
	case IFF_BMP: return FF_BMP;
	case IFF_PNG: return FF_PNG;
	case IFF_JFIF_JPEG: return FF_JPG;
	case IFF_GIF: return FF_GIF;
	default: return -1;
	}
}

static int is_tiff(int iff)
{
	return iff == IFF_TIFF || iff == IFF_TIFF_LZW || iff == IFF_TIFF_G4 || iff == IFF_TIFF_G3 || iff == IFF_TIFF_ZIP
		|| iff == IFF_TIFF_PACKBITS || iff == IFF_TIFF_RLE || iff == IFF_TIFF_JPEG;
}

int is_tiff_format(int32_t imf)
{
	return is_tiff(imf_to_iff(imf));
}

/* a PIX in a form the format takes: G4 wants 1 bpp, JPEG 8 or 32 bpp without a colour map */
static PIX *pix_for(PIX *pix, int iff)
{
	if (iff == IFF_TIFF_G4 || iff == IFF_TIFF_G3)
		return pixGetDepth(pix) == 1 ? pixClone(pix) : pixConvertTo1(pix, 128);
	if (iff == IFF_JFIF_JPEG && (pixGetColormap(pix) || (pixGetDepth(pix) != 8 && pixGetDepth(pix) != 32)))
		return pixConvertTo8(pix, 0);
	return pixClone(pix);
}

HRESULT pix_save(PIX *pix, const char *file, int32_t imf, int append)
{
	int iff = imf_to_iff(imf), rc;
	PIX *out;
	if (imf == FF_PDF) {
		if (append)
			return IPRO_E_PARAMETER;
		return pixConvertToPdf(pix, L_DEFAULT_ENCODE, 0, file, 0, 0, pixGetXRes(pix), NULL, NULL, 0) ? IPRO_E_FILE
			: S_OK;
	}
	if (iff == IFF_UNKNOWN || (append && !is_tiff(iff)))
		return IPRO_E_PARAMETER;
	out = pix_for(pix, iff);
	rc = is_tiff(iff) ? pixWriteTiff(file, out, iff, append ? "a" : "w") : pixWrite(file, out, iff);
	pixDestroy(&out);
	return rc ? IPRO_E_FILE : S_OK;
}

static int white_of(PIX *pix)
{
	return pixGetDepth(pix) == 1 ? 0 : pixGetDepth(pix) == 32 ? 0xffffff00 : (1 << pixGetDepth(pix)) - 1;
}

static BOX *box_of(PIX *pix, const IPRORECT *r)
{
	if (!r || (r->left == 0 && r->top == 0 && r->right == 0 && r->bottom == 0))
		return boxCreate(0, 0, pixGetWidth(pix), pixGetHeight(pix));
	return boxCreate(r->left, r->top, r->right - r->left, r->bottom - r->top);
}

/* ---- the image operations, each a new PIX from the old (NULL: can't) ---- */

/* the turn (ROT_NO ... ROT_LEFT) that brings the page's text upright */
static int32_t upright_turn(PIX *pix)
{
	l_float32 up = 0, left = 0;
	l_int32 orient = L_TEXT_ORIENT_UP;
	PIX *bw = pixConvertTo1(pix, 128);
	if (bw && pixOrientDetect(bw, &up, &left, 0, 0) == 0)
		makeOrientDecision(up, left, 0, 0, &orient, 0);
	pixDestroy(&bw);
	return orient == L_TEXT_ORIENT_LEFT ? ROT_RIGHT : orient == L_TEXT_ORIENT_DOWN ? ROT_DOWN
		: orient == L_TEXT_ORIENT_RIGHT ? ROT_LEFT : ROT_NO;
}

static PIX *op_rotate(PIX *pix, int32_t rotation)
{
	if (rotation == ROT_AUTO)
		rotation = upright_turn(pix);
	return rotation >= ROT_NO && rotation <= ROT_LEFT ? pixRotateOrth(pix, rotation) : NULL;
}

static PIX *op_convert2bw(PIX *pix, int32_t conversion, int32_t brightness, int32_t threshold)
{
	if (conversion == CNV_NO)
		return pixClone(pix);
	if (conversion == CNV_GRAY)
		return pixConvertTo8(pix, 0);
	if (threshold <= 0 || threshold > 255)
		threshold = 128 + (brightness > 0 && brightness <= 100 ? (brightness - 50) * 2 : 0);
	return pixConvertTo1(pix, threshold);
}

static PIX *op_convert(PIX *pix, int32_t bpp)
{
	switch (bpp) {
	case 1: return pixConvertTo1(pix, 128);
	case 8: return pixConvertTo8(pix, 0);
	case 24: case 32: return pixConvertTo32(pix);
	default: return NULL;
	}
}

static PIX *op_invert(PIX *pix, const IPRORECT *r)
{
	PIX *out = pixCopy(NULL, pix);
	BOX *b = box_of(pix, r);
	pixRasterop(out, b->x, b->y, b->w, b->h, PIX_NOT(PIX_DST), NULL, 0, 0);
	boxDestroy(&b);
	return out;
}

/* an OLE_COLOR (0x00bbggrr) as a pixel value of the PIX's depth */
static l_uint32 pixel_of(PIX *pix, uint32_t color)
{
	int red = color & 0xff, green = (color >> 8) & 0xff, blue = (color >> 16) & 0xff, lum = (red + green + blue) / 3;
	l_uint32 val = pixGetDepth(pix) == 1 ? lum < 128 : (l_uint32)lum;
	if (pixGetDepth(pix) == 32)
		composeRGBPixel(red, green, blue, &val);
	return val;
}

static PIX *op_fill(PIX *pix, const IPRORECT *r, uint32_t color)
{
	PIX *out = pixCopy(NULL, pix);
	BOX *b = box_of(pix, r);
	pixSetInRectArbitrary(out, b, pixel_of(out, color));
	boxDestroy(&b);
	return out;
}

/* a palette: its colours as OLE_COLORs; empty without one */
static void palette_of(PIX *pix, VARIANT *v)
{
	PIXCMAP *cmap = pixGetColormap(pix);
	memset(v, 0, sizeof *v);
	if (!cmap)
		return;
	v->vt = VT_ARRAY | VT_UI4;
	v->parray = SafeArrayCreateVector(VT_UI4, 0, pixcmapGetCount(cmap));
	for (int k = 0; k < pixcmapGetCount(cmap); k++) {
		l_int32 r, g, b;
		pixcmapGetColor(cmap, k, &r, &g, &b);
		((uint32_t *)v->parray->pvData)[k] = r | g << 8 | b << 16;
	}
}

/* boxes as a SAFEARRAY(VT_RECORD) of IPRORECT */
static RecordInfo rect_record = RECORD_INFO("8C1E5F3A-2B6D-4E97-A0C4-7D3B9E2F1A58", IPRORECT);

static SAFEARRAY *rects_of(BOXA *boxes)
{
	SAFEARRAY *sa = record_array(&rect_record, boxaGetCount(boxes));
	for (int k = 0; k < boxaGetCount(boxes); k++) {
		l_int32 x, y, w, h;
		boxaGetBoxGeometry(boxes, k, &x, &y, &w, &h);
		((IPRORECT *)sa->pvData)[k] = (IPRORECT){ x, y, x + w, y + h };
	}
	return sa;
}

/* DetectSkew: the slope (see op_deskew) and the turn that Rotate(ROT_AUTO) would make */
static HRESULT detect_skew(PIX *pix, int32_t *slope, int32_t *rotation)
{
	l_float32 angle = 0, conf = 0;
	PIX *bw = pixConvertTo1(pix, 128);
	if (!bw || pixFindSkew(bw, &angle, &conf) != 0 || conf < 2.5)
		angle = 0;
	pixDestroy(&bw);
	*slope = -(int32_t)lround(tan(angle * M_PI / 180) * 1000);  /* leptonica's angle turns the page straight */
	*rotation = upright_turn(pix);
	return S_OK;
}

/* Slope: the vertical run in pixels over 1000 horizontal pixels */
static PIX *op_deskew(PIX *pix, int32_t slope)
{
	return pixRotate(pix, -atan(slope / 1000.0), L_ROTATE_AREA_MAP, L_BRING_IN_WHITE, 0, 0);
}

static PIX *op_despeckle(PIX *pix, int32_t size)
{
	if (size < 2)
		size = 3;
	if (pixGetDepth(pix) == 1)
		return pixSelectBySize(pix, size, size, 8, L_SELECT_IF_EITHER, L_SELECT_IF_GTE, NULL);
	if (pixGetDepth(pix) == 8 && !pixGetColormap(pix))
		return pixMedianFilter(pix, size, size);
	return NULL;
}

static PIX *op_morph(PIX *pix, int dilate)
{
	/* on a page the text is the black foreground: eroding thins it, dilating thickens it */
	if (pixGetDepth(pix) == 1)
		return dilate ? pixDilateBrick(NULL, pix, 3, 3) : pixErodeBrick(NULL, pix, 3, 3);
	if (pixGetDepth(pix) == 8 && !pixGetColormap(pix))
		return dilate ? pixErodeGray(pix, 3, 3) : pixDilateGray(pix, 3, 3);
	return NULL;
}

static PIX *op_remove_borders(PIX *pix, int32_t width)
{
	PIX *out = pixCopy(NULL, pix);
	pixSetBorderVal(out, width, width, width, width, white_of(out));
	return out;
}

static PIX *op_autocrop(PIX *pix, int32_t lr, int32_t tb)
{
	PIX *bw = pixConvertTo1(pix, 128), *out = NULL;
	BOX *fg = NULL, *b;
	if (bw && pixClipToForeground(bw, NULL, &fg) == 0 && fg) {
		b = boxCreate(fg->x - lr, fg->y - tb, fg->w + 2 * lr, fg->h + 2 * tb);
		out = pixClipRectangle(pix, b, NULL);
		boxDestroy(&b);
	}
	boxDestroy(&fg);
	pixDestroy(&bw);
	return out ? out : pixClone(pix);
}

static PIX *op_transform(PIX *pix, int32_t bpp, const IPROSIZE *size)
{
	PIX *scaled = size && size->cx > 0 && size->cy > 0 ? pixScaleToSize(pix, size->cx, size->cy) : pixClone(pix);
	PIX *out = bpp > 0 && bpp != pixGetDepth(scaled) ? op_convert(scaled, bpp) : pixClone(scaled);
	if (out)
		pixCopyResolution(out, pix);
	pixDestroy(&scaled);
	return out;
}

static int is_blank(PIX *pix)
{
	l_int32 count = 0;
	PIX *bw = pixConvertTo1(pix, 128);
	pixCountPixels(bw, &count, NULL);
	pixDestroy(&bw);
	return count < pixGetWidth(pix) * pixGetHeight(pix) / 2000 + 1;
}

/* ---- ImageInfo ---- */

typedef struct {
	Object base;
	int32_t width, height, dpix, dpiy, bpp;
} ImageInfo;

GET_SET_SLOTS(info, ImageInfo, Width, int32_t, width)
GET_SET_SLOTS(info, ImageInfo, Height, int32_t, height)
GET_SET_SLOTS(info, ImageInfo, DPIX, int32_t, dpix)
GET_SET_SLOTS(info, ImageInfo, DPIY, int32_t, dpiy)
GET_SET_SLOTS(info, ImageInfo, BitsPerPixel, int32_t, bpp)
GET_SLOT(info, ImageInfo, BytesPerLine, int32_t, (o->width * o->bpp + 31) / 32 * 4)

VTABLE(info_vtbl, 11)
	SLOT(0, info_GetWidth) SLOT(1, info_SetWidth) SLOT(2, info_GetHeight) SLOT(3, info_SetHeight)
	SLOT(4, info_GetDPIX) SLOT(5, info_SetDPIX) SLOT(6, info_GetDPIY) SLOT(7, info_SetDPIY)
	SLOT(8, info_GetBytesPerLine) SLOT(9, info_GetBitsPerPixel) SLOT(10, info_SetBitsPerPixel)
VTABLE_END
static const ClassInfo info_class = { "ImageInfo", info_vtbl, 11, NULL, { NULL } };

Object *image_info_new(void)
{
	return obj_new(sizeof(ImageInfo), &info_class);
}

Object *image_info_of(PIX *pix)
{
	ImageInfo *i = (ImageInfo *)image_info_new();
	i->width = pixGetWidth(pix), i->height = pixGetHeight(pix);
	i->dpix = pixGetXRes(pix), i->dpiy = pixGetYRes(pix);
	i->bpp = pixGetDepth(pix) == 32 ? 24 : pixGetDepth(pix);
	return &i->base;
}

static ImageInfo *info_of(Object *o)
{
	return o && o->cls == &info_class ? (ImageInfo *)o : NULL;
}

PIX *image_info_pix(Object *o)
{
	ImageInfo *i = info_of(o);
	PIX *pix;
	if (!i || i->width <= 0 || i->height <= 0 || !(pix = pixCreate(i->width, i->height, i->bpp == 24 ? 32 : i->bpp)))
		return NULL;
	pixSetResolution(pix, i->dpix, i->dpiy);
	pixSetAllArbitrary(pix, white_of(pix));
	return pix;
}

/* ---- MemoryBitmap: rows of BytesPerLine bytes, top row first; 1 bpp has black as 1, 24 bpp is B, G, R ---- */

typedef struct {
	Object base;
	int32_t unique_id;
	char *name;
	PIX *pix;
	VARIANT bytes;       /* the bytes as they came, handed back as they are */
} MemoryBitmap;

static const ClassInfo bitmap_class;

static void bitmap_destroy(Object *o)
{
	MemoryBitmap *b = (MemoryBitmap *)o;
	free(b->name);
	pixDestroy(&b->pix);
	VariantClear(&b->bytes);
}

static PIX *pix_from_bytes(ImageInfo *i, const VARIANT *v)
{
	int32_t bpl, depth = i->bpp == 24 ? 32 : i->bpp;
	const uint8_t *data;
	PIX *pix;
	if (v->vt != (VT_ARRAY | VT_UI1) || (i->bpp != 1 && i->bpp != 8 && i->bpp != 24 && i->bpp != 32))
		return NULL;
	info_GetBytesPerLine(i, &bpl);
	if ((int64_t)v->parray->rgsabound[0].cElements < (int64_t)bpl * i->height || !(pix = pixCreate(i->width, i->height, depth)))
		return NULL;
	data = v->parray->pvData;
	pixSetResolution(pix, i->dpix, i->dpiy);
	for (int y = 0; y < i->height; y++) {
		const uint8_t *row = data + (size_t)y * bpl;
		for (int x = 0; x < i->width; x++)
			if (i->bpp == 1)
				pixSetPixel(pix, x, y, (row[x / 8] >> (7 - x % 8)) & 1);
			else if (i->bpp == 8)
				pixSetPixel(pix, x, y, row[x]);
			else {
				const uint8_t *px = row + x * (i->bpp / 8);
				l_uint32 val;
				composeRGBPixel(px[2], px[1], px[0], &val);
				pixSetPixel(pix, x, y, val);
			}
	}
	return pix;
}

static void bytes_from_pix(PIX *pix, VARIANT *v)
{
	ImageInfo *i = (ImageInfo *)image_info_of(pix);
	int32_t bpl;
	uint8_t *data;
	info_GetBytesPerLine(i, &bpl);
	v->vt = VT_ARRAY | VT_UI1;
	v->parray = SafeArrayCreateVector(VT_UI1, 0, bpl * i->height);
	data = v->parray->pvData;
	for (int y = 0; y < i->height; y++)
		for (int x = 0; x < i->width; x++) {
			l_uint32 val = 0;
			l_int32 r, g, b;
			uint8_t *row = data + (size_t)y * bpl;
			pixGetPixel(pix, x, y, &val);
			if (i->bpp == 1)
				row[x / 8] |= (uint8_t)(val << (7 - x % 8));
			else if (i->bpp == 8)
				row[x] = (uint8_t)val;
			else {
				extractRGBValues(val, &r, &g, &b);
				row[3 * x] = (uint8_t)b, row[3 * x + 1] = (uint8_t)g, row[3 * x + 2] = (uint8_t)r;
			}
		}
	obj_Release(&i->base);
}

static PIX *pix_plain(PIX *pix)
{
	return pixGetColormap(pix) ? pixRemoveColormap(pix, REMOVE_CMAP_BASED_ON_SRC)
		: pixGetDepth(pix) == 1 || pixGetDepth(pix) == 8 || pixGetDepth(pix) == 32 ? pixClone(pix)
		: pixConvertTo8(pix, 0);
}

Object *memory_bitmap_new(PIX *pix)
{
	MemoryBitmap *b = obj_new(sizeof(MemoryBitmap), &bitmap_class);
	b->unique_id = next_unique_id();
	b->name = str_dup("");
	b->pix = pix_plain(pix);
	return &b->base;
}

PIX *memory_bitmap_pix(Object *o)
{
	return o && o->cls == &bitmap_class ? ((MemoryBitmap *)o)->pix : NULL;
}

static HRESULT bitmap_put(MemoryBitmap *b, Object *info, VARIANT *bytes)
{
	PIX *pix = info_of(info) ? pix_from_bytes(info_of(info), bytes) : NULL;
	if (!pix)
		return IPRO_E_PARAMETER;
	pixDestroy(&b->pix);
	b->pix = pix;
	VariantClear(&b->bytes);
	VariantCopy(&b->bytes, bytes);
	return S_OK;
}

static HRESULT bitmap_SetName(MemoryBitmap *b, BSTR v)
{
	free(b->name);
	b->name = str_of(v);
	return S_OK;
}

GET_STR_SLOT(bitmap, MemoryBitmap, Name, o->name)
GET_OBJ_SLOT(bitmap, MemoryBitmap, Engine, o->base.owner)

static HRESULT bitmap_GetBitmap(MemoryBitmap *b, VARIANT *bytes, void **info, VARIANT *palette)
{
	if (!bytes || !info || !palette)
		return E_POINTER;
	memset(bytes, 0, sizeof *bytes);
	memset(palette, 0, sizeof *palette);
	if (b->bytes.vt != VT_EMPTY)
		VariantCopy(bytes, &b->bytes);
	else
		bytes_from_pix(b->pix, bytes);
	*info = image_info_of(b->pix);
	return S_OK;
}

static HRESULT bitmap_PutBitmap(MemoryBitmap *b, Object *info, VARIANT bytes, VARIANT palette)
{
	return bitmap_put(b, info, &bytes);
}

GET_SLOT(bitmap, MemoryBitmap, Paletted, VARIANT_BOOL, VARIANT_FALSE)
GET_SLOT(bitmap, MemoryBitmap, UniqueID, int32_t, o->unique_id)

VTABLE(bitmap_vtbl, 7)
	SLOT(0, bitmap_SetName) SLOT(1, bitmap_GetName) SLOT(2, bitmap_GetEngine) SLOT(3, bitmap_GetBitmap)
	SLOT(4, bitmap_PutBitmap) SLOT(5, bitmap_GetPaletted) SLOT(6, bitmap_GetUniqueID)
VTABLE_END
static const ClassInfo bitmap_class = { "MemoryBitmap", bitmap_vtbl, 7, bitmap_destroy, { NULL } };

static const char *bitmap_name(Object *o)
{
	return ((MemoryBitmap *)o)->name;
}

static HRESULT bitmaps_Add(Collection *c, Object *info, VARIANT bytes, VARIANT palette, void **out)
{
	MemoryBitmap b0 = { .bytes = { .vt = VT_EMPTY } }, *b;
	HRESULT hr = bitmap_put(&b0, info, &bytes);
	if (hr < 0)
		return hr;
	b = obj_new_owned(sizeof(MemoryBitmap), &bitmap_class, &c->base);
	b->unique_id = next_unique_id();
	b->name = str_printf("Bitmap %d", b->unique_id);
	b->pix = b0.pix;
	b->bytes = b0.bytes;
	coll_add(c, &b->base);
	return obj_out(&b->base, out);
}

static HRESULT coll_Remove(Collection *c, VARIANT item)
{
	int i = coll_find(c, &item, c->count ? c->items[0]->cls : NULL);
	if (i < 0)
		return IPRO_E_NOT_FOUND;
	coll_remove_at(c, i);
	return S_OK;
}

static HRESULT coll_RemoveAll(Collection *c)
{
	coll_clear(c);
	return S_OK;
}

VTABLE(bitmaps_vtbl, 7)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, bitmaps_Add) SLOT(5, coll_Remove) SLOT(6, coll_RemoveAll)
VTABLE_END
static const ClassInfo bitmaps_class = { "MemoryBitmaps", bitmaps_vtbl, 7, coll_destroy, { NULL } };

Object *memory_bitmaps_new(Object *engine)
{
	Collection *c = obj_new_owned(sizeof(Collection), &bitmaps_class, engine);
	c->engine = engine;
	c->name_of = bitmap_name;
	return &c->base;
}

/* ---- RemovedLines: the long straight strokes found and whitened in an image ---- */

typedef struct {
	Object base;
	int32_t x0, y0, x1, y1, width;
	VARIANT_BOOL vertical;
} RemovedLine;

GET_SLOT(line, RemovedLine, StartX, int32_t, o->x0)
GET_SLOT(line, RemovedLine, StartY, int32_t, o->y0)
GET_SLOT(line, RemovedLine, EndX, int32_t, o->x1)
GET_SLOT(line, RemovedLine, EndY, int32_t, o->y1)
GET_SLOT(line, RemovedLine, Width, int32_t, o->width)
GET_SLOT(line, RemovedLine, Vertical, VARIANT_BOOL, o->vertical)

VTABLE(line_vtbl, 6)
	SLOT(0, line_GetStartX) SLOT(1, line_GetStartY) SLOT(2, line_GetEndX) SLOT(3, line_GetEndY)
	SLOT(4, line_GetWidth) SLOT(5, line_GetVertical)
VTABLE_END
static const ClassInfo line_class = { "RemovedLine", line_vtbl, 6, NULL, { NULL } };

VTABLE(lines_vtbl, 3)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count)
VTABLE_END
static const ClassInfo lines_class = { "RemovedLines", lines_vtbl, 3, coll_destroy, { NULL } };

Object *removed_lines_new(Page *p, PIX *pix, IPRORECT *r)
{
	Collection *c = obj_new(sizeof(Collection), &lines_class);
	PIX *bw = pixConvertTo1(pix, 128);
	BOX *area = box_of(pix, r);
	int len = pixGetWidth(pix) / 5 > 40 ? pixGetWidth(pix) / 5 : 40;
	for (int vertical = 0; bw && vertical < 2; vertical++) {
		PIX *mask = vertical ? pixOpenBrick(NULL, bw, 1, len) : pixOpenBrick(NULL, bw, len, 1);
		BOXA *boxes = pixConnComp(mask, NULL, 8);
		for (int i = 0; i < boxaGetCount(boxes); i++) {
			BOX *b = boxaGetBox(boxes, i, L_CLONE);
			l_int32 inside = 0;
			boxContains(area, b, &inside);
			if (inside) {
				RemovedLine *l = obj_new_owned(sizeof(RemovedLine), &line_class, &c->base);
				l->vertical = vertical ? VARIANT_TRUE : VARIANT_FALSE;
				l->x0 = b->x, l->y0 = b->y;
				l->x1 = vertical ? b->x : b->x + b->w - 1;
				l->y1 = vertical ? b->y + b->h - 1 : b->y;
				l->width = vertical ? b->w : b->h;
				pixSetInRectArbitrary(pix, b, white_of(pix));
				coll_add(c, &l->base);
			}
			boxDestroy(&b);
		}
		boxaDestroy(&boxes);
		pixDestroy(&mask);
	}
	boxDestroy(&area);
	pixDestroy(&bw);
	(void)p;
	return &c->base;
}

/* ---- Image: a page's image ---- */

typedef struct {
	Object base;
	Page *page;
} Image;

static const ClassInfo image_class;

static void image_destroy(Object *o)
{
	obj_Release(&((Image *)o)->page->base);
}

Object *image_new(Page *p)
{
	Image *i = obj_new(sizeof(Image), &image_class);
	obj_AddRef(&p->base);
	i->page = p;
	return &i->base;
}

/* the page's image of an IMAGEINDEX, a new reference */
static PIX *image_pix(Image *i, int32_t which)
{
	PIX *pix = i->page->pix;
	switch (which) {
	case II_ORIGINAL: return pixClone(i->page->original ? i->page->original : pix);
	case II_BW: return pixGetDepth(pix) == 1 ? pixClone(pix) : pixConvertTo1(pix, 128);
	case II_THUMBNAIL: return pixScaleToSize(pix, 100, 0);
	default: return pixClone(pix);
	}
}

static HRESULT image_set(Image *i, PIX *pix)
{
	if (!pix)
		return IPRO_E_PARAMETER;
	if (pixGetXRes(pix) == 0)
		pixCopyResolution(pix, i->page->pix);
	page_set_image(i->page, pix);
	return S_OK;
}

static HRESULT image_ImageInfo(Image *i, int32_t which, void **v)
{
	PIX *pix = image_pix(i, which);
	if (!v)
		return E_POINTER;
	*v = image_info_of(pix);
	pixDestroy(&pix);
	return S_OK;
}

static HRESULT image_Paletted(Image *i, int32_t which, VARIANT_BOOL *v)
{
	PIX *pix = image_pix(i, which);
	if (!v)
		return E_POINTER;
	*v = pixGetColormap(pix) ? VARIANT_TRUE : VARIANT_FALSE;
	pixDestroy(&pix);
	return S_OK;
}

static HRESULT image_Palette(Image *i, int32_t which, VARIANT *v)
{
	PIX *pix;
	if (!v)
		return E_POINTER;
	pix = image_pix(i, which);
	palette_of(pix, v);
	pixDestroy(&pix);
	return S_OK;
}

GET_OBJ_SLOT(image, Image, Engine, page_engine(o->page))
GET_OBJ_SLOT(image, Image, Document, (Object *)o->page->doc)

static HRESULT image_SetResolution(Image *i, IPROSIZE dpi)
{
	pixSetResolution(i->page->pix, dpi.cx, dpi.cy);
	return S_OK;
}

static HRESULT image_MatchFileFormat(Image *i, int32_t format, VARIANT_BOOL *v)
{
	int d = pixGetDepth(i->page->pix);
	if (!v)
		return E_POINTER;
	*v = format < 0 || format >= FF_SIZE || ((format == FF_TIFG4 || format == FF_TIFG31 || format == FF_TIFG32) && d != 1)
		|| (format == FF_JPG && d != 8 && d != 32) ? VARIANT_FALSE : VARIANT_TRUE;
	return S_OK;
}

static HRESULT image_GetToMemory(Image *i, int32_t which, IPRORECT *r, void **v)
{
	PIX *pix = image_pix(i, which);
	BOX *b = box_of(pix, r);
	PIX *area = pixClipRectangle(pix, b, NULL);
	HRESULT hr = area && v ? S_OK : IPRO_E_PARAMETER;
	if (hr == S_OK)
		*v = memory_bitmap_new(area);
	pixDestroy(&area);
	pixDestroy(&pix);
	boxDestroy(&b);
	return hr;
}

static HRESULT image_RenderToMemory(Image *i, IPRORECT r, IPROSIZE size, int32_t which, void **v)
{
	PIX *pix = image_pix(i, which);
	BOX *b = box_of(pix, &r);
	PIX *area = pixClipRectangle(pix, b, NULL);
	PIX *scaled = area ? pixScaleToSize(area, size.cx, size.cy) : NULL;
	HRESULT hr = scaled && v ? S_OK : IPRO_E_PARAMETER;
	if (hr == S_OK)
		*v = memory_bitmap_new(scaled);
	pixDestroy(&scaled);
	pixDestroy(&area);
	pixDestroy(&pix);
	boxDestroy(&b);
	return hr;
}

/* a point of one of the page's images in another: scaled by their sizes */
static HRESULT image_TransformCoordinates(Image *i, int32_t from, IPROPOINT *pt, int32_t to, IPROPOINT *v)
{
	PIX *s, *d;
	if (!pt || !v)
		return E_POINTER;
	s = image_pix(i, from), d = image_pix(i, to);
	v->x = (int32_t)((int64_t)pt->x * pixGetWidth(d) / pixGetWidth(s));
	v->y = (int32_t)((int64_t)pt->y * pixGetHeight(d) / pixGetHeight(s));
	pixDestroy(&s);
	pixDestroy(&d);
	return S_OK;
}

/* the wrappers' IMG_STRETCHMODE, IMG_LINEORDER and IMG_RGBORDER have no values: RenderToMemory's bitmap */
static HRESULT image_RenderToMemoryByParams(Image *i, IPRORECT r, IPROSIZE size, int32_t which, int32_t stretch,
					    int32_t order, int32_t rgb, VARIANT_BOOL strict, void **v)
{
	return image_RenderToMemory(i, r, size, which, v);
}

static HRESULT image_IsBlank(Image *i, VARIANT_BOOL *v)
{
	if (!v)
		return E_POINTER;
	*v = is_blank(i->page->pix) ? VARIANT_TRUE : VARIANT_FALSE;
	return S_OK;
}

static HRESULT image_DetectSkew(Image *i, int32_t *slope, int32_t *rotation)
{
	return slope && rotation ? detect_skew(i->page->pix, slope, rotation) : E_POINTER;
}

static HRESULT image_Deskew(Image *i, int32_t slope)
{
	return image_set(i, op_deskew(i->page->pix, slope));
}

static HRESULT image_Despeckle(Image *i)
{
	return image_set(i, op_despeckle(i->page->pix, 3));
}

static HRESULT image_DespeckleByMethod(Image *i, IPRORECT *r, int32_t method, int32_t level)
{
	return image_set(i, op_despeckle(i->page->pix, level + 2));
}

static HRESULT image_Invert(Image *i, IPRORECT *r)
{
	return image_set(i, op_invert(i->page->pix, r));
}

static HRESULT image_Rotate(Image *i, int32_t rotation)
{
	return image_set(i, op_rotate(i->page->pix, rotation));
}

static HRESULT image_Convert2BW(Image *i, int32_t conversion, int32_t brightness, int32_t threshold, int32_t resenh)
{
	return image_set(i, op_convert2bw(i->page->pix, conversion, brightness, threshold));
}

static HRESULT image_GetOrigin(Image *i, BSTR *source, int32_t *page)
{
	if (!page)
		return E_POINTER;
	*page = i->page->origin_page;
	return out_bstr(i->page->origin, source);
}

/* dark round blobs (about square, filling about pi/4 of their box) min..max pixels across, whose centre lies in
 * one of the areas or, without areas, near an edge (within an eighth of the page) */
static HRESULT image_DetectPunchHoles(Image *i, SAFEARRAY *rois, int32_t min, int32_t max, SAFEARRAY **holes)
{
	PIX *bw;
	BOXA *blobs, *found;
	int nrois = rois ? rois->rgsabound[0].cElements : 0, W, H;
	if (!holes)
		return E_POINTER;
	if (min < 0 || max < min)
		return IPRO_E_PARAMETER;
	bw = pixConvertTo1(i->page->pix, 128);
	W = pixGetWidth(bw), H = pixGetHeight(bw);
	blobs = pixConnComp(bw, NULL, 8);
	found = boxaCreate(0);
	for (int k = 0; k < boxaGetCount(blobs); k++) {
		BOX *b = boxaGetBox(blobs, k, L_CLONE);
		l_int32 dark = 0, x = b->x + b->w / 2, y = b->y + b->h / 2;
		int in = !nrois && (x < W / 8 || x >= W - W / 8 || y < H / 8 || y >= H - H / 8);
		for (int r = 0; r < nrois; r++) {
			IPRORECT *a = (IPRORECT *)rois->pvData + r;
			in |= x >= a->left && x < a->right && y >= a->top && y < a->bottom;
		}
		pixCountPixelsInRect(bw, b, &dark, NULL);
		if (in && b->w >= min && b->w <= max && b->h >= min && b->h <= max && abs(b->w - b->h) * 5 <= b->w
				&& dark * 100 >= b->w * b->h * 65 && dark * 100 <= b->w * b->h * 90)
			boxaAddBox(found, b, L_COPY);
		boxDestroy(&b);
	}
	*holes = rects_of(found);
	boxaDestroy(&found);
	boxaDestroy(&blobs);
	pixDestroy(&bw);
	return S_OK;
}

/* each hole's rectangle made white */
static HRESULT image_RemovePunchHoles(Image *i, SAFEARRAY *holes)
{
	PIX *out;
	if (!holes || !holes->rgsabound[0].cElements)
		return S_OK;
	out = pixCopy(NULL, i->page->pix);
	for (int k = 0; k < (int)holes->rgsabound[0].cElements; k++) {
		IPRORECT *r = (IPRORECT *)holes->pvData + k;
		BOX *b = boxCreateValid(r->left, r->top, r->right - r->left, r->bottom - r->top);
		if (b)
			pixSetInRectArbitrary(out, b, white_of(out));
		boxDestroy(&b);
	}
	return image_set(i, out);
}

static HRESULT image_RemoveBorders(Image *i, int32_t width)
{
	return image_set(i, op_remove_borders(i->page->pix, width));
}

static HRESULT image_AutoCrop(Image *i, int32_t lr, int32_t tb, int32_t flags)
{
	return image_set(i, op_autocrop(i->page->pix, lr, tb));
}

static HRESULT image_Erode(Image *i, int32_t type)
{
	return image_set(i, op_morph(i->page->pix, 0));
}

static HRESULT image_Dilate(Image *i, int32_t type)
{
	return image_set(i, op_morph(i->page->pix, 1));
}

static HRESULT image_Convert(Image *i, int32_t bpp, int32_t flags)
{
	return image_set(i, op_convert(i->page->pix, bpp));
}

static HRESULT image_Fill(Image *i, IPRORECT *r, uint32_t color, int32_t flags)
{
	return image_set(i, op_fill(i->page->pix, r, color));
}

/* Copy, and Merge: the source's pixels of the colour *key left out */
static HRESULT image_paste(Image *i, IPRORECT *to, Image *src, IPRORECT *from, const uint32_t *key)
{
	PIX *out, *s;
	BOX *bt, *bf;
	l_uint32 val, skip;
	int w, h;
	if (!src || src->base.cls != &image_class)
		return IPRO_E_PARAMETER;
	out = pixCopy(NULL, i->page->pix);
	s = pixGetDepth(src->page->pix) == pixGetDepth(out) ? pixClone(src->page->pix)
		: op_convert(src->page->pix, pixGetDepth(out));
	bt = box_of(out, to), bf = box_of(s, from);
	w = bt->w < bf->w ? bt->w : bf->w, h = bt->h < bf->h ? bt->h : bf->h;
	if (!key)
		pixRasterop(out, bt->x, bt->y, w, h, PIX_SRC, s, bf->x, bf->y);
	skip = key ? pixel_of(out, *key) : 0;
	for (int y = 0; key && y < h; y++)
		for (int x = 0; x < w; x++)
			if (pixGetPixel(s, bf->x + x, bf->y + y, &val) == 0 && (val ^ skip) & (pixGetDepth(s) == 32 ? ~0xffu : ~0u))
				pixSetPixel(out, bt->x + x, bt->y + y, val);
	boxDestroy(&bt);
	boxDestroy(&bf);
	pixDestroy(&s);
	return image_set(i, out);
}

static HRESULT image_Copy(Image *i, IPRORECT *to, Image *src, IPRORECT *from)
{
	return image_paste(i, to, src, from, NULL);
}

static HRESULT image_Merge(Image *i, IPRORECT *to, Image *src, IPRORECT *from, uint32_t color)
{
	return image_paste(i, to, src, from, &color);
}

static HRESULT image_RemoveLines(Image *i, IPRORECT *r, void **v)
{
	PIX *pix = pixCopy(NULL, i->page->pix);
	Object *lines = removed_lines_new(i->page, pix, r);
	if (!v) {
		obj_Release(lines);
		pixDestroy(&pix);
		return E_POINTER;
	}
	*v = lines;
	return image_set(i, pix);
}

/* the ink in the area that no word tesseract reads with confidence covers, in word-sized blobs of thin strokes
 * (covering under a third of their box) */
static HRESULT image_LocateHandWriting(Image *i, IPRORECT *r, SAFEARRAY **rects)
{
	PIX *bw, *blobs;
	BOX *area;
	BOXA *all, *found;
	ocr_word *w = NULL;
	char *path;
	int n;
	if (!rects)
		return E_POINTER;
	bw = pixConvertTo1(i->page->pix, 128);
	path = page_temp_image(i->page);
	n = path ? ocr_recognize(path, &w) : -1;
	if (path)
		unlink(path);
	free(path);
	for (int k = 0; k < n; k++)
		if (w[k].conf >= 60) {
			BOX *b = boxCreate(w[k].left, w[k].top, w[k].right - w[k].left, w[k].bottom - w[k].top);
			pixClearInRect(bw, b);
			boxDestroy(&b);
		}
	free(w);
	blobs = pixCloseBrick(NULL, bw, 25, 25);
	all = pixConnComp(blobs, NULL, 8);
	area = box_of(bw, r);
	found = boxaCreate(0);
	for (int k = 0; k < boxaGetCount(all); k++) {
		BOX *b = boxaGetBox(all, k, L_CLONE);
		l_int32 inside = 0, ink = 0;
		boxContains(area, b, &inside);
		pixCountPixelsInRect(bw, b, &ink, NULL);
		if (inside && b->w >= 8 && b->h >= 8 && ink * 3 < b->w * b->h)
			boxaAddBox(found, b, L_COPY);
		boxDestroy(&b);
	}
	*rects = rects_of(found);
	boxaDestroy(&found);
	boxaDestroy(&all);
	boxDestroy(&area);
	pixDestroy(&blobs);
	pixDestroy(&bw);
	return S_OK;
}

VTABLE(image_vtbl, 33)
	SLOT(0, image_ImageInfo) SLOT(1, image_Paletted) SLOT(2, image_Palette) SLOT(3, image_GetEngine)
	SLOT(4, image_GetDocument) SLOT(5, image_SetResolution) SLOT(6, image_MatchFileFormat)
	SLOT(7, image_GetToMemory) SLOT(8, image_TransformCoordinates) SLOT(9, image_IsBlank)
	SLOT(10, image_DetectSkew) SLOT(11, image_Deskew) SLOT(12, image_Despeckle) SLOT(13, image_Invert)
	SLOT(14, image_Rotate) SLOT(15, image_Convert2BW) SLOT(17, image_RenderToMemory) SLOT(18, image_GetOrigin)
	SLOT(19, image_DespeckleByMethod) SLOT(20, image_DetectPunchHoles) SLOT(21, image_RemovePunchHoles)
	SLOT(22, image_RemoveBorders) SLOT(23, image_AutoCrop) SLOT(24, image_Erode) SLOT(25, image_Dilate)
	SLOT(26, image_Convert) SLOT(27, image_Fill) SLOT(28, image_RenderToMemoryByParams) SLOT(29, image_Copy)
	SLOT(30, image_Merge) SLOT(31, image_RemoveLines) SLOT(32, image_LocateHandWriting)
VTABLE_END
static const ClassInfo image_class = { "Image", image_vtbl, 33, image_destroy, { NULL } };

/* ---- ImageFile: an image file on disk; changes to its pages are written back to it ---- */

typedef struct {
	Collection c;
	IPROSIZE max_pix, max_inch, min_pix;
} ImageFiles;

typedef struct {
	Object base;
	int32_t unique_id;
	char *file, *name;
	VARIANT_BOOL always_open;
} ImageFile;

static const ClassInfo file_class;

static void file_destroy(Object *o)
{
	free(((ImageFile *)o)->file);
	free(((ImageFile *)o)->name);
}

static int file_format(const char *file)
{
	l_int32 format = IFF_UNKNOWN;
	findFileFormat(file, &format);
	return format;
}

/* all the pages of the file (of a 16-bit file, its 8-bit reduction) */
PIXA *image_read_pages(const char *file)
{
	PIXA *pixa = NULL;
	PIX *pix;
	int format = file_format(file);
	char *copy = ocr_8bit_copy(file);
	if (copy) {
		pixa = image_read_pages(copy);
		unlink(copy);
		free(copy);
		return pixa;
	}
	if (is_tiff(format))
		return pixaReadMultipageTiff(file);
	if (format != IFF_UNKNOWN && (pix = pixRead(file))) {
		pixa = pixaCreate(1);
		pixaAddPix(pixa, pix, L_INSERT);
	}
	return pixa;
}

static HRESULT file_write(ImageFile *f, PIXA *pixa, int32_t imf)
{
	int n = pixaGetCount(pixa);
	HRESULT hr = S_OK;
	if (imf < 0 || imf >= FF_SIZE)
		imf = iff_to_imf(file_format(f->file));
	if (n > 1 && !is_tiff(imf_to_iff(imf)))
		return IPRO_E_PARAMETER;
	for (int i = 0; hr >= 0 && i < n; i++) {
		PIX *pix = pixaGetPix(pixa, i, L_CLONE);
		hr = pix_save(pix, f->file, imf, i > 0);
		pixDestroy(&pix);
	}
	return hr;
}

static PIX *file_page(ImageFile *f, int32_t page)
{
	PIXA *pixa = image_read_pages(f->file);
	PIX *pix = pixa && page >= 0 && page < pixaGetCount(pixa) ? pixaGetPix(pixa, page, L_COPY) : NULL;
	pixaDestroy(&pixa);
	return pix;
}

/* replaces page `page` of the file (-1: each page) by op's result */
static HRESULT file_change(ImageFile *f, int32_t page, PIX *(*op)(PIX *, const void *), const void *arg)
{
	PIXA *pixa = image_read_pages(f->file);
	PIX *pix, *out;
	HRESULT hr = S_OK;
	if (!pixa)
		return IPRO_E_FILE;
	if (page < -1 || page >= pixaGetCount(pixa))
		hr = IPRO_E_PARAMETER;
	for (int i = page < 0 ? 0 : page; hr == S_OK && i < (page < 0 ? pixaGetCount(pixa) : page + 1); i++) {
		pix = pixaGetPix(pixa, i, L_CLONE);
		if ((out = op(pix, arg))) {
			pixCopyResolution(out, pix);
			pixaReplacePix(pixa, i, out, NULL);
		} else
			hr = IPRO_E_PARAMETER;
		pixDestroy(&pix);
	}
	if (hr == S_OK)
		hr = file_write(f, pixa, FF_SIZE);
	pixaDestroy(&pixa);
	return hr;
}

GET_STR_SLOT(file, ImageFile, FileName, o->file)

static HRESULT file_SetName(ImageFile *f, BSTR v)
{
	free(f->name);
	f->name = str_of(v);
	return S_OK;
}

GET_STR_SLOT(file, ImageFile, Name, o->name)
GET_SET_SLOTS(file, ImageFile, AlwaysOpen, VARIANT_BOOL, always_open)

static HRESULT file_GetPageCount(ImageFile *f, int32_t *v)
{
	PIXA *pixa = image_read_pages(f->file);
	if (!v)
		return E_POINTER;
	*v = pixa ? pixaGetCount(pixa) : 0;
	pixaDestroy(&pixa);
	return S_OK;
}

static HRESULT file_Format(ImageFile *f, int32_t page, int32_t *v)
{
	int32_t count = 0;
	l_int32 format;
	if (!v)
		return E_POINTER;
	file_GetPageCount(f, &count);
	if (page < 0 || page >= count)
		return IPRO_E_PARAMETER;
	format = file_format(f->file);
	if (is_tiff(format))
		readHeaderTiff(f->file, page, NULL, NULL, NULL, NULL, NULL, NULL, &format);
	*v = iff_to_imf(format);
	return S_OK;
}

static HRESULT file_Info(ImageFile *f, int32_t page, void **v)
{
	PIX *pix = file_page(f, page);
	if (!v)
		return E_POINTER;
	if (!pix)
		return IPRO_E_PARAMETER;
	*v = image_info_of(pix);
	pixDestroy(&pix);
	return S_OK;
}

/* a yes or no of one page of the file */
#define PAGE_FACT(name, expr) static HRESULT file_##name(ImageFile *f, int32_t page, VARIANT_BOOL *v) \
{ PIX *pix = v ? file_page(f, page) : NULL; if (!v) return E_POINTER; if (!pix) return IPRO_E_PARAMETER; \
	*v = (expr) ? VARIANT_TRUE : VARIANT_FALSE; pixDestroy(&pix); return S_OK; }
PAGE_FACT(Paletted, pixGetColormap(pix))
PAGE_FACT(IsBlank, is_blank(pix))

static HRESULT file_GetPalette(ImageFile *f, int32_t page, VARIANT *v)
{
	PIX *pix = v ? file_page(f, page) : NULL;
	if (!v)
		return E_POINTER;
	if (!pix)
		return IPRO_E_PARAMETER;
	palette_of(pix, v);
	pixDestroy(&pix);
	return S_OK;
}

/* a palette of OLE_COLORs for a page of up to 8 bpp, with a colour for each of its values */
static PIX *palette_op(PIX *pix, const void *palette)
{
	const SAFEARRAY *sa = palette;
	int d = pixGetDepth(pix), n = sa->rgsabound[0].cElements;
	l_int32 first = 0, last = 0;
	NUMA *hist = NULL;
	PIXCMAP *cmap;
	PIX *out;
	if (d <= 8 && (hist = pixGetColormap(pix) ? pixGetCmapHistogram(pix, 1) : pixGetGrayHistogram(pix, 1)))
		numaGetNonzeroRange(hist, 0, &first, &last);
	numaDestroy(&hist);
	if (d > 8 || n < 1 || n > 1 << d || last >= n)
		return NULL;
	cmap = pixcmapCreate(d);
	for (int k = 0; k < n; k++) {
		uint32_t c = ((const uint32_t *)sa->pvData)[k];
		pixcmapAddColor(cmap, c & 0xff, (c >> 8) & 0xff, (c >> 16) & 0xff);
	}
	out = pixCopy(NULL, pix);
	pixSetColormap(out, cmap);
	return out;
}

/* not in a format without palettes (JPEG, fax TIFF) */
static HRESULT file_SetPalette(ImageFile *f, int32_t page, VARIANT palette)
{
	int32_t imf = FF_JPG;
	file_Format(f, page < 0 ? 0 : page, &imf);
	if ((palette.vt != (VT_ARRAY | VT_I4) && palette.vt != (VT_ARRAY | VT_UI4)) || imf == FF_JPG
			|| (imf >= FF_TIFG31 && imf <= FF_TIFG4))
		return IPRO_E_PARAMETER;
	return file_change(f, page, palette_op, palette.parray);
}

GET_OBJ_SLOT(file, ImageFile, Engine, obj_root(&o->base))

/* one page, or each page (-1) in a file that holds them */
static HRESULT file_SaveAs(ImageFile *f, BSTR file, int32_t format, int32_t page)
{
	PIXA *pixa = image_read_pages(f->file);
	char *name = str_of(file);
	int n = pixa ? pixaGetCount(pixa) : 0;
	HRESULT hr = page < -1 || page >= n ? IPRO_E_PARAMETER : S_OK;
	for (int i = page < 0 ? 0 : page, k = 0; hr == S_OK && i < (page < 0 ? n : page + 1); i++, k++) {
		PIX *pix = pixaGetPix(pixa, i, L_CLONE);
		hr = pix_save(pix, name, format, k > 0);
		pixDestroy(&pix);
	}
	pixaDestroy(&pixa);
	free(name);
	return hr;
}

static HRESULT file_SaveArea(ImageFile *f, BSTR file, int32_t format, int32_t page, IPRORECT *r)
{
	PIX *pix = file_page(f, page), *area = NULL;
	BOX *b = pix ? box_of(pix, r) : NULL;
	char *name = str_of(file);
	HRESULT hr = pix && (area = pixClipRectangle(pix, b, NULL)) ? pix_save(area, name, format, 0) : IPRO_E_PARAMETER;
	pixDestroy(&area);
	pixDestroy(&pix);
	boxDestroy(&b);
	free(name);
	return hr;
}

static HRESULT file_CreateMemoryBitmapArea(ImageFile *f, int32_t page, IPRORECT *r, void **v)
{
	PIX *pix = file_page(f, page), *area = NULL;
	BOX *b = pix ? box_of(pix, r) : NULL;
	HRESULT hr = pix && v && (area = pixClipRectangle(pix, b, NULL)) ? S_OK : IPRO_E_PARAMETER;
	if (hr == S_OK)
		*v = memory_bitmap_new(area);
	pixDestroy(&area);
	pixDestroy(&pix);
	boxDestroy(&b);
	return hr;
}

static HRESULT file_CreateMemoryBitmap(ImageFile *f, int32_t page, void **v)
{
	return file_CreateMemoryBitmapArea(f, page, NULL, v);
}

/* inserts pix at `at` (-1: the end), or replaces page `at` */
static HRESULT file_put(ImageFile *f, PIX *pix, int32_t at, int replace, int32_t format)
{
	PIXA *pixa = image_read_pages(f->file);
	HRESULT hr = IPRO_E_PARAMETER;
	if (!pix) {
		pixaDestroy(&pixa);
		return IPRO_E_PARAMETER;
	}
	if (!pixa)
		pixa = pixaCreate(1);
	if (at < 0 || at > pixaGetCount(pixa))
		at = pixaGetCount(pixa);
	if (replace && at < pixaGetCount(pixa))
		hr = pixaReplacePix(pixa, at, pix, NULL) ? IPRO_E_PARAMETER : S_OK;
	else if (!replace)
		hr = pixaInsertPix(pixa, at, pix, NULL) ? IPRO_E_PARAMETER : S_OK;
	else
		pixDestroy(&pix);
	if (hr == S_OK)
		hr = file_write(f, pixa, format);
	pixaDestroy(&pixa);
	return hr;
}

static PIX *other_page(Object *o, int32_t page)
{
	return o && o->cls == &file_class ? file_page((ImageFile *)o, page) : NULL;
}

static HRESULT file_CreatePage(ImageFile *f, Object *info, int32_t page, int32_t format)
{
	return file_put(f, image_info_pix(info), page, 0, format);
}

static HRESULT file_CreatePageFromBitmap(ImageFile *f, Object *bitmap, int32_t page, int32_t format)
{
	PIX *pix = memory_bitmap_pix(bitmap);
	return file_put(f, pix ? pixCopy(NULL, pix) : NULL, page, 0, format);
}

static HRESULT file_UpdatePageFromBitmap(ImageFile *f, Object *bitmap, int32_t page, int32_t format)
{
	PIX *pix = memory_bitmap_pix(bitmap);
	return file_put(f, pix ? pixCopy(NULL, pix) : NULL, page, 1, format);
}

static HRESULT file_AppendPage(ImageFile *f, Object *src, int32_t src_page, int32_t format)
{
	return file_put(f, other_page(src, src_page), -1, 0, format);
}

static HRESULT file_InsertPage(ImageFile *f, int32_t page, Object *src, int32_t src_page, int32_t format)
{
	return file_put(f, other_page(src, src_page), page, 0, format);
}

static HRESULT file_UpdatePage(ImageFile *f, int32_t page, Object *src, int32_t src_page, int32_t format)
{
	return file_put(f, other_page(src, src_page), page, 1, format);
}

static HRESULT file_DeletePage(ImageFile *f, int32_t page)
{
	PIXA *pixa = image_read_pages(f->file);
	HRESULT hr = pixa && page >= 0 && page < pixaGetCount(pixa) && pixaGetCount(pixa) > 1
		&& pixaRemovePix(pixa, page) == 0 ? file_write(f, pixa, FF_SIZE) : IPRO_E_PARAMETER;
	pixaDestroy(&pixa);
	return hr;
}

static HRESULT file_Pack(ImageFile *f)
{
	PIXA *pixa = image_read_pages(f->file);
	HRESULT hr = pixa ? file_write(f, pixa, FF_SIZE) : IPRO_E_FILE;
	pixaDestroy(&pixa);
	return hr;
}

static PIX *clear_op(PIX *pix, const void *r)
{
	return op_fill(pix, r, 0xffffff);
}

static PIX *invert_op(PIX *pix, const void *r)
{
	return op_invert(pix, r);
}

static PIX *rotate_op(PIX *pix, const void *rotation)
{
	return op_rotate(pix, *(const int32_t *)rotation);
}

static PIX *deskew_op(PIX *pix, const void *slope)
{
	return op_deskew(pix, *(const int32_t *)slope);
}

static PIX *despeckle_op(PIX *pix, const void *unused)
{
	return op_despeckle(pix, 3);
}

static PIX *convert2bw_op(PIX *pix, const void *args)
{
	const int32_t *a = args;
	return op_convert2bw(pix, a[0], a[1], a[2]);
}

static PIX *transform_op(PIX *pix, const void *args)
{
	const int32_t *a = args;
	IPROSIZE size = { a[1], a[2] };
	return op_transform(pix, a[0], &size);
}

/* without its palette (in its colours or greys), in the size */
static PIX *transform_palette_op(PIX *pix, const void *size)
{
	PIX *plain = pixRemoveColormap(pix, REMOVE_CMAP_BASED_ON_SRC), *out = op_transform(plain, 0, size);
	pixDestroy(&plain);
	return out;
}

/* the page moved so that the points `from` land on `to` (3 points: affine, 4: projective), in an image of `size`
 * (none: its own), the rest white; or (no points) moved by the matrix m */
typedef struct { PTA *from, *to; const IPROSIZE *size; double m[8]; } Warp;

static PIX *warp_op(PIX *pix, const void *arg)
{
	const Warp *w = arg;
	int n = ptaGetCount(w->from), cx = pixGetWidth(pix), cy = pixGetHeight(pix);
	PIX *plain, *big, *moved;
	BOX *b;
	if (w->size && w->size->cx > 0 && w->size->cy > 0)
		cx = w->size->cx, cy = w->size->cy;
	if (n != ptaGetCount(w->to) || (n != 3 && n != 4))
		return NULL;
	plain = pix_plain(pix);
	big = pixAddBorderGeneral(plain, 0, L_MAX(0, cx - pixGetWidth(pix)), 0, L_MAX(0, cy - pixGetHeight(pix)),
				  white_of(plain));
	moved = n == 3 ? pixAffinePta(big, w->to, w->from, L_BRING_IN_WHITE)
		: pixProjectivePta(big, w->to, w->from, L_BRING_IN_WHITE);
	b = boxCreate(0, 0, cx, cy);
	pixDestroy(&big);
	big = moved ? pixClipRectangle(moved, b, NULL) : NULL;
	boxDestroy(&b);
	pixDestroy(&moved);
	pixDestroy(&plain);
	return big;
}

/* x, y pairs of a VARIANT of ints or doubles */
static PTA *points_of(const VARIANT *v)
{
	int ints = v->vt == (VT_ARRAY | VT_I4);
	int n = ints || v->vt == (VT_ARRAY | VT_R8) ? v->parray->rgsabound[0].cElements / 2 : 0;
	PTA *pta = ptaCreate(n);
	for (int k = 0; k < 2 * n; k += 2)
		if (ints)
			ptaAddPt(pta, ((int32_t *)v->parray->pvData)[k], ((int32_t *)v->parray->pvData)[k + 1]);
		else
			ptaAddPt(pta, ((double *)v->parray->pvData)[k], ((double *)v->parray->pvData)[k + 1]);
	return pta;
}

/* m takes (x, y) to ((m00 x + m01 y + m02) / z, (m10 x + m11 y + m12) / z), z = m20 x + m21 y + 1: the page's
 * corners and where it takes them */
static PIX *matrix_op(PIX *pix, const void *arg)
{
	const Warp *w = arg;
	const double *m = w->m;
	Warp c = { ptaCreate(4), ptaCreate(4), w->size };
	PIX *out = NULL;
	int ok = 1;
	for (int k = 0; k < 4; k++) {
		double x = k & 1 ? pixGetWidth(pix) : 0, y = k & 2 ? pixGetHeight(pix) : 0, z = m[6] * x + m[7] * y + 1;
		ok &= z != 0;
		ptaAddPt(c.from, x, y);
		ptaAddPt(c.to, (m[0] * x + m[1] * y + m[2]) / z, (m[3] * x + m[4] * y + m[5]) / z);
	}
	if (ok)
		out = warp_op(pix, &c);
	ptaDestroy(&c.from);
	ptaDestroy(&c.to);
	return out;
}

/* a photographed page flattened: deskewed, then its text lines straightened by leptonica's dewarping */
static PIX *deskew3d_op(PIX *pix, const void *unused)
{
	PIX *straight = pixDeskew(pix, 0), *out = NULL;
	if (straight && dewarpSinglePage(straight, 100, 1, 1, 0, &out, NULL, 0) != 0)
		out = pixClone(straight);
	pixDestroy(&straight);
	return out;
}

static HRESULT file_Clear(ImageFile *f, IPRORECT *r, int32_t page)
{
	return file_change(f, page, clear_op, r);
}

static HRESULT file_Invert(ImageFile *f, IPRORECT *r, int32_t page)
{
	return file_change(f, page, invert_op, r);
}

static HRESULT file_Rotate(ImageFile *f, int32_t rotation, int32_t page)
{
	return file_change(f, page, rotate_op, &rotation);
}

static HRESULT file_Transform(ImageFile *f, int32_t bpp, IPROSIZE *size, int32_t page)
{
	int32_t a[3] = { bpp, size ? size->cx : 0, size ? size->cy : 0 };
	return file_change(f, page, transform_op, a);
}

static HRESULT file_TransformPalette(ImageFile *f, IPROSIZE *size, int32_t page)
{
	return file_change(f, page, transform_palette_op, size);
}

static HRESULT file_TransformByPoints(ImageFile *f, VARIANT from, VARIANT to, IPROSIZE *size, int32_t page)
{
	Warp w = { points_of(&from), points_of(&to), size };
	HRESULT hr = file_change(f, page, warp_op, &w);
	ptaDestroy(&w.from);
	ptaDestroy(&w.to);
	return hr;
}

static HRESULT file_TransformByMatrix(ImageFile *f, double m00, double m01, double m02, double m10, double m11,
				      double m12, double m20, double m21, IPROSIZE *size, int32_t page)
{
	Warp w = { NULL, NULL, size, { m00, m01, m02, m10, m11, m12, m20, m21 } };
	return file_change(f, page, matrix_op, &w);
}

static HRESULT file_Convert2BW(ImageFile *f, int32_t conversion, int32_t brightness, int32_t threshold,
			       int32_t resenh, int32_t page)
{
	int32_t a[3] = { conversion, brightness, threshold };
	return file_change(f, page, convert2bw_op, a);
}

static HRESULT file_DetectSkew(ImageFile *f, int32_t *slope, int32_t page, int32_t *rotation)
{
	PIX *pix = file_page(f, page);
	if (!slope || !rotation)
		return E_POINTER;
	if (!pix)
		return IPRO_E_PARAMETER;
	detect_skew(pix, slope, rotation);
	pixDestroy(&pix);
	return S_OK;
}

static HRESULT file_Deskew(ImageFile *f, int32_t slope, int32_t page)
{
	return file_change(f, page, deskew_op, &slope);
}

static HRESULT file_Deskew3D(ImageFile *f, int32_t page)
{
	return file_change(f, page, deskew3d_op, NULL);
}

static HRESULT file_Despeckle(ImageFile *f, int32_t page)
{
	return file_change(f, page, despeckle_op, NULL);
}

static HRESULT file_RemoveLines(ImageFile *f, IPRORECT *r, int32_t page, void **v)
{
	PIX *pix = file_page(f, page);
	Object *lines;
	HRESULT hr;
	if (!v)
		return E_POINTER;
	if (!pix)
		return IPRO_E_PARAMETER;
	lines = removed_lines_new(NULL, pix, r);
	if ((hr = file_put(f, pix, page, 1, FF_SIZE)) < 0)
		obj_Release(lines);
	else
		*v = lines;
	return hr;
}

GET_SLOT(file, ImageFile, UniqueID, int32_t, o->unique_id)

VTABLE(file_vtbl, 39)
	SLOT(0, file_GetFileName) SLOT(1, file_SetName) SLOT(2, file_GetName) SLOT(3, file_GetAlwaysOpen)
	SLOT(4, file_SetAlwaysOpen) SLOT(5, file_GetPageCount) SLOT(6, file_Format) SLOT(7, file_Info)
	SLOT(8, file_Paletted) SLOT(9, file_GetPalette) SLOT(10, file_SetPalette) SLOT(11, file_GetEngine)
	SLOT(12, file_SaveAs) SLOT(13, file_SaveArea)
	SLOT(14, file_CreateMemoryBitmap) SLOT(15, file_CreateMemoryBitmapArea) SLOT(16, file_CreatePage)
	SLOT(17, file_CreatePageFromBitmap) SLOT(18, file_UpdatePageFromBitmap) SLOT(19, file_AppendPage)
	SLOT(20, file_InsertPage) SLOT(21, file_UpdatePage) SLOT(22, file_DeletePage) SLOT(23, file_Pack)
	SLOT(24, file_IsBlank) SLOT(25, file_Clear) SLOT(26, file_Invert) SLOT(27, file_Rotate)
	SLOT(28, file_Transform) SLOT(29, file_TransformPalette) SLOT(30, file_TransformByPoints)
	SLOT(31, file_TransformByMatrix) SLOT(32, file_Convert2BW) SLOT(33, file_DetectSkew) SLOT(34, file_Deskew)
	SLOT(35, file_Deskew3D) SLOT(36, file_Despeckle) SLOT(37, file_RemoveLines) SLOT(38, file_GetUniqueID)
VTABLE_END
static const ClassInfo file_class = { "ImageFile", file_vtbl, 39, file_destroy, { NULL } };

static ImageFile *file_new(ImageFiles *fs, const char *file)
{
	ImageFile *f = obj_new_owned(sizeof(ImageFile), &file_class, &fs->c.base);
	const char *base = strrchr(file, '/');
	f->unique_id = next_unique_id();
	f->file = str_dup(file);
	f->name = str_dup(base ? base + 1 : file);
	return f;
}

/* ---- ImageFiles ---- */


static const char *file_name_of(Object *o)
{
	return ((ImageFile *)o)->name;
}

static HRESULT files_adopt(ImageFiles *fs, ImageFile *f, void **out)
{
	coll_add(&fs->c, &f->base);
	return obj_out(&f->base, out);
}

static HRESULT files_Add(ImageFiles *fs, BSTR file, void **out)
{
	char *name = str_of(file);
	FILE *fp = fopen(name, "rb");
	HRESULT hr = fp ? S_OK : IPRO_E_FILE;
	if (fp)
		fclose(fp);
	if (hr == S_OK && iff_to_imf(file_format(name)) < 0)
		hr = IPRO_E_FILE_FORMAT;
	if (hr == S_OK)
		hr = files_adopt(fs, file_new(fs, name), out);
	free(name);
	return hr;
}

static HRESULT files_CreateImageFromBitmap(ImageFiles *fs, BSTR file, int32_t format, Object *bitmap, void **out)
{
	PIX *pix = memory_bitmap_pix(bitmap);
	char *name = str_of(file);
	HRESULT hr = pix ? pix_save(pix, name, format, 0) : IPRO_E_PARAMETER;
	if (hr == S_OK)
		hr = files_adopt(fs, file_new(fs, name), out);
	free(name);
	return hr;
}

static HRESULT files_CreateImageFromPage(ImageFiles *fs, BSTR file, int32_t format, Object *src, int32_t page,
					 void **out)
{
	PIX *pix = other_page(src, page);
	char *name = str_of(file);
	HRESULT hr = pix ? pix_save(pix, name, format, 0) : IPRO_E_PARAMETER;
	if (hr == S_OK)
		hr = files_adopt(fs, file_new(fs, name), out);
	pixDestroy(&pix);
	free(name);
	return hr;
}

GET_SET_SLOTS(files, ImageFiles, MaxPix, IPROSIZE, max_pix)
GET_SET_SLOTS(files, ImageFiles, MaxInch, IPROSIZE, max_inch)
GET_SET_SLOTS(files, ImageFiles, MinPix, IPROSIZE, min_pix)

VTABLE(files_vtbl, 15)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, coll_GetEngine) SLOT(4, files_Add)
	SLOT(5, coll_Remove) SLOT(6, coll_RemoveAll) SLOT(7, files_CreateImageFromBitmap)
	SLOT(8, files_CreateImageFromPage) SLOT(9, files_SetMaxPix) SLOT(10, files_GetMaxPix)
	SLOT(11, files_SetMaxInch) SLOT(12, files_GetMaxInch) SLOT(13, files_SetMinPix) SLOT(14, files_GetMinPix)
VTABLE_END
static const ClassInfo files_class = { "ImageFiles", files_vtbl, 15, coll_destroy, { NULL } };

Object *image_files_new(Object *engine)
{
	ImageFiles *fs = obj_new_owned(sizeof(ImageFiles), &files_class, engine);
	fs->c.engine = engine;
	fs->c.name_of = file_name_of;
	return &fs->c.base;
}
