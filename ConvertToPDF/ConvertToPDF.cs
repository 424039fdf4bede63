/*
 * Converts one office document to PDF by starting a private LibreOffice process and driving it
 * over a UNO pipe connection. Run reads the job parameters from the XML element of the JobItem
 * base class, builds a unique pipe name and a temporary profile folder, launches soffice.exe, and
 * then calls Convert on a worker thread bounded by a timeout. Convert and Run share their outcome
 * through the Exception, HRESULTs and Errors properties. After cleanup, Run writes an optional XML
 * response file, sets HasResult and raises Done. GetResult and Ping read that shared state
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Win32;
using System.IO;
using System.Management;
using System.Xml.XPath;
using System.Threading;

namespace ConvertToPDF
{
    [ComVisible(true)]
    [Guid("6b13341b-3c63-4e14-b0d5-79b8927d44f9")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ConvertToPDF : Galtarix.OmniPageCSDK.IproPlus.JobItem
    {
        /// <summary>
        /// The add and remove accessors are empty, so any handler attached to this event is dropped
        /// and the event is never raised; the same holds for the next four events.
        /// </summary>
        public override event Galtarix.OmniPageCSDK.IproPlus.JobItem.NeedResultDelegate NeedResult
        {
            add { }
            remove { }
        }

        public override event Galtarix.OmniPageCSDK.IproPlus.JobItem.NewObjectDelegate NewObject
        {
            add { }
            remove { }
        }

        public override event Galtarix.OmniPageCSDK.IproPlus.JobItem.ProgressDelegate Progress
        {
            add { }
            remove { }
        }

        public override event Galtarix.OmniPageCSDK.IproPlus.JobItem.NeedParentDelegate NeedParent
        {
            add { }
            remove { }
        }

        public override event Galtarix.OmniPageCSDK.IproPlus.JobItem.NeedDelegateDelegate NeedDelegate
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Done is the only event backed by a real field; Run raises it once at the end, and Ping
        /// can raise it again.
        /// </summary>
        public override event Galtarix.OmniPageCSDK.IproPlus.JobItem.DoneDelegate Done;

        /// <summary>
        /// HRESULT used when the LibreOffice install path cannot be found in the registry.
        /// </summary>
        internal const int RPC_E_FAULT = unchecked((int)0x80010104);

        /// <summary>
        /// Path of the XML response file, set by Run only after that file has been written.
        /// </summary>
        public string XMLOutput { get; set; }
        /// <summary>
        /// Set to true as the last step of Run, after the response file is written or skipped; Ping
        /// checks it before raising Done.
        /// </summary>
        private bool HasResult { get; set; }
        /// <summary>
        /// Holds the first fatal failure: a missing parameter, a missing registry key, a timeout,
        /// an exception from Convert, or a failure while writing the response file.
        /// </summary>
        public Exception Exception { get; set; }
        /// <summary>
        /// Set only by Convert when loading or saving fails, as a one-element array. A null value
        /// after Run means the store step succeeded or was never reached.
        /// </summary>
        public int[] HRESULTs { get; set; }
        /// <summary>
        /// A 3x1 array whose rows are the error message, the stage ("Load" or "Save") and the file
        /// path involved.
        /// </summary>
        private string[,] Errors { get; set; }

        /// <summary>
        /// Reports a fatal exception as its HResult and success as 0. Load and save failures do not
        /// change Error; they appear only in HRESULTs and Errors.
        /// </summary>
        public override void GetResult(out int Error, out int[] HRESULTs, out string[,] Errors, out string ResponseFile)
        {
            if (Exception == null)
            {
                Error = 0;
            }
            else
            {
                Error = Exception.HResult;
            }
            HRESULTs = this.HRESULTs;
            Errors = this.Errors;
            ResponseFile = XMLOutput;
        }

        /// <summary>
        /// Raises Done again only when Run has finished, the caller asks for it through KickIdle,
        /// and a handler is attached.
        /// </summary>
        public override void Ping(bool KickIdle, int TimeOutMilSec)
        {
            if (HasResult && KickIdle && Done != null)
            {
                Done();
            }
        }

        /// <summary>
        /// Must run after soffice has been started with a matching --accept pipe name, because it
        /// connects to the pipe named by uniquekey. Load and save failures are recorded in HRESULTs
        /// and Errors instead of being thrown; all other UNO failures propagate to the calling
        /// thread.
        /// </summary>
        internal void Convert(string input, string output, string installpath, string uniquekey, unoidl.com.sun.star.beans.PropertyValue[] filterproperties)
        {
            string sURETypeDirLocation = string.Format("file:///{0}/", installpath.Replace('\\', '/'));
            Dictionary<string, string> arguments = new Dictionary<string, string>() { { "URE_BOOTSTRAP", sURETypeDirLocation + "fundamental.ini" } };
            unoidl.com.sun.star.uno.XComponentContext xLocalComponentContext = uno.util.Bootstrap.defaultBootstrap_InitialComponentContext(null, arguments.GetEnumerator());

            unoidl.com.sun.star.bridge.XUnoUrlResolver xUrlResolver = unoidl.com.sun.star.bridge.UnoUrlResolver.create(xLocalComponentContext);
            unoidl.com.sun.star.uno.XComponentContext xRemoteContext = null;
            // Retries every 500 ms for as long as soffice has not yet opened the pipe. The loop
            // has no limit of its own; only the timeout in Run, which aborts this thread, ends a
            // wait that never succeeds.
            while (true)
            {
                try
                {
                    xRemoteContext = xUrlResolver.resolve(string.Format("uno:pipe,name={0};urp;StarOffice.ComponentContext", uniquekey)) as unoidl.com.sun.star.uno.XComponentContext;
                }
                catch (unoidl.com.sun.star.connection.NoConnectException)
                {
                    System.Threading.Thread.Sleep(500);
                    continue;
                }
                break;
            }

            unoidl.com.sun.star.lang.XMultiComponentFactory xRemoteServiceManager = xRemoteContext.getServiceManager();
            // The configuration provider is used to write product settings into the private
            // profile before any document is opened.
            unoidl.com.sun.star.lang.XMultiServiceFactory ConfigurationProvider = xRemoteServiceManager.createInstanceWithContext("com.sun.star.configuration.ConfigurationProvider", xRemoteContext) as unoidl.com.sun.star.lang.XMultiServiceFactory;

            unoidl.com.sun.star.beans.PropertyValue nodepath = new unoidl.com.sun.star.beans.PropertyValue() { Name = "nodepath", Value = new uno.Any("org.openoffice.Setup/Product") };
            uno.Any[] cfgnode = new uno.Any[] { new uno.Any(typeof(unoidl.com.sun.star.beans.PropertyValue), nodepath) };
            // Opens the org.openoffice.Setup/Product node for update. The two replacements take
            // effect only once commitChanges is called.
            unoidl.com.sun.star.container.XHierarchicalNameReplace hierarchicalnamereplace = ConfigurationProvider.createInstanceWithArguments("com.sun.star.configuration.ConfigurationUpdateAccess", cfgnode) as unoidl.com.sun.star.container.XHierarchicalNameReplace;
            hierarchicalnamereplace.replaceByHierarchicalName("ooSetupVersion", new uno.Any(""));
            hierarchicalnamereplace.replaceByHierarchicalName("ooName", new uno.Any("OCR Service"));
            unoidl.com.sun.star.util.XChangesBatch xchangesbatch = hierarchicalnamereplace as unoidl.com.sun.star.util.XChangesBatch;
            xchangesbatch.commitChanges();

            unoidl.com.sun.star.frame.XDesktop xRemoteDesktop = xRemoteServiceManager.createInstanceWithContext("com.sun.star.frame.Desktop", xRemoteContext) as unoidl.com.sun.star.frame.XDesktop;
            unoidl.com.sun.star.frame.XComponentLoader xLoader = xRemoteDesktop as unoidl.com.sun.star.frame.XComponentLoader;

            // Hidden loads the document without showing a window; "_blank" asks for a new frame.
            unoidl.com.sun.star.beans.PropertyValue[] loadproperties = new unoidl.com.sun.star.beans.PropertyValue[] {
                new unoidl.com.sun.star.beans.PropertyValue() { Name = "Hidden", Value = new uno.Any(true) }
            };
            unoidl.com.sun.star.lang.XComponent xComponent = null;
            // The desktop must support component loading; otherwise the conversion cannot
            // continue.
            if (xLoader == null)
            {
                throw new ArgumentNullException();
            }
            unoidl.com.sun.star.lang.XServiceInfo documentinfo = null;

            try
            {
                xComponent = xLoader.loadComponentFromURL(string.Format("file:///{0}", input.Replace('\\', '/')), "_blank", 0, loadproperties);
            }
            catch (Exception ex)
            {
                // A failed load is recorded and the office instance is shut down. The method then
                // returns normally, so Run treats the process as already closed and does not kill
                // it.
                HRESULTs = new int[] { ex.HResult };
                Errors = new string[,] { { ex.Message }, { "Load" }, { input } };
                xRemoteDesktop.terminate();
                return;
            }
            documentinfo = xComponent as unoidl.com.sun.star.lang.XServiceInfo;

            // The export filter must match the document type, so it is chosen from the services
            // the loaded component supports. Writer export is the fallback; for example, a
            // component that supports SpreadsheetDocument gets calc_pdf_Export.
            string filterName = "writer_pdf_Export";
            if (documentinfo.supportsService("com.sun.star.sheet.SpreadsheetDocument"))
            {
                filterName = "calc_pdf_Export";
            }
            else if (documentinfo.supportsService("com.sun.star.presentation.PresentationDocument"))
            {
                filterName = "impress_pdf_Export";
            }
            else if (documentinfo.supportsService("com.sun.star.drawing.DrawingDocument"))
            {
                filterName = "draw_pdf_Export";
            }
            else if (documentinfo.supportsService("com.sun.star.text.WebDocument"))
            {
                filterName = "writer_web_pdf_Export";
            }

            // Overwrite replaces an existing output file, and FilterData passes the PDF options
            // built in Run to the chosen filter.
            unoidl.com.sun.star.beans.PropertyValue[] storeproperties = new unoidl.com.sun.star.beans.PropertyValue[] {
                new unoidl.com.sun.star.beans.PropertyValue() { Name = "Overwrite", Value = new uno.Any(true) },
                new unoidl.com.sun.star.beans.PropertyValue() { Name = "FilterData", Value = new uno.Any(typeof(unoidl.com.sun.star.beans.PropertyValue[]), filterproperties) },
                new unoidl.com.sun.star.beans.PropertyValue() { Name = "FilterName", Value = new uno.Any(filterName) }
            };
            try
            {
                (xComponent as unoidl.com.sun.star.frame.XStorable).storeToURL(string.Format("file:///{0}", output.Replace('\\', '/')), storeproperties);
            }
            catch (Exception ex)
            {
                // A failed save is recorded, but the document is still disposed and the desktop
                // terminated below.
                HRESULTs = new int[] { ex.HResult };
                Errors = new string[,] { { ex.Message }, { "Save" }, { output } };
            }
            xComponent.dispose();
            xRemoteDesktop.terminate();
        }

        /// <summary>
        /// Runs the whole job and never throws; every failure ends up in Exception, HRESULTs or
        /// Errors. Done is raised at the end in all cases.
        /// </summary>
        public override void Run()
        {
            Process process = null;
            string uniquefolder = null;
            bool killprocess = false;
            string uniquekey = null;
            string output = "";
            // The default of 300000 ms is used in cleanup if reading the parameters fails before
            // the TimeOut property is read.
            int timeout = 300000;
            try
            {
                string installpath = "";
                string input = GetValue<string>(".//Input");
                if (string.IsNullOrEmpty(input))
                {
                    throw new Galtarix.OmniPageCSDK.IproPlus.ParameterNotOptionalException();
                }
                output = GetValue<string>(".//Output");
                if (string.IsNullOrEmpty(output))
                {
                    throw new Galtarix.OmniPageCSDK.IproPlus.ParameterNotOptionalException();
                }
                // TimeOut is given in seconds and defaults to 300, which gives 300000 ms here.
                timeout = (GetValue<int>(".//Property[@propertyname='TimeOut']", true, 300) * 1000);

                // The default value of this LibreOffice key supplies the folder that holds
                // soffice.exe and the UNO bootstrap ini. Without the key, the job fails with
                // RPC_E_FAULT.
                using (RegistryKey installpathkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\LibreOffice\UNO\InstallPath", false))
                {
                    if (installpathkey == null)
                    {
                        throw new System.Runtime.InteropServices.COMException(null, RPC_E_FAULT);
                    }
                    installpath = installpathkey.GetValue(null) as string;
                }

                // The job's id attribute makes the pipe name and temp folder distinct per job.
                XAttribute id = (XElement.XPathEvaluate("/@id") as IEnumerable<object>).Cast<XAttribute>().FirstOrDefault();
                // Every character other than a letter, digit, '-' or '_' becomes '_', so the id is
                // usable in a folder name and a pipe name. For example, "job 7/a" becomes
                // "job_7_a", and a missing or empty id gives "".
                string safeid = (id == null || string.IsNullOrEmpty(id.Value)) ? "" : new string(id.Value.Select(c => (char.IsLetterOrDigit(c) || c == '-' || c == '_') ? c : '_').ToArray());
                // For process id 1234 and the id above, the key is "ConvertToPDF(1234)job_7_a". It
                // names both the pipe and the temp folder.
                uniquekey = string.Format("ConvertToPDF({0}){1}", Process.GetCurrentProcess().Id, safeid);
                uniquefolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), uniquekey)).FullName;
                // -env:UserInstallation points soffice at a fresh profile inside the temp folder.
                // --accept opens the same pipe name that Convert resolves.
                string cmdline = string.Format(@"--nologo --nodefault --norestore --nolockcheck -env:UserInstallation=""file:///{0}/"" --accept=pipe,name={1};urp;", uniquefolder.Replace('\\', '/'), uniquekey);
                process = new Process() { StartInfo = { FileName = Path.Combine(installpath, "soffice.exe"), Arguments = cmdline } };
                process.Start();
                // From here on, the finally block kills any matching soffice process unless the
                // worker thread clears this flag after a normal Convert.
                killprocess = true;

                // Each option is read from a Property element with a matching propertyname and
                // falls back to the default shown when it is absent. Enum values are cast to int
                // before being wrapped in uno.Any.
                List<unoidl.com.sun.star.beans.PropertyValue> propertyvalues = new List<unoidl.com.sun.star.beans.PropertyValue>();
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "PageRange", Value = new uno.Any(GetValue<string>(".//Property[@propertyname='PageRange']", true, "")) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "UseLosslessCompression", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='UseLosslessCompression']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "Quality", Value = new uno.Any(GetValue<int>(".//Property[@propertyname='Quality']", true, 80)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "ReduceImageResolution", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='ReduceImageResolution']", true, true)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "MaxImageResolution", Value = new uno.Any((int)GetValue<Design.PDFIMAGERESOLUTION>(".//Property[@propertyname='MaxImageResolution']", true, Design.PDFIMAGERESOLUTION.DPI_300)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "Watermark", Value = new uno.Any(GetValue<string>(".//Property[@propertyname='Watermark']", true, "")) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "TiledWatermark", Value = new uno.Any(GetValue<string>(".//Property[@propertyname='TiledWatermark']", true, "")) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "IsAddStream", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='IsAddStream']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "SelectPdfVersion", Value = new uno.Any((int)GetValue<Design.PDFVERSION>(".//Property[@propertyname='SelectPdfVersion']", true, Design.PDFVERSION.PDF_15)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "UseTaggedPDF", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='UseTaggedPDF']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "ExportFormFields", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='ExportFormFields']", true, true)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "FormsType", Value = new uno.Any((int)GetValue<Design.PDFFORMSTYPE>(".//Property[@propertyname='FormsType']", true, Design.PDFFORMSTYPE.FDF)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "AllowDuplicateFieldNames", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='AllowDuplicateFieldNames']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "ExportBookmarks", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='ExportBookmarks']", true, true)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "ExportNotes", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='ExportNotes']", true, true)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "ExportPlaceholders", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='ExportPlaceholders']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "IsSkipEmptyPages", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='IsSkipEmptyPages']", true, true)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "UseReferenceXObject", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='UseReferenceXObject']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "ExportNotesPages", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='ExportNotesPages']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "ExportOnlyNotesPages", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='ExportOnlyNotesPages']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "SinglePageSheets", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='SinglePageSheets']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "ExportHiddenSlides", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='ExportHiddenSlides']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "UseTransitionEffects", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='UseTransitionEffects']", true, true)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "ExportBookmarksToPDFDestination", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='ExportBookmarksToPDFDestination']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "ConvertOOoTargetToPDFTarget", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='ConvertOOoTargetToPDFTarget']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "ExportLinksRelativeFsys", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='ExportLinksRelativeFsys']", true, true)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "PDFViewSelection", Value = new uno.Any((int)GetValue<Design.PDFVIEWSELECTION>(".//Property[@propertyname='PDFViewSelection']", true, Design.PDFVIEWSELECTION.DEFAULT)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "DocumentOpenPassword", Value = new uno.Any(GetValue<string>(".//Property[@propertyname='DocumentOpenPassword']", true, "")) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "PermissionPassword", Value = new uno.Any(GetValue<string>(".//Property[@propertyname='PermissionPassword']", true, "")) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "EncryptFile", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='EncryptFile']", true, false)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "Printing", Value = new uno.Any((int)GetValue<Design.PDFPRINTING>(".//Property[@propertyname='Printing']", true, Design.PDFPRINTING.HIGH_RESOLUTION)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "Changes", Value = new uno.Any((int)GetValue<Design.PDFCHANGES>(".//Property[@propertyname='Changes']", true, Design.PDFCHANGES.ANY)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "EnableCopyingOfContent", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='EnableCopyingOfContent']", true, true)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "EnableTextAccessForAccessibilityTools", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='EnableTextAccessForAccessibilityTools']", true, true)) });
                propertyvalues.Add(new unoidl.com.sun.star.beans.PropertyValue() { Name = "RestrictPermissions", Value = new uno.Any(GetValue<bool>(".//Property[@propertyname='RestrictPermissions']", true, false)) });

                // Convert runs on its own thread so that a hung connection or conversion can be
                // bounded by the timeout. The flag is cleared only after Convert returns without
                // throwing.
                Thread convertThread = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        Convert(input, output, installpath, uniquekey, propertyvalues.ToArray());
                        killprocess = false;
                    }
                    catch (Exception ex)
                    {
                        // An abort caused by the timeout is not recorded here; the main thread
                        // records the timeout error itself.
                        if ((ex is ThreadAbortException) == false)
                        {
                            Exception = ex;
                        }
                    }
                    return;
                }));
                convertThread.Start();
                // On timeout the thread is aborted and, whether or not the abort succeeds, the
                // finally block throws the timeout COMException, which the outer catch stores in
                // Exception.
                if (convertThread.Join(timeout) == false)
                {
                    try
                    {
                        try
                        {
                            convertThread.Abort();
                        }
                        catch { }
                    }
                    finally
                    {
                        throw new System.Runtime.InteropServices.COMException(null, unchecked((int)0x8004C41D));
                    }
                }
            }
            catch (Exception ex)
            {
                Exception = ex;
            }
            finally
            {
                // Kill candidates are found through WMI by their command line containing this
                // job's --accept argument, so only processes of this job match. The name check
                // strips the extension, so both soffice.exe and soffice.bin match.
                if (killprocess)
                {
                    string arg = string.Format("--accept=pipe,name={0};urp;", uniquekey);
                    try
                    {
                        ManagementClass managementClass = new ManagementClass("Win32_Process");
                        foreach (ManagementObject mo in managementClass.GetInstances())
                        {
                            if (Path.GetFileNameWithoutExtension((string)mo["Name"]).ToLower() == "soffice" && ((string)mo["CommandLine"]).Contains(arg))
                            {
                                try
                                {
                                    Process p = Process.GetProcessById((int)(uint)mo["ProcessId"]);
                                    if (p != null)
                                    {
                                        p.Kill();
                                    }
                                }
                                catch
                                {
                                    // Clearing process skips the wait below when killing fails.
                                    process = null;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // If the WMI query itself fails, the wait below is also skipped.
                        process = null;
                    }
                }
                // Waits up to the same timeout for the started process to exit before its profile
                // folder is removed.
                if (process != null)
                {
                    process.WaitForExit(timeout);
                }
                if (uniquefolder != null)
                {
                    // pFrom ends with two null characters because the shell reads it as a list of
                    // null-terminated paths closed by an empty one.
                    SHFILEOPSTRUCT shFile = new SHFILEOPSTRUCT()
                    {
                        wFunc = 3,
                        pFrom = uniquefolder + "\0\0",
                        fFlags = 0x14 + 0x400     // FOF_SILENT | FOF_NOCONFIRMATION | FOF_NOERRORUI
                    };
                    SHFileOperation(ref shFile);
                }
            }
            // The response file is written only when OutputXML has a non-empty value attribute;
            // otherwise XMLOutput stays null.
            try
            {
                XAttribute resultpath = (XElement.XPathEvaluate(".//OutputXML/@value") as IEnumerable<object>).Cast<XAttribute>().FirstOrDefault();
                if (resultpath != null && string.IsNullOrEmpty(resultpath.Value) == false)
                {
                    bool verbose = false;
                    XAttribute verboseattribute = (XElement.XPathEvaluate(".//OutputXML/@verbose") as IEnumerable<object>).Cast<XAttribute>().FirstOrDefault();
                    if (verboseattribute != null)
                    {
                        // An unparsable verbose value leaves verbose false.
                        bool.TryParse(verboseattribute.Value, out verbose);
                    }
                    XDocument xDocument = CreateJobResponseDocument("Convert to PDF", verbose);
                    XElement jobresult = CreateJobResultElement(xDocument, "Convert to PDF", verbose);
                    // There are three outcomes: an Output element naming the PDF on success,
                    // runtime errors from a failed load or save, or the fatal exception.
                    if (Exception == null)
                    {
                        if (HRESULTs == null)
                        {
                            XElement file = new XElement("Output");
                            file.Add(new XAttribute("file", output));
                            jobresult.AddFirst(file);
                            if (verbose)
                            {
                                jobresult.AddFirst(new XComment("\"file\": the generated PDF (.pdf) file."));
                            }
                        }
                        else
                        {
                            AddRuntimeErrorsToResult(jobresult, HRESULTs, Errors, true);
                        }
                    }
                    else
                    {
                        AddFatalErrorToResult(jobresult, Exception, verbose);
                    }
                    WriteResult(xDocument, resultpath.Value);
                    XMLOutput = resultpath.Value;
                }
            }
            catch (Exception ex)
            {
                // A failure while writing the response replaces any earlier exception in
                // Exception.
                Exception = ex;
            }
            // HasResult is set before Done is raised, so a handler that calls Ping or GetResult
            // already sees the final state.
            HasResult = true;
            if (Done != null)
            {
                Done();
            }
            return;
        }

        /// <summary>
        /// Runs during COM registration and sets ThreadingModel to Apartment under
        /// CLSID\{guid}\InprocServer32 for this class's GUID in braces format.
        /// </summary>
        [ComRegisterFunction]
        private static void Register(Type type)
        {
            if (type != null)
            {
                using (RegistryKey clsidkey = Registry.ClassesRoot.OpenSubKey("CLSID"))
                {
                    // The key is opened writable because InprocServer32 beneath it is changed.
                    RegistryKey key = clsidkey.OpenSubKey(type.GUID.ToString("B"), true);
                    try
                    {
                        using (RegistryKey key2 = key.OpenSubKey("InprocServer32", true))
                        {
                            key2.SetValue("ThreadingModel", "Apartment", RegistryValueKind.String);
                        }
                    }
                    finally
                    {
                        if (key != null)
                        {
                            key.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shell file operation used only to remove the temporary profile folder in cleanup.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        static extern int SHFileOperation([In] ref SHFILEOPSTRUCT lpFileOp);

        /// <summary>
        /// Sequential Unicode layout with the fields in this order, so the structure marshals in
        /// the layout the shell expects; reordering the fields would break the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public uint wFunc;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pFrom;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pTo;
            public int fFlags;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpszProgressTitle;
        }
    }
}
