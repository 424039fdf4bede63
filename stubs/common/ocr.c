/* Stand-in helper: recognition through Debian's tesseract (see ocr.h). */
#include "ocr.h"
#include <leptonica/allheaders.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

char *ocr_8bit_copy(const char *image_path)
{
	char cmd[4200], *copy;
	l_int32 bps = 0;
	int fd;
	if (strchr(image_path, '\'') != NULL || strlen(image_path) > 4000
			|| pixReadHeader(image_path, NULL, NULL, NULL, &bps, NULL, NULL) != 0 || bps != 16)
		return NULL;
	copy = strdup("/tmp/ocr-8bit-XXXXXX.tif");
	if ((fd = mkstemps(copy, 4)) >= 0)
		close(fd);
	snprintf(cmd, sizeof cmd, "convert '%s' -background white -alpha remove -alpha off -depth 8 'tiff:%s' 2>/dev/null",
		 image_path, copy);
	if (fd < 0 || system(cmd) != 0) {
		unlink(copy);
		free(copy);
		return NULL;
	}
	return copy;
}

int ocr_recognize(const char *image_path, ocr_word **words)
{
	char cmd[4200], line[1024], *copy = ocr_8bit_copy(image_path);
	int n = 0, cap = 0, lines = 0, last_block = -1, last_par = -1, last_line = -1;
	ocr_word *w = NULL;
	FILE *f;

	*words = NULL;
	if (strchr(image_path, '\'') != NULL || strlen(image_path) > 4000)
		return -1;
	snprintf(cmd, sizeof cmd, "tesseract '%s' stdout tsv 2>/dev/null", copy ? copy : image_path);
	if ((f = popen(cmd, "r")) == NULL)
		return -1;
	while (fgets(line, sizeof line, f) != NULL) {
		int level, page, block, par, ln, word, left, top, width, height, pos = 0;
		float conf;
		char *text;
		if (sscanf(line, "%d\t%d\t%d\t%d\t%d\t%d\t%d\t%d\t%d\t%d\t%f\t%n", &level, &page, &block, &par, &ln,
			   &word, &left, &top, &width, &height, &conf, &pos) < 11 || level != 5 || pos == 0)
			continue;
		text = line + pos;
		text[strcspn(text, "\r\n")] = 0;
		if (*text == 0)
			continue;
		if (block != last_block || par != last_par || ln != last_line) {
			lines++;
			last_block = block, last_par = par, last_line = ln;
		}
		if (n == cap) {
			ocr_word *grown = realloc(w, (cap = cap ? cap * 2 : 64) * sizeof *w);
			if (grown == NULL)
				break;
			w = grown;
		}
		w[n].left = left, w[n].top = top, w[n].right = left + width, w[n].bottom = top + height;
		w[n].block = block, w[n].line = lines - 1, w[n].conf = (int)conf;
		snprintf(w[n].text, sizeof w[n].text, "%s", text);
		n++;
	}
	if (copy)
		unlink(copy);
	free(copy);
	if (pclose(f) != 0) {
		free(w);
		return -1;
	}
	*words = w;
	return n;
}
