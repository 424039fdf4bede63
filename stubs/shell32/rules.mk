LIBS += $(LIB)/libshell32.so
$(LIB)/libshell32.so: shell32/shell32.c common/oleaut32.h | $(LIB)
	$(CC) $(CFLAGS) -o $@ shell32/shell32.c $(LDFLAGS)
