/* Stand-in helper shared by the engine and C API stand-ins: the recognition that the OmniPage engine does,
 * handed to Debian's tesseract (tesseract-ocr, tesseract-ocr-eng). */
#ifndef STUBS_OCR_H
#define STUBS_OCR_H

typedef struct { int left, top, right, bottom, block, line, conf; char text[128]; } ocr_word;

/* a 16-bit image (ImageMagick writes grey with alpha so, which neither leptonica nor tesseract reads): its 8-bit
 * reduction on white, all its pages, in a temporary TIFF by ImageMagick's convert; a malloc'd path, NULL otherwise */
char *ocr_8bit_copy(const char *image_path);

/* runs `tesseract <image_path> stdout tsv` (on the 8-bit copy of a 16-bit image); returns the number of words and a
 * malloc'd array, -1 on failure */
int ocr_recognize(const char *image_path, ocr_word **words);
#endif
