/* Stand-in for oleaut32.dll, the OLE automation library: the BSTR, SAFEARRAY and VARIANT functions that
 * the NativeMarshalers assembly imports and that the other stand-ins use, as a small working replacement.
 * A BSTR is a 4-byte byte length followed by the data and a terminator; the pointer is to the data.
 * A SAFEARRAY keeps its VARTYPE and IRecordInfo in a header just before it. */
#include <stdlib.h>
#include <string.h>
#include "oleaut32.h"

#define FADF_RECORD 0x0020
#define FADF_HAVEVARTYPE 0x0080

typedef struct { void *recinfo; uint32_t vt; uint32_t pad; } SAHEADER;
#define HEADER(psa) ((SAHEADER *)(psa) - 1)

EXPORT BSTR SysAllocStringByteLen(const char *psz, uint32_t len)
{
    char *p = calloc(1, sizeof(uint32_t) + len + sizeof(BSTRCHAR));
    if (!p)
        return NULL;
    *(uint32_t *)p = len;
    if (psz)
        memcpy(p + sizeof(uint32_t), psz, len);
    return (BSTR)(p + sizeof(uint32_t));
}

EXPORT BSTR SysAllocStringLen(const BSTRCHAR *str, uint32_t len)
{
    return SysAllocStringByteLen((const char *)str, len * sizeof(BSTRCHAR));
}

EXPORT void SysFreeString(BSTR bstr)
{
    if (bstr)
        free((char *)bstr - sizeof(uint32_t));
}

EXPORT uint32_t SysStringByteLen(BSTR bstr)
{
    return bstr ? *(uint32_t *)((char *)bstr - sizeof(uint32_t)) : 0;
}

EXPORT uint32_t SysStringLen(BSTR bstr)
{
    return SysStringByteLen(bstr) / sizeof(BSTRCHAR);
}

EXPORT BSTR BstrFromUtf8(const char *s)
{
    size_t n = strlen(s), len = 0;
    BSTRCHAR *buf = malloc((n + 1) * sizeof(BSTRCHAR));
    const unsigned char *u = (const unsigned char *)s;
    while (*u) {
        uint32_t c = *u++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more)
            c &= 0x3F >> more;
        while (more-- && (*u & 0xC0) == 0x80)
            c = (c << 6) | (*u++ & 0x3F);
        buf[len++] = c;
    }
    BSTR b = SysAllocStringLen(buf, len);
    free(buf);
    return b;
}

EXPORT char *Utf8FromBstr(BSTR b)
{
    uint32_t n = SysStringLen(b), i;
    char *out = malloc(n * 4 + 1), *p = out;
    for (i = 0; i < n; i++) {
        uint32_t c = b[i];
        if (c < 0x80)
            *p++ = c;
        else if (c < 0x800) {
            *p++ = 0xC0 | (c >> 6); *p++ = 0x80 | (c & 0x3F);
        } else if (c < 0x10000) {
            *p++ = 0xE0 | (c >> 12); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F);
        } else {
            *p++ = 0xF0 | (c >> 18); *p++ = 0x80 | ((c >> 12) & 0x3F);
            *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F);
        }
    }
    *p = 0;
    return out;
}

static uint32_t element_size(VARTYPE vt)
{
    switch (vt) {
    case VT_I1: case VT_UI1: return 1;
    case VT_I2: case VT_UI2: case VT_BOOL: return 2;
    case VT_I4: case VT_UI4: case VT_R4: case VT_INT: case VT_UINT: case VT_ERROR: return 4;
    case VT_I8: case VT_UI8: case VT_R8: case VT_CY: case VT_DATE: return 8;
    case VT_DECIMAL: return 16;
    case VT_BSTR: case VT_DISPATCH: case VT_UNKNOWN: return sizeof(void *);
    case VT_VARIANT: return sizeof(VARIANT);
    default: return 0;
    }
}

EXPORT SAFEARRAY *SafeArrayCreateEx(VARTYPE vt, uint32_t cDims, SAFEARRAYBOUND *rgsabound, void *pvExtra)
{
    uint32_t size = element_size(vt), i;
    size_t count = 1;
    if (vt == VT_RECORD) {
        if (!pvExtra || COM_CALL(pvExtra, 8, HRESULT (*)(void *, ULONG *), &size) < 0)
            return NULL;
    }
    if (!size || !cDims)
        return NULL;
    SAHEADER *h = calloc(1, sizeof(SAHEADER) + sizeof(SAFEARRAY) + (cDims - 1) * sizeof(SAFEARRAYBOUND));
    SAFEARRAY *psa = (SAFEARRAY *)(h + 1);
    psa->cDims = cDims;
    psa->fFeatures = FADF_HAVEVARTYPE | (vt == VT_RECORD ? FADF_RECORD : 0);
    psa->cbElements = size;
    for (i = 0; i < cDims; i++) {
        psa->rgsabound[i] = rgsabound[i];
        count *= rgsabound[i].cElements;
    }
    psa->pvData = calloc(count ? count : 1, size);
    h->vt = vt;
    if (vt == VT_RECORD) {
        h->recinfo = pvExtra;
        COM_ADDREF(pvExtra);
    }
    return psa;
}

EXPORT SAFEARRAY *SafeArrayCreateVector(VARTYPE vt, LONG lLbound, ULONG cElements)
{
    SAFEARRAYBOUND b = { cElements, lLbound };
    return SafeArrayCreateEx(vt, 1, &b, NULL);
}

static size_t element_count(SAFEARRAY *psa)
{
    size_t n = 1;
    for (uint32_t i = 0; i < psa->cDims; i++)
        n *= psa->rgsabound[i].cElements;
    return n;
}

EXPORT HRESULT SafeArrayDestroy(SAFEARRAY *psa)
{
    if (!psa)
        return S_OK;
    SAHEADER *h = HEADER(psa);
    size_t n = element_count(psa), i;
    for (i = 0; i < n; i++) {
        void *e = (char *)psa->pvData + i * psa->cbElements;
        switch (h->vt) {
        case VT_BSTR: SysFreeString(*(BSTR *)e); break;
        case VT_VARIANT: VariantClear(e); break;
        case VT_UNKNOWN: case VT_DISPATCH: if (*(void **)e) COM_RELEASE(*(void **)e); break;
        case VT_RECORD: COM_CALL(h->recinfo, 4, HRESULT (*)(void *, void *), e); break;
        }
    }
    if (h->recinfo)
        COM_RELEASE(h->recinfo);
    free(psa->pvData);
    free(h);
    return S_OK;
}

EXPORT uint32_t SafeArrayGetDim(SAFEARRAY *psa)
{
    return psa ? psa->cDims : 0;
}

EXPORT uint32_t SafeArrayGetElemsize(SAFEARRAY *psa)
{
    return psa ? psa->cbElements : 0;
}

EXPORT HRESULT SafeArrayGetLBound(SAFEARRAY *psa, uint32_t nDim, LONG *plLbound)
{
    if (!psa || nDim < 1 || nDim > psa->cDims)
        return DISP_E_BADINDEX;
    *plLbound = psa->rgsabound[nDim - 1].lLbound;
    return S_OK;
}

EXPORT HRESULT SafeArrayGetUBound(SAFEARRAY *psa, uint32_t nDim, LONG *plUbound)
{
    if (!psa || nDim < 1 || nDim > psa->cDims)
        return DISP_E_BADINDEX;
    *plUbound = psa->rgsabound[nDim - 1].lLbound + (LONG)psa->rgsabound[nDim - 1].cElements - 1;
    return S_OK;
}

EXPORT HRESULT SafeArrayAccessData(SAFEARRAY *psa, void **ppvData)
{
    if (!psa)
        return E_INVALIDARG;
    psa->cLocks++;
    *ppvData = psa->pvData;
    return S_OK;
}

EXPORT HRESULT SafeArrayUnaccessData(SAFEARRAY *psa)
{
    if (!psa || !psa->cLocks)
        return E_INVALIDARG;
    psa->cLocks--;
    return S_OK;
}

EXPORT HRESULT SafeArrayGetVartype(SAFEARRAY *psa, VARTYPE *pvt)
{
    if (!psa)
        return E_INVALIDARG;
    *pvt = HEADER(psa)->vt;
    return S_OK;
}

EXPORT HRESULT SafeArrayGetRecordInfo(SAFEARRAY *psa, void **prinfo)
{
    if (!psa || !HEADER(psa)->recinfo)
        return E_INVALIDARG;
    *prinfo = HEADER(psa)->recinfo;
    COM_ADDREF(*prinfo);
    return S_OK;
}

EXPORT HRESULT VariantClear(VARIANT *v)
{
    if (v->vt & VT_ARRAY)
        SafeArrayDestroy(v->parray);
    else if (v->vt == VT_BSTR)
        SysFreeString(v->bstrVal);
    else if ((v->vt == VT_UNKNOWN || v->vt == VT_DISPATCH) && v->punkVal)
        COM_RELEASE(v->punkVal);
    memset(v, 0, sizeof(*v));
    return S_OK;
}

static SAFEARRAY *copy_array(SAFEARRAY *src)
{
    SAHEADER *h = HEADER(src);
    SAFEARRAY *dst = SafeArrayCreateEx(h->vt, src->cDims, src->rgsabound, h->recinfo);
    size_t n = element_count(src), i;
    for (i = 0; i < n; i++) {
        void *s = (char *)src->pvData + i * src->cbElements, *d = (char *)dst->pvData + i * src->cbElements;
        if (h->vt == VT_BSTR)
            *(BSTR *)d = *(BSTR *)s ? SysAllocStringByteLen((char *)*(BSTR *)s, SysStringByteLen(*(BSTR *)s)) : NULL;
        else if (h->vt == VT_VARIANT)
            VariantCopy(d, s);
        else {
            memcpy(d, s, src->cbElements);
            if ((h->vt == VT_UNKNOWN || h->vt == VT_DISPATCH) && *(void **)d)
                COM_ADDREF(*(void **)d);
        }
    }
    return dst;
}

EXPORT HRESULT VariantCopy(VARIANT *dest, const VARIANT *src)
{
    if (dest != src)
        VariantClear(dest);
    *dest = *src;
    if (src->vt & VT_ARRAY)
        dest->parray = src->parray ? copy_array(src->parray) : NULL;
    else if (src->vt == VT_BSTR && src->bstrVal)
        dest->bstrVal = SysAllocStringByteLen((char *)src->bstrVal, SysStringByteLen(src->bstrVal));
    else if ((src->vt == VT_UNKNOWN || src->vt == VT_DISPATCH) && src->punkVal)
        COM_ADDREF(src->punkVal);
    return S_OK;
}
