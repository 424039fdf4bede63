LIBS += $(LIB)/oleaut32.dll.so
$(LIB)/oleaut32.dll.so: oleaut32/oleaut32.c common/oleaut32.h | $(LIB)
	$(CC) $(CFLAGS) -o $@ oleaut32/oleaut32.c $(LDFLAGS)
