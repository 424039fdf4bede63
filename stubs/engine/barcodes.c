/* Stand-in for the native IproPlus engine: BarcodeTypes/BarcodeType, one per BAR_TYPE value,
 * each enabled or not; EnableAll/DisableAll change them all. */
#include "ip.h"

static const char *const barcode_names[BAR_SIZE] = {
	"EAN", "EAN supplemental", "UPC-A", "UPC-E", "Interleaved 2 of 5", "Interleaved 2 of 5 with check digit",
	"Code 39", "Code 39 with check digit", "Code 39 with start/stop", "Code 39 extended", "Code 128",
	"Code 128 with check digit", "Codabar", "Codabar without start/stop", "POSTNET", "Airline 2 of 5",
	"UCC-128", "Industrial 2 of 5", "Code 93", "Patch code", "PDF417", "PLANET", "Code 32", "Data Matrix",
	"Code 39 without start/stop", "4-State", "QR Code", "Matrix 2 of 5", "4-State DK1", "Aztec", "Code 11",
	"Italian Post 2 of 5", "MSI", "Bookland", "ITF-14", "EAN-14", "SSCC-18", "DataBar Limited",
	"DataBar Expanded", "4-State USPS", "4-State Australia Post",
};

typedef struct {
	Object base;
	int32_t id;
	int enabled;
	Collection *parent;
	Object *document;
} BarcodeType;

typedef struct {
	Collection c;
	Object *document;
} BarcodeTypes;

GET_SLOT(bar, BarcodeType, ID, int32_t, o->id)
GET_STR_SLOT(bar, BarcodeType, Name, barcode_names[o->id])
GET_SLOT(bar, BarcodeType, Enabled, VARIANT_BOOL, o->enabled ? VARIANT_TRUE : VARIANT_FALSE)

static HRESULT bar_SetEnabled(BarcodeType *b, VARIANT_BOOL value)
{
	b->enabled = value != VARIANT_FALSE;
	return S_OK;
}

GET_OBJ_SLOT(bar, BarcodeType, Engine, o->parent->engine)
GET_OBJ_SLOT(bar, BarcodeType, Document, o->document)
GET_OBJ_SLOT(bars, BarcodeTypes, Document, o->document)

static HRESULT bars_set_all(BarcodeTypes *c, int enabled)
{
	for (int i = 0; i < c->c.count; i++)
		((BarcodeType *)c->c.items[i])->enabled = enabled;
	return S_OK;
}

static HRESULT bars_EnableAll(BarcodeTypes *c)
{
	return bars_set_all(c, 1);
}

static HRESULT bars_DisableAll(BarcodeTypes *c)
{
	return bars_set_all(c, 0);
}

VTABLE(bar_vtbl, 6)
	SLOT(0, bar_GetID) SLOT(1, bar_GetName) SLOT(2, bar_GetEnabled) SLOT(3, bar_SetEnabled)
	SLOT(4, bar_GetEngine) SLOT(5, bar_GetDocument)
VTABLE_END
static const ClassInfo bar_class = { "BarcodeType", bar_vtbl, 6, NULL, { NULL } };

VTABLE(bars_vtbl, 7)
	SLOT(0, coll_NewEnum) SLOT(1, coll_ItemByIndex) SLOT(2, coll_Count) SLOT(3, coll_GetEngine)
	SLOT(4, bars_GetDocument) SLOT(5, bars_EnableAll) SLOT(6, bars_DisableAll)
VTABLE_END
static const ClassInfo bars_class = { "BarcodeTypes", bars_vtbl, 7, coll_destroy, { NULL } };

Object *barcode_types_new(Object *engine, Object *document)
{
	BarcodeTypes *c = obj_new_owned(sizeof(BarcodeTypes), &bars_class, engine);
	Engine *e = (Engine *)obj_root(engine);
	c->c.engine = &e->base;
	c->document = document;
	for (int i = 0; i < BAR_SIZE; i++) {
		BarcodeType *b = obj_new_owned(sizeof(BarcodeType), &bar_class, engine);
		b->id = i;
		b->parent = &c->c;
		b->document = document;
		/* a document starts with the engine's choice; the engine with all enabled */
		b->enabled = e->barcode_types ? ((BarcodeType *)((Collection *)e->barcode_types)->items[i])->enabled : 1;
		coll_add(&c->c, &b->base);
	}
	return &c->c.base;
}
