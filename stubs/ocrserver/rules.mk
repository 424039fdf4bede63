LIBS += $(LIB)/OCRServer.dll.so
$(LIB)/OCRServer.dll.so: ocrserver/ocrserver.c common/oleaut32.h $(LIB)/oleaut32.dll.so | $(LIB)
	$(CC) $(CFLAGS) $(shell xml2-config --cflags) -o $@ ocrserver/ocrserver.c $(LDFLAGS) \
		-L$(LIB) -l:oleaut32.dll.so -Wl,-rpath,'$$ORIGIN' $(shell xml2-config --libs) -lpthread
