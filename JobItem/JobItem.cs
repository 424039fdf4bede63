/*
 * Abstract base for job items that a host runs: subclasses supply Run, GetResult, Ping and the
 * events, and the base reads parameters from the item's XML and builds the XML response.
 * Parameters are read by XPath against XElement through GetValue, so XElement must be set before
 * any GetValue call. The response is built in order: CreateJobResponseDocument makes the document
 * with its JobResponse root, CreateJobResultElement appends a JobResult to that root, the two
 * error helpers add RuntimeError or FatalError children to it, and WriteResult saves the document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    public abstract class JobItem
    {
        /// <summary>
        /// None of these delegates takes arguments or returns a value, so a handler gets no data
        /// from the event itself.
        /// </summary>
        public delegate void NeedResultDelegate();
        public delegate void NewObjectDelegate();
        public delegate void ProgressDelegate();
        public delegate void NeedParentDelegate();
        public delegate void NeedDelegateDelegate();
        public delegate void DoneDelegate();

        public abstract event NeedResultDelegate NeedResult;
        public abstract event NewObjectDelegate NewObject;
        public abstract event ProgressDelegate Progress;
        public abstract event NeedParentDelegate NeedParent;
        public abstract event NeedDelegateDelegate NeedDelegate;
        public abstract event DoneDelegate Done;

        public abstract void GetResult(out int Error, out int[] HRESULTs, out string[,] Errors, out string ResponseFile);
        public abstract void Ping(bool KickIdle, int TimeOutMilSec);
        public abstract void Run();

        // the job item's element, set by the host before Run; not inside an XDocument, so that "/@id" reads its top element
        public XElement XElement { get; set; }

        /// <summary>
        /// The parameter is optional with default(T), so a missing node returns 0 for int or null
        /// for string and never throws ParameterNotOptionalException.
        /// </summary>
        protected T GetValue<T>(string xpath)
        {
            return GetValue(xpath, true, default(T));
        }

        // the value of the node found: an element's "value" attribute (else its text), or an attribute's value
        protected T GetValue<T>(string xpath, bool optional, T defaultValue)
        {
            // The xpath must select nodes: an expression that evaluates to a string, number or
            // boolean is not an IEnumerable<object>, so the cast gives null and FirstOrDefault
            // throws. Only the first match is used, and no match gives null.
            object node = (XElement.XPathEvaluate(xpath) as IEnumerable<object>).FirstOrDefault();
            // A "value" attribute wins even when it is empty; otherwise Value joins all descendant
            // text, so <Dpi value="300"/> and <Dpi>300</Dpi> both give "300", and an empty element
            // gives "" rather than null. Any other node type, such as a text node, gives null and
            // counts as missing.
            string value = node is XElement element ? ((string)element.Attribute("value") ?? element.Value) : (node as XAttribute)?.Value;
            if (value == null)
            {
                if (!optional)
                {
                    throw new ParameterNotOptionalException();
                }
                return defaultValue;
            }
            // The invariant culture makes "1.5" parse as 1.5 for double whatever the machine's
            // locale; a string that the converter cannot parse throws from the converter.
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
        }

        /// <summary>
        /// The verbose comment becomes the root's first child, ahead of the JobResult that
        /// CreateJobResultElement appends.
        /// </summary>
        protected XDocument CreateJobResponseDocument(string jobName, bool verbose)
        {
            XElement response = new XElement("JobResponse", new XAttribute("job", jobName));
            if (verbose)
            {
                response.Add(new XComment("the response of the job item \"" + jobName + "\": one JobResult element."));
            }
            return new XDocument(new XDeclaration("1.0", "utf-8", null), response);
        }

        /// <summary>
        /// The doc must come from CreateJobResponseDocument so that doc.Root exists; each call
        /// appends a further JobResult, with the verbose comment placed just before it.
        /// </summary>
        protected XElement CreateJobResultElement(XDocument doc, string jobName, bool verbose)
        {
            XElement result = new XElement("JobResult", new XAttribute("job", jobName));
            if (verbose)
            {
                doc.Root.Add(new XComment("JobResult: the output on success, otherwise RuntimeError or FatalError elements."));
            }
            doc.Root.Add(result);
            return result;
        }

        protected void AddRuntimeErrorsToResult(XElement jobResult, int[] HRESULTs, string[,] Errors, bool verbose)
        {
            if (verbose)
            {
                jobResult.Add(new XComment("\"hresult\": the error code; \"message\", \"operation\", \"file\": what failed, where and on which file."));
            }
            // Errors is read as row 0 message, row 1 operation, row 2 file, with column i pairing
            // with HRESULTs[i], so it needs at least 3 rows and HRESULTs.Length columns or
            // indexing throws. Null strings become "". X8 prints the int's two's-complement bits,
            // so -2147467259 is written as 0x80004005.
            for (int i = 0; i < HRESULTs.Length; i++)
            {
                jobResult.Add(new XElement("RuntimeError", new XAttribute("hresult", string.Format("0x{0:X8}", HRESULTs[i])),
                    new XAttribute("message", Errors[0, i] ?? ""), new XAttribute("operation", Errors[1, i] ?? ""), new XAttribute("file", Errors[2, i] ?? "")));
            }
        }

        protected void AddFatalErrorToResult(XElement jobResult, Exception ex, bool verbose)
        {
            if (verbose)
            {
                jobResult.Add(new XComment("\"hresult\": the error code that ended the job item; \"exception\", \"message\": its cause."));
            }
            // The hresult uses the same X8 format as RuntimeError, and the exception attribute
            // holds the full type name, such as System.IO.FileNotFoundException.
            jobResult.Add(new XElement("FatalError", new XAttribute("hresult", string.Format("0x{0:X8}", ex.HResult)),
                new XAttribute("exception", ex.GetType().FullName), new XAttribute("message", ex.Message)));
        }

        protected void WriteResult(XDocument doc, string path)
        {
            // Save creates the file at path or overwrites an existing one.
            doc.Save(path);
        }
    }
}
