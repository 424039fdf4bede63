# stubs/capi: the C API stand-ins kernelapi, recapiplus and recdiag (names .NET finds for DllImport("kernelapi") etc.)
# (this file is included first: keep "all" the default goal)
LIBS += $(LIB)/libkernelapi.so $(LIB)/librecapiplus.so $(LIB)/librecdiag.so
CAPI_LINK = -L$(LIB) -l:libkernelapi.so -Wl,-rpath,'$$ORIGIN'

$(LIB)/libkernelapi.so: capi/kernelapi.c capi/pages.c capi/classifier.c common/ocr.c capi/capi.h common/ocr.h | $(LIB)
	$(CC) $(CFLAGS) -o $@ capi/kernelapi.c capi/pages.c capi/classifier.c common/ocr.c $(LDFLAGS) -lleptonica -Wl,-soname,libkernelapi.so

$(LIB)/librecapiplus.so: capi/recapiplus.c capi/capi.h $(LIB)/libkernelapi.so | $(LIB)
	$(CC) $(CFLAGS) -o $@ capi/recapiplus.c $(LDFLAGS) $(CAPI_LINK)

$(LIB)/librecdiag.so: capi/recdiag.c capi/capi.h $(LIB)/libkernelapi.so | $(LIB)
	$(CC) $(CFLAGS) -o $@ capi/recdiag.c $(LDFLAGS) $(CAPI_LINK)
