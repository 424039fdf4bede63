/* Stand-in header: the OLE automation types (BSTR, SAFEARRAY, VARIANT, GUID, HRESULT) and the
 * oleaut32 functions that the stand-ins and the NativeMarshalers assembly use, for Linux. */
#ifndef STUBS_OLEAUT32_H
#define STUBS_OLEAUT32_H
#include <stdint.h>
#include <stddef.h>

#ifndef EXPORT
#define EXPORT __attribute__((visibility("default")))
#endif

typedef int32_t HRESULT;
typedef uint32_t ULONG;
typedef int32_t LONG;
typedef uint16_t VARTYPE;
typedef int16_t VARIANT_BOOL;
typedef uint32_t BSTRCHAR;         /* the marshaler writes UTF-32 off Windows */
typedef BSTRCHAR *BSTR;
#define VARIANT_TRUE ((VARIANT_BOOL)-1)
#define VARIANT_FALSE ((VARIANT_BOOL)0)

#define S_OK ((HRESULT)0)
#define S_FALSE ((HRESULT)1)
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_POINTER ((HRESULT)0x80004003)
#define E_FAIL ((HRESULT)0x80004005)
#define E_OUTOFMEMORY ((HRESULT)0x8007000E)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define CLASS_E_CLASSNOTAVAILABLE ((HRESULT)0x80040111)
#define CONNECT_E_NOCONNECTION ((HRESULT)0x80040200)
#define DISP_E_PARAMNOTFOUND ((HRESULT)0x80020004)
#define DISP_E_BADINDEX ((HRESULT)0x8002000B)
#define DISP_E_TYPEMISMATCH ((HRESULT)0x80020005)

typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;
typedef GUID IID, CLSID;

enum VARENUM {
    VT_EMPTY = 0, VT_NULL = 1, VT_I2 = 2, VT_I4 = 3, VT_R4 = 4, VT_R8 = 5, VT_CY = 6, VT_DATE = 7,
    VT_BSTR = 8, VT_DISPATCH = 9, VT_ERROR = 10, VT_BOOL = 11, VT_VARIANT = 12, VT_UNKNOWN = 13,
    VT_DECIMAL = 14, VT_I1 = 16, VT_UI1 = 17, VT_UI2 = 18, VT_UI4 = 19, VT_I8 = 20, VT_UI8 = 21,
    VT_INT = 22, VT_UINT = 23, VT_RECORD = 36, VT_ARRAY = 0x2000, VT_BYREF = 0x4000
};

typedef struct { ULONG cElements; LONG lLbound; } SAFEARRAYBOUND;
typedef struct SAFEARRAY {
    uint16_t cDims;
    uint16_t fFeatures;
    ULONG cbElements;
    ULONG cLocks;
    void *pvData;
    SAFEARRAYBOUND rgsabound[1];
} SAFEARRAY;

typedef struct VARIANT {
    VARTYPE vt;
    uint16_t wReserved1, wReserved2, wReserved3;
    union {
        int64_t llVal; int32_t lVal; int16_t iVal; uint16_t uiVal; uint32_t ulVal; uint8_t bVal;
        float fltVal; double dblVal; VARIANT_BOOL boolVal; HRESULT scode; BSTR bstrVal;
        void *punkVal; SAFEARRAY *parray; void *byref;
        struct { void *pvRecord; void *pRecInfo; } rec;
    };
} VARIANT;

/* a COM object as native code sees it: a pointer to a table of function pointers */
typedef struct IUnknown { void **lpVtbl; } IUnknown;
typedef HRESULT (*QueryInterfaceFn)(void *self, const GUID *iid, void **out);
typedef ULONG (*AddRefFn)(void *self);
#define COM_CALL(obj, slot, type, ...) (((type)(((IUnknown *)(obj))->lpVtbl[slot]))((obj), ##__VA_ARGS__))
#define COM_ADDREF(obj) COM_CALL(obj, 1, AddRefFn)
#define COM_RELEASE(obj) COM_CALL(obj, 2, AddRefFn)

BSTR SysAllocStringByteLen(const char *psz, uint32_t len);
BSTR SysAllocStringLen(const BSTRCHAR *str, uint32_t len);
void SysFreeString(BSTR bstr);
uint32_t SysStringByteLen(BSTR bstr);
uint32_t SysStringLen(BSTR bstr);

SAFEARRAY *SafeArrayCreateEx(VARTYPE vt, uint32_t cDims, SAFEARRAYBOUND *rgsabound, void *pvExtra);
SAFEARRAY *SafeArrayCreateVector(VARTYPE vt, LONG lLbound, ULONG cElements);
HRESULT SafeArrayDestroy(SAFEARRAY *psa);
uint32_t SafeArrayGetDim(SAFEARRAY *psa);
uint32_t SafeArrayGetElemsize(SAFEARRAY *psa);
HRESULT SafeArrayGetLBound(SAFEARRAY *psa, uint32_t nDim, LONG *plLbound);
HRESULT SafeArrayGetUBound(SAFEARRAY *psa, uint32_t nDim, LONG *plUbound);
HRESULT SafeArrayAccessData(SAFEARRAY *psa, void **ppvData);
HRESULT SafeArrayUnaccessData(SAFEARRAY *psa);
HRESULT SafeArrayGetVartype(SAFEARRAY *psa, VARTYPE *pvt);
HRESULT SafeArrayGetRecordInfo(SAFEARRAY *psa, void **prinfo);
HRESULT VariantClear(VARIANT *pvarg);
HRESULT VariantCopy(VARIANT *dest, const VARIANT *src);

/* helpers for the stand-ins: BSTR <-> UTF-8 */
EXPORT BSTR BstrFromUtf8(const char *s);
EXPORT char *Utf8FromBstr(BSTR b); /* malloc'd, "" for NULL */
#endif
