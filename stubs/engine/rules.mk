LIBS += $(LIB)/IproPlus.dll.so
ENGINE_SRC := $(wildcard engine/*.c) common/ocr.c
$(LIB)/IproPlus.dll.so: $(ENGINE_SRC) $(wildcard engine/*.h) common/oleaut32.h $(LIB)/oleaut32.dll.so | $(LIB)
	$(CC) $(CFLAGS) -Iengine -o $@ $(ENGINE_SRC) $(LDFLAGS) -L$(LIB) -l:oleaut32.dll.so -lleptonica -lm -Wl,-rpath,'$$ORIGIN'
