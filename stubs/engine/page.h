/* Stand-in for the native IproPlus engine: documents, pages and their zones and recognised words as the engine's
 * objects share them (documents.c, pages.c, images.c, zones.c, recognition.c, converters.c, and the scanner,
 * form template, classifier and workflow objects). Page images are leptonica PIXes. */
#ifndef STUBS_ENGINE_PAGE_H
#define STUBS_ENGINE_PAGE_H
#include <leptonica/allheaders.h>
#include "engine.h"
#include "ocr.h"

typedef struct { int32_t left, top, right, bottom; } IPRORECT;
typedef struct { int32_t x, y; } IPROPOINT;
typedef struct { int32_t cx, cy; } IPROSIZE;

typedef struct Document Document;
typedef struct Page Page;

/* custom data (CD*) of a document or page: named values of a CD_TYPE */
typedef struct { int32_t type; char *name; VARIANT value; } CDItem;
typedef struct { CDItem *items; int count; } CDList;

enum { ZONE_USER, ZONE_OCR, ZONE_BACKGROUND };
enum { ZF_IGNORECASE, ZF_USERDICT, ZF_VERTDICT, ZF_SPELLDICT, ZF_CORRECTION, ZF_USERCHECK, ZF_WHITESPACE,
	ZF_FULLLINES, ZF_PUNCTUATION, ZF_PROPERNAMES, ZF_COUNT };

/* a user, OCR or background zone: the UserZone, OCRZone and BackgroundZone objects */
typedef struct Zone {
	Object base;
	Page *page;               /* not referenced; NULL once the zone left its page */
	int kind;                 /* ZONE_USER, ZONE_OCR, ZONE_BACKGROUND */
	int32_t type, unique_id, module, filling, filter, block;
	IPRORECT *rects;          /* the zone is the union of its rectangles */
	int nrects;
	char *dict_section, *form_field;
	VARIANT_BOOL flags[ZF_COUNT], selected;
	Collection *cells;        /* TableCells, made on first use */
} Zone;

enum { ST_CHARS, ST_WORDS, ST_REJECTED, ST_SUSPECT, ST_ZONES, ST_TABLES, ST_GRAPHICS, ST_RECTIME, ST_LOADTIME,
	ST_FULLTIME, ST_PREPTIME, ST_DECOMPTIME, ST_COUNT };

struct Page {
	Object base;
	Document *doc;            /* not referenced; NULL outside a document */
	int32_t unique_id, frames;
	PIX *pix, *original;      /* the current image and the image as loaded */
	char *origin;             /* the image file it came from and its page there */
	int32_t origin_page;
	int32_t pre_rotation, pre_slope;  /* what the last ImagePreprocess applied: its PreprocessInfo */
	VARIANT_BOOL selected, preprocessed, recognized, bookmarked, find_zones, keep_order;
	char *note;
	Collection *user_zones, *ocr_zones, *bg_zones;  /* of Zone */
	ocr_word *words;          /* the recognised words, in reading order */
	int nwords;
	int32_t stats[ST_COUNT];
	CDList cd;
};

/* PAGESTATE flags, as Page.State reports them */
#define PS_SELECTED 1
#define PS_PREPROCESSED 2
#define PS_RECOGNIZED 4
#define PS_BOOKMARKED 8

int32_t next_unique_id(void);
Page *page_new(PIX *pix, const char *origin, int32_t origin_page);   /* takes the PIX; refcount 1 */
int32_t page_state(Page *p);
void page_state_changed(Page *p, int32_t old);  /* the PageStateChanged event if the state moved from old */
int page_index(Page *p);                      /* in its document, -1 outside one */
void page_set_image(Page *p, PIX *pix);       /* takes the PIX; undo record, results dropped, events */
char *page_temp_image(Page *p);               /* the image written to a malloc'd temporary PNG path, or NULL */
HRESULT page_recognize(Page *p);              /* tesseract: words, OCR zones, statistics */
HRESULT page_locate_zones(Page *p);           /* OCR zones from the text's blocks */
HRESULT page_apply_zone_template(Page *p, const char *file);  /* user zones from UserZones.SaveTemplate's file */
HRESULT page_apply_preprocess_template(Page *p, const char *file);  /* its Image operations (pages.c) */
HRESULT page_preprocess(Page *p);             /* ImagePreprocess by the document's settings (documents.c) */
HRESULT doc_recognize_page(Document *d, int index);  /* with the document's OnCheck events */
BOXA *page_areas(Page *p, int level, int open, int close);  /* the image's areas darker than level (recognition.c) */
char *page_text(Page *p);                     /* malloc'd UTF-8: lines of words, blocks apart by a blank line */
void page_drop_results(Page *p);
Zone *zone_new(Page *p, int kind, int32_t type, IPRORECT r);        /* owned by the page, in its collection */
IPRORECT zone_bounds(Zone *z);

Object *doc_engine(Document *d);             /* NULL once it left the engine's Documents */
Object *page_engine(Page *p);
int doc_page_count(Document *d);
Page *doc_page(Document *d, int index);      /* not AddRef'ed */
HRESULT doc_insert_page(Document *d, int pos, Page *p);  /* AddRef's; pos -1: at the end; events */
HRESULT doc_remove_page(Document *d, int index);
void doc_modified(Document *d);
void doc_fire_page(Document *d, int slot, Page *p);   /* an IPagesEvents event of (Pages, UniqueID, index) */
Object *doc_pages(Document *d);               /* the document's Pages object, not AddRef'ed */
int pages_of(Document *d, const VARIANT *v, int **indexes);  /* a Pages argument: missing = all; malloc'd */

/* custom data */
HRESULT cd_set(CDList *l, int32_t type, const char *name, const VARIANT *v);
CDItem *cd_find(CDList *l, int32_t type, const char *name);
int cd_count(CDList *l, int32_t type);
CDItem *cd_at(CDList *l, int32_t type, int index);
HRESULT cd_remove(CDList *l, int32_t type, const char *name);
void cd_clear(CDList *l);

/* images: an image file's pages (NULL: can't read), leptonica formats of IMF_FORMAT and back, saving a PIX in a format */
PIXA *image_read_pages(const char *file);
int imf_to_iff(int32_t imf);
int32_t iff_to_imf(int iff);
int is_tiff_format(int32_t imf);                 /* holds more than one page */
HRESULT pix_save(PIX *pix, const char *file, int32_t imf, int append);
Object *image_info_of(PIX *pix);              /* a new ImageInfo object describing the PIX */
PIX *image_info_pix(Object *info);            /* a blank PIX of an ImageInfo's size and depth (NULL: not one) */
Object *memory_bitmap_new(PIX *pix);          /* a new MemoryBitmap object holding the PIX (a clone) */
PIX *memory_bitmap_pix(Object *o);            /* its PIX (not copied), NULL if o is not a MemoryBitmap */
Object *removed_lines_new(Page *p, PIX *pix, IPRORECT *r);  /* finds and removes lines from the PIX */

/* objects of a page, made on each request (roots referencing the page) */
Object *image_new(Page *p);
Object *statistics_new(Page *p, Document *d); /* of a page, or of a whole document when p is NULL */
Object *characters_new(Page *p, int32_t zone, int32_t cell);
Object *table_cells_new(Zone *z);
HRESULT convert_results(Document *d, Page *only, const char *file, Object *converter, const VARIANT *pages);

/* hooks the engine's other objects may define */
WEAK HRESULT page_apply_form_template(Page *p, const char *name, VARIANT_BOOL embedded);
WEAK HRESULT document_scan_image(Document *d, Object *scanner, int32_t pos, Page **first);
WEAK HRESULT document_wf_handler(Document *d, void **out);  /* Document.WFHandler: the document's handler (workflow.c) */
#endif
