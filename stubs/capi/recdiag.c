/* Stand-in for the OmniPage C API diagnostics library "recdiag" (librecdiag.so): the plain file calls that
 * Objects.Engine declares (kRecOpenW, kRecWrite, kRecClose, kRecRemoveW), done with stdio. */
#include "capi.h"
#include <stdio.h>
#include <stdlib.h>

enum { RC_CREATE = 1, RC_READ = 2, RC_WRITE = 4 }; /* Engine.FILEOPENFLAGS */

CAPI_EXPORT RECERR kRecOpenW(const WCHR *name, unsigned flags, FILE **file)
{
	char *n = capi_u8(name);
	const char *mode = flags & RC_CREATE ? (flags & RC_READ ? "w+b" : "wb") : flags & RC_WRITE ? "r+b" : "rb";
	*file = n ? fopen(n, mode) : NULL;
	free(n);
	return *file ? REC_OK : API_FILEOPEN_ERR;
}

CAPI_EXPORT RECERR kRecWrite(FILE *file, const void *buf, unsigned len, unsigned *written)
{
	if (file == NULL)
		return API_PARAMETER_ERR;
	*written = (unsigned)fwrite(buf, 1, len, file);
	return *written == len ? REC_OK : API_FILEOPEN_ERR;
}

CAPI_EXPORT RECERR kRecClose(FILE *file)
{
	return file && fclose(file) == 0 ? REC_OK : API_PARAMETER_ERR;
}

/* hands back the file's bytes (freed with kRecFree) and removes the file */
CAPI_EXPORT RECERR kRecRemoveW(const WCHR *name, void **bytes, size_t *length)
{
	char *n = capi_u8(name);
	RECERR rc = API_FILEOPEN_ERR;
	*bytes = n ? capi_read_file(n, length) : NULL;
	if (*bytes && remove(n) == 0)
		rc = REC_OK;
	free(n);
	return rc;
}
