/* Stand-in helper: recognition through Debian's tesseract (see ocr.h). */
#include "ocr.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

int ocr_recognize(const char *image_path, ocr_word **words)
{
	char cmd[4200], line[1024];
	int n = 0, cap = 0, lines = 0, last_block = -1, last_par = -1, last_line = -1;
	ocr_word *w = NULL;
	FILE *f;

	*words = NULL;
	if (strchr(image_path, '\'') != NULL || strlen(image_path) > 4000)
		return -1;
	snprintf(cmd, sizeof cmd, "tesseract '%s' stdout tsv 2>/dev/null", image_path);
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
	if (pclose(f) != 0) {
		free(w);
		return -1;
	}
	*words = w;
	return n;
}
