/* Stand-in for "OCRServer.dll", the Galtarix OCR server that 007's OCRServer wrapper creates and that runs job
 * XML (see README.md, "Stand-ins"). A plain stand-in: DllGetClassObject hands out the class factory; the
 * IOCRServer vtable is laid out in the order 007's constructor reads it; Done reaches the sinks advised through
 * IConnectionPointContainer / FindConnectionPoint / Advise. Run(XML, ID) returns at once and the job runs on the
 * server's own thread. Job XML: <Job id="…"><JobItem type="ImageCleanup"><Input>file</Input><Output>file</Output>
 * <OutputXML value="response file"/></JobItem>…</Job>. An image-cleanup item copies its input file unchanged to
 * its output file and writes a response XML naming it; a file that can't be read or written is a runtime error
 * [message, operation, file] of that item. SetLicense is refused with the engine's licence error. */
#include <errno.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <libxml/parser.h>
#include <libxml/tree.h>
#include "oleaut32.h"

#define IPRO_E_LICENSE ((HRESULT)0x80041001) /* the engine's licence error (stubs/engine/engine.h) */
#define CLASS_E_NOAGGREGATION ((HRESULT)0x80040110)
#define CONNECT_E_ADVISELIMIT ((HRESULT)0x80040201)
#define HRESULT_FILE_NOT_FOUND ((HRESULT)0x80070002)
#define MAX_SINKS 16

static const GUID CLSID_OCRServer = { 0xB2AEB82F, 0x9C42, 0x44D6, { 0xAC, 0x60, 0xE9, 0xD1, 0x58, 0x48, 0x16, 0x75 } };
static const GUID IID_IOCRServer = { 0x2E16EFA7, 0x8AB2, 0x4495, { 0xAD, 0x64, 0x7F, 0x67, 0x78, 0x27, 0x7A, 0x0E } };
static const GUID DIID_OCRServerEvents = { 0x5CAB895E, 0xC185, 0x4693, { 0x9A, 0xCA, 0xAD, 0x4A, 0xFC, 0xF5, 0x35, 0x55 } };
static const GUID IID_IUnknown = { 0x00000000, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IClassFactory = { 0x00000001, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IConnectionPointContainer = { 0xB196B284, 0xBAB4, 0x101A, { 0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07 } };
static const GUID IID_IConnectionPoint = { 0xB196B286, 0xBAB4, 0x101A, { 0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07 } };

typedef struct Server {
	IUnknown iface;   /* IOCRServer */
	IUnknown cpc;     /* IConnectionPointContainer */
	IUnknown cp;      /* IConnectionPoint for OCRServerEvents */
	int refs;
	pthread_mutex_t lock;
	void *sinks[MAX_SINKS];
	uint32_t cookies[MAX_SINKS], next_cookie;
	LONG cpu_usage, timeout, priority_class;
	VARIANT_BOOL log;
	char *working_directory;
} Server;

typedef struct Job { Server *server; xmlDocPtr doc; BSTR id; char *working_directory; VARIANT_BOOL log; } Job;

/* one job item's result, as a job item's GetResult gives it */
typedef struct { HRESULT start; int nerr; HRESULT hr; char *desc[3]; char *response; } ItemResult;

#define SERVER(p, member) ((Server *)((char *)(p) - offsetof(Server, member)))

static int guid_eq(const GUID *a, const GUID *b) { return memcmp(a, b, sizeof(GUID)) == 0; }

/* IUnknown, shared by the three interfaces of one server */
static ULONG server_AddRef(Server *s) { return __atomic_add_fetch(&s->refs, 1, __ATOMIC_SEQ_CST); }

static ULONG server_Release(Server *s)
{
	ULONG n = __atomic_sub_fetch(&s->refs, 1, __ATOMIC_SEQ_CST);
	if (n == 0) {
		for (int i = 0; i < MAX_SINKS; i++)
			if (s->sinks[i])
				COM_RELEASE(s->sinks[i]);
		pthread_mutex_destroy(&s->lock);
		free(s->working_directory);
		free(s);
	}
	return n;
}

static HRESULT server_QueryInterface(Server *s, const GUID *iid, void **out)
{
	if (guid_eq(iid, &IID_IUnknown) || guid_eq(iid, &IID_IOCRServer))
		*out = &s->iface;
	else if (guid_eq(iid, &IID_IConnectionPointContainer))
		*out = &s->cpc;
	else if (guid_eq(iid, &IID_IConnectionPoint))
		*out = &s->cp;
	else {
		*out = NULL;
		return E_NOINTERFACE;
	}
	server_AddRef(s);
	return S_OK;
}

static HRESULT ocr_QueryInterface(void *p, const GUID *iid, void **out) { return server_QueryInterface(SERVER(p, iface), iid, out); }
static ULONG ocr_AddRef(void *p) { return server_AddRef(SERVER(p, iface)); }
static ULONG ocr_Release(void *p) { return server_Release(SERVER(p, iface)); }
static HRESULT cpc_QueryInterface(void *p, const GUID *iid, void **out) { return server_QueryInterface(SERVER(p, cpc), iid, out); }
static ULONG cpc_AddRef(void *p) { return server_AddRef(SERVER(p, cpc)); }
static ULONG cpc_Release(void *p) { return server_Release(SERVER(p, cpc)); }
static HRESULT cp_QueryInterface(void *p, const GUID *iid, void **out) { return server_QueryInterface(SERVER(p, cp), iid, out); }
static ULONG cp_AddRef(void *p) { return server_AddRef(SERVER(p, cp)); }
static ULONG cp_Release(void *p) { return server_Release(SERVER(p, cp)); }

static HRESULT not_implemented(void) { return E_NOTIMPL; }

/* IConnectionPointContainer */
static HRESULT cpc_FindConnectionPoint(void *p, const GUID *iid, void **out)
{
	*out = NULL;
	if (!guid_eq(iid, &DIID_OCRServerEvents))
		return CONNECT_E_NOCONNECTION;
	*out = &SERVER(p, cpc)->cp;
	server_AddRef(SERVER(p, cpc));
	return S_OK;
}

/* IConnectionPoint */
static HRESULT cp_GetConnectionInterface(void *p, GUID *iid) { (void)p; *iid = DIID_OCRServerEvents; return S_OK; }

static HRESULT cp_GetConnectionPointContainer(void *p, void **out)
{
	*out = &SERVER(p, cp)->cpc;
	server_AddRef(SERVER(p, cp));
	return S_OK;
}

static HRESULT cp_Advise(void *p, void *sink, uint32_t *cookie)
{
	Server *s = SERVER(p, cp);
	HRESULT hr = CONNECT_E_ADVISELIMIT;
	if (!sink)
		return E_POINTER;
	pthread_mutex_lock(&s->lock);
	for (int i = 0; i < MAX_SINKS; i++)
		if (!s->sinks[i]) {
			COM_ADDREF(sink);
			s->sinks[i] = sink;
			*cookie = s->cookies[i] = ++s->next_cookie;
			hr = S_OK;
			break;
		}
	pthread_mutex_unlock(&s->lock);
	return hr;
}

static HRESULT cp_Unadvise(void *p, uint32_t cookie)
{
	Server *s = SERVER(p, cp);
	void *sink = NULL;
	pthread_mutex_lock(&s->lock);
	for (int i = 0; i < MAX_SINKS; i++)
		if (s->sinks[i] && s->cookies[i] == cookie) {
			sink = s->sinks[i];
			s->sinks[i] = NULL;
			break;
		}
	pthread_mutex_unlock(&s->lock);
	if (!sink)
		return CONNECT_E_NOCONNECTION;
	COM_RELEASE(sink);
	return S_OK;
}

static void *cpc_vtbl[] = { cpc_QueryInterface, cpc_AddRef, cpc_Release, not_implemented, cpc_FindConnectionPoint };
static void *cp_vtbl[] = { cp_QueryInterface, cp_AddRef, cp_Release, cp_GetConnectionInterface,
	cp_GetConnectionPointContainer, cp_Advise, cp_Unadvise, not_implemented };

/* the job, on the server's thread */
static char *resolve(const Job *job, const char *path)
{
	if (path[0] == '/' || !job->working_directory || !job->working_directory[0])
		return strdup(path);
	char *full = malloc(strlen(job->working_directory) + strlen(path) + 2);
	sprintf(full, "%s/%s", job->working_directory, path);
	return full;
}

static xmlNodePtr child(xmlNodePtr node, const char *name)
{
	for (xmlNodePtr c = node->children; c; c = c->next)
		if (c->type == XML_ELEMENT_NODE && strcmp((const char *)c->name, name) == 0)
			return c;
	return NULL;
}

static int is_job_item(xmlNodePtr node)
{
	return node->type == XML_ELEMENT_NODE && strcmp((const char *)node->name, "JobItem") == 0;
}

static char *child_text(xmlNodePtr node, const char *name)
{
	xmlNodePtr c = child(node, name);
	xmlChar *t = c ? xmlNodeGetContent(c) : NULL;
	char *s = t ? strdup((const char *)t) : NULL;
	xmlFree(t);
	return s;
}

static void fail(ItemResult *r, HRESULT hr, const char *message, const char *operation, const char *file)
{
	r->nerr = 1;
	r->hr = hr;
	r->desc[0] = strdup(message);
	r->desc[1] = strdup(operation);
	r->desc[2] = strdup(file);
}

static void copy_file(ItemResult *r, const char *input, const char *output)
{
	char buf[65536];
	size_t n;
	FILE *in = fopen(input, "rb"), *out;
	if (!in) {
		fail(r, errno == ENOENT ? HRESULT_FILE_NOT_FOUND : E_FAIL, strerror(errno), "Load", input);
		return;
	}
	if (!(out = fopen(output, "wb"))) {
		fail(r, E_FAIL, strerror(errno), "Save", output);
		fclose(in);
		return;
	}
	while ((n = fread(buf, 1, sizeof buf, in)) > 0)
		if (fwrite(buf, 1, n, out) != n) {
			fail(r, E_FAIL, strerror(errno), "Save", output);
			break;
		}
	if (ferror(in))
		fail(r, E_FAIL, strerror(errno), "Load", input);
	fclose(in);
	if (fclose(out) != 0 && !r->nerr)
		fail(r, E_FAIL, strerror(errno), "Save", output);
}

static void write_response(ItemResult *r, const char *id, const char *path, const char *output)
{
	char hr[16];
	xmlDocPtr doc = xmlNewDoc(BAD_CAST "1.0");
	xmlNodePtr root = xmlNewNode(NULL, BAD_CAST "JobResponse"), result;
	xmlDocSetRootElement(doc, root);
	xmlNewProp(root, BAD_CAST "id", BAD_CAST id);
	result = xmlNewChild(root, NULL, BAD_CAST "JobResult", NULL);
	xmlNewProp(result, BAD_CAST "name", BAD_CAST "Image cleanup");
	if (!r->nerr)
		xmlNewProp(xmlNewChild(result, NULL, BAD_CAST "Output", NULL), BAD_CAST "file", BAD_CAST output);
	else {
		xmlNodePtr e = xmlNewChild(result, NULL, BAD_CAST "RuntimeError", NULL);
		snprintf(hr, sizeof hr, "0x%08X", (unsigned)r->hr);
		xmlNewProp(e, BAD_CAST "HRESULT", BAD_CAST hr);
		xmlNewProp(e, BAD_CAST "message", BAD_CAST r->desc[0]);
		xmlNewProp(e, BAD_CAST "operation", BAD_CAST r->desc[1]);
		xmlNewProp(e, BAD_CAST "file", BAD_CAST r->desc[2]);
	}
	if (xmlSaveFormatFileEnc(path, doc, "UTF-8", 1) < 0) {
		if (!r->nerr)
			fail(r, E_FAIL, strerror(errno), "Save", path);
	} else
		r->response = strdup(path);
	xmlFreeDoc(doc);
}

static void run_item(const Job *job, const char *id, xmlNodePtr item, ItemResult *r)
{
	xmlChar *type = xmlGetProp(item, BAD_CAST "type");
	xmlNodePtr outxml = child(item, "OutputXML");
	xmlChar *response = outxml ? xmlGetProp(outxml, BAD_CAST "value") : NULL;
	char *input = child_text(item, "Input"), *output = child_text(item, "Output");
	if (!type || strcmp((const char *)type, "ImageCleanup") != 0)
		r->start = CLASS_E_CLASSNOTAVAILABLE;
	else if (!input || !output)
		r->start = E_INVALIDARG;
	else {
		char *in = resolve(job, input), *out = resolve(job, output);
		copy_file(r, in, out);
		if (response) {
			char *resp = resolve(job, (const char *)response);
			write_response(r, id, resp, out);
			free(resp);
		}
		free(in);
		free(out);
	}
	xmlFree(type);
	xmlFree(response);
	free(input);
	free(output);
}

static SAFEARRAY *int_vector(int n, const HRESULT *values, int stride)
{
	SAFEARRAY *sa = SafeArrayCreateVector(VT_I4, 0, n);
	for (int i = 0; i < n; i++)
		((int32_t *)sa->pvData)[i] = *(const HRESULT *)((const char *)values + i * stride);
	return sa;
}

static void log_job(const Job *job, const char *id, int n, const ItemResult *r)
{
	char *path = resolve(job, "OCRServer.log");
	FILE *f = fopen(path, "a");
	free(path);
	if (!f)
		return;
	for (int i = 0; i < n; i++)
		fprintf(f, "%s\titem %d\tstart 0x%08X\truntime 0x%08X\t%s\n", id, i, (unsigned)r[i].start,
			(unsigned)r[i].hr, r[i].response ? r[i].response : "");
	fclose(f);
}

static void *run_job(void *arg)
{
	Job *job = arg;
	Server *s = job->server;
	char *id = Utf8FromBstr(job->id);
	xmlNodePtr root = xmlDocGetRootElement(job->doc), item;
	int n = 0, nerr = 0, started = 0, i;
	void *sinks[MAX_SINKS];
	int nsinks = 0;

	for (item = root->children; item; item = item->next)
		n += is_job_item(item);
	ItemResult *r = calloc(n ? n : 1, sizeof *r);
	for (i = 0, item = root->children; item; item = item->next)
		if (is_job_item(item)) {
			run_item(job, id, item, &r[i]);
			started += r[i].start == S_OK;
			nerr += r[i++].nerr;
		}
	if (job->log)
		log_job(job, id, n, r);

	/* Done(ID, StartError, StartErrors, RuntimeErrors, RuntimeErrorDescriptions, ResponseXMLFiles): StartError
	 * is S_OK when an item started, else the first item's start error (E_INVALIDARG for a job without items);
	 * per item its start error, its HRESULTs, its [message, operation, file] x errors, its response file;
	 * the runtime arrays are NULL when no item failed */
	SAFEARRAY *start = int_vector(n, &r[0].start, sizeof *r), *runtime = NULL, *descriptions = NULL;
	SAFEARRAY *responses = SafeArrayCreateVector(VT_BSTR, 0, n);
	if (nerr) {
		runtime = SafeArrayCreateVector(VT_VARIANT, 0, n);
		descriptions = SafeArrayCreateVector(VT_VARIANT, 0, n);
	}
	for (i = 0; i < n; i++) {
		if (r[i].response)
			((BSTR *)responses->pvData)[i] = BstrFromUtf8(r[i].response);
		if (r[i].nerr) {
			SAFEARRAYBOUND bounds[2] = { { 3, 0 }, { 1, 0 } };
			VARIANT *v = (VARIANT *)runtime->pvData + i, *d = (VARIANT *)descriptions->pvData + i;
			v->vt = VT_ARRAY | VT_I4;
			v->parray = int_vector(1, &r[i].hr, sizeof(HRESULT));
			d->vt = VT_ARRAY | VT_BSTR;
			d->parray = SafeArrayCreateEx(VT_BSTR, 2, bounds, NULL);
			for (int k = 0; k < 3; k++)
				((BSTR *)d->parray->pvData)[k] = BstrFromUtf8(r[i].desc[k]);
		}
	}

	pthread_mutex_lock(&s->lock);
	for (i = 0; i < MAX_SINKS; i++)
		if (s->sinks[i]) {
			COM_ADDREF(s->sinks[i]);
			sinks[nsinks++] = s->sinks[i];
		}
	pthread_mutex_unlock(&s->lock);
	for (i = 0; i < nsinks; i++) {
		COM_CALL(sinks[i], 3, HRESULT (*)(void *, BSTR, LONG, SAFEARRAY *, SAFEARRAY *, SAFEARRAY *, SAFEARRAY *),
			job->id, started ? S_OK : n ? r[0].start : E_INVALIDARG, start, runtime, descriptions, responses);
		COM_RELEASE(sinks[i]);
	}

	SafeArrayDestroy(start);
	SafeArrayDestroy(runtime);
	SafeArrayDestroy(descriptions);
	SafeArrayDestroy(responses);
	for (i = 0; i < n; i++) {
		for (int k = 0; k < 3; k++)
			free(r[i].desc[k]);
		free(r[i].response);
	}
	free(r);
	free(id);
	xmlFreeDoc(job->doc);
	SysFreeString(job->id);
	free(job->working_directory);
	free(job);
	server_Release(s);
	return NULL;
}

/* IOCRServer, in the order 007's OCRServer constructor reads it */
static HRESULT ocr_ProcessID(void *p, LONG *pid) { (void)p; *pid = (LONG)getpid(); return S_OK; }

static HRESULT ocr_Run(void *p, BSTR xml, BSTR id)
{
	Server *s = SERVER(p, iface);
	char *text = Utf8FromBstr(xml);
	xmlDocPtr doc = xmlReadMemory(text, (int)strlen(text), "job.xml", "UTF-8", XML_PARSE_NONET | XML_PARSE_NOBLANKS);
	free(text);
	if (!doc)
		return E_INVALIDARG;
	Job *job = calloc(1, sizeof *job);
	pthread_t thread;
	job->server = s;
	job->doc = doc;
	job->id = SysAllocStringByteLen((const char *)id, SysStringByteLen(id));
	pthread_mutex_lock(&s->lock);
	job->working_directory = s->working_directory ? strdup(s->working_directory) : NULL;
	job->log = s->log;
	pthread_mutex_unlock(&s->lock);
	server_AddRef(s);
	if (pthread_create(&thread, NULL, run_job, job) != 0) {
		server_Release(s);
		xmlFreeDoc(doc);
		SysFreeString(job->id);
		free(job->working_directory);
		free(job);
		return E_OUTOFMEMORY;
	}
	pthread_detach(thread);
	return S_OK;
}

static HRESULT ocr_CPUUsage(void *p, LONG v) { SERVER(p, iface)->cpu_usage = v; return S_OK; }
static HRESULT ocr_Ping(void *p, VARIANT_BOOL kick_idle) { (void)p; (void)kick_idle; return S_OK; }
static HRESULT ocr_TimeOut(void *p, LONG v) { SERVER(p, iface)->timeout = v; return S_OK; }
static HRESULT ocr_Log(void *p, VARIANT_BOOL v) { SERVER(p, iface)->log = v; return S_OK; }
static HRESULT ocr_SetLicense(void *p, BSTR file, BSTR key) { (void)p; (void)file; (void)key; return IPRO_E_LICENSE; }

static HRESULT ocr_WorkingDirectory(void *p, BSTR dir)
{
	Server *s = SERVER(p, iface);
	char *d = Utf8FromBstr(dir);
	pthread_mutex_lock(&s->lock);
	free(s->working_directory);
	s->working_directory = d;
	pthread_mutex_unlock(&s->lock);
	return S_OK;
}

static HRESULT ocr_PriorityClass(void *p, LONG v) { SERVER(p, iface)->priority_class = v; return S_OK; }

static void *ocr_vtbl[] = { ocr_QueryInterface, ocr_AddRef, ocr_Release, ocr_ProcessID, ocr_Run, ocr_CPUUsage,
	ocr_Ping, ocr_TimeOut, ocr_Log, ocr_SetLicense, ocr_WorkingDirectory, ocr_PriorityClass };

/* the class factory */
static HRESULT cf_QueryInterface(void *p, const GUID *iid, void **out)
{
	if (guid_eq(iid, &IID_IUnknown) || guid_eq(iid, &IID_IClassFactory)) {
		*out = p;
		return S_OK;
	}
	*out = NULL;
	return E_NOINTERFACE;
}

static ULONG cf_AddRefRelease(void *p) { (void)p; return 1; }

static HRESULT cf_CreateInstance(void *p, void *outer, const GUID *iid, void **out)
{
	(void)p;
	*out = NULL;
	if (outer)
		return CLASS_E_NOAGGREGATION;
	Server *s = calloc(1, sizeof *s);
	if (!s)
		return E_OUTOFMEMORY;
	s->iface.lpVtbl = ocr_vtbl;
	s->cpc.lpVtbl = cpc_vtbl;
	s->cp.lpVtbl = cp_vtbl;
	s->refs = 1;
	pthread_mutex_init(&s->lock, NULL);
	HRESULT hr = server_QueryInterface(s, iid, out);
	server_Release(s);
	return hr;
}

static HRESULT cf_LockServer(void *p, int lock) { (void)p; (void)lock; return S_OK; }

static void *cf_vtbl[] = { cf_QueryInterface, cf_AddRefRelease, cf_AddRefRelease, cf_CreateInstance, cf_LockServer };
static IUnknown class_factory = { cf_vtbl };

EXPORT HRESULT DllGetClassObject(const GUID *clsid, const GUID *iid, void **out)
{
	*out = NULL;
	if (!guid_eq(clsid, &CLSID_OCRServer))
		return CLASS_E_CLASSNOTAVAILABLE;
	xmlInitParser();
	return cf_QueryInterface(&class_factory, iid, out);
}
