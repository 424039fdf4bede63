/* Stand-in helper shared by the engine and C API stand-ins: the recognition that the OmniPage engine does,
 * handed to Debian's tesseract (tesseract-ocr, tesseract-ocr-eng). */
#ifndef STUBS_OCR_H
#define STUBS_OCR_H

typedef struct { int left, top, right, bottom, block, line, conf; char text[128]; } ocr_word;

/* runs `tesseract <image_path> stdout tsv`; returns the number of words and a malloc'd array, -1 on failure */
int ocr_recognize(const char *image_path, ocr_word **words);
#endif
