/*
 * Rewrites the SelectedPages argument in input.xml into an explicit Pages array, saves the file,
 * then runs an OCRService image-cleanup job on it and blocks until the job's Done event arrives or
 * an hour passes. Main and the Done handler share the job ID, the Err exit code and the done
 * semaphore. Main sets ID once ImageCleanup returns. The handler fills Err only for a matching ID
 * and then releases the semaphore, and Main exits with Err after the wait.
 */
using System;
using System.Threading;
using System.Xml;
using System.Linq;
using Galtarix.OmniPageCSDK.IproPlus;

namespace IWR
{
    class Program
    {
        private static int timeout = 3600000; // 1 hour, in ms 
        private static OCRService OCRService = null;
        /// <summary>
        /// Starts at zero with a maximum of one, so WaitOne in Main blocks until the Done handler
        /// releases it; a second release before a wait would throw SemaphoreFullException.
        /// </summary>
        private static Semaphore done = new Semaphore(0, 1);
        /// <summary>
        /// Set from the ImageCleanup return value; the Done handler ignores events whose ID
        /// differs.
        /// </summary>
        private static string ID;

        /// <summary>
        /// Process exit code: the start error, else the first nonzero runtime error, or -4 on
        /// timeout or handler exception.
        /// </summary>
        private static int Err = 0;

        /// <summary>
        /// Parses v as &lt;first:count&gt; and inserts, as the first child of inp, a Pages element
        /// of type array holding count integer Page children numbered upward from first. Empty or
        /// malformed text returns without inserting anything, and non-numeric parts make
        /// Convert.ToInt32 throw to the caller.
        /// </summary>
        private static void InsertSelectedPages(XmlDocument doc, XmlNode inp, string v)
        {
            // discard if lacking arguments
            if (v == "") return;
            // discard if not matching syntax <i:j>
            if (v.ElementAt(0) != '<') return;
            if (v.ElementAt(v.Length - 1) != '>') return;
            if (!v.Contains(':')) return;
            // extract j, check bounds
            string t = v.Substring((v.IndexOf(':') + 1));
            // Drops the closing '>' so t holds only the text after the colon, which is the count.
            t = t.Substring(0, t.Length-1);
            int c2 = Convert.ToInt32(t);
            if (c2 <= 0) return;
            // extract i, check bounds
            t = v.Substring(1, (v.Length - 1 - t.Length - 2));
            int c1 = Convert.ToInt32(t);
            // Zero is accepted as a first page, while the count must be at least one.
            if (c1 < 0) return;
            // create pages markup
            XmlNode pagesNode = doc.CreateNode(XmlNodeType.Element, "Pages", "");
            XmlAttribute pagesTypeAttr = doc.CreateAttribute("type");
            pagesNode.Attributes.InsertAfter(pagesTypeAttr, null);
            pagesNode.Attributes["type"].Value = "array";
            // InsertAfter with a null reference places the node first among the existing children
            // of inp.
            XmlNode pagesResultNode = inp.InsertAfter(pagesNode, null);

            // Each Page is inserted at the front, so looping downward leaves them ascending; for
            // "<3:4>" the loop runs 6, 5, 4, 3 and the result lists pages 3, 4, 5, 6.
            for (int i = c1+c2-1; i >= c1; i--) {
                XmlNode pageNode = doc.CreateNode(XmlNodeType.Element, "Page", "");
                XmlAttribute pageValueAttr = doc.CreateAttribute("value");
                pageNode.Attributes.InsertAfter(pageValueAttr, null);
                pageNode.Attributes["value"].Value = i.ToString();
                XmlAttribute pageTypeAttr = doc.CreateAttribute("type");
                pageNode.Attributes.InsertAfter(pageTypeAttr, null);
                pageNode.Attributes["type"].Value = "integer";
                pagesResultNode.InsertAfter(pageNode, null);
            }
        }
        static void Main(string[] args)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load("input.xml");

            XmlNode input = doc.SelectSingleNode(@"//ArgsString/input");
            // A missing SelectedPages makes ArgsSelectedPages null, and the resulting exception is
            // swallowed, leaving the document unchanged. The element is removed before parsing, so
            // text that fails to parse leaves neither SelectedPages nor Pages.
            try {
                XmlNode ArgsSelectedPages = doc.SelectSingleNode(@"//ArgsString/input/SelectedPages");
                string val = ArgsSelectedPages.InnerText;
                input.RemoveChild(ArgsSelectedPages);
                InsertSelectedPages(doc, input, val);
            } catch(Exception e) {
            }
            // The rewritten document is saved back to input.xml because that same path is later
            // passed to ImageCleanup.
            doc.Save("input.xml");
            // Get the inputFile text field.
            XmlNode InputFile = doc.SelectSingleNode(@"//ArgsString/input/InputFilePath");
            // These lookups are not guarded, so a missing element throws before the service is
            // created.
            string iFile = InputFile.InnerText;

            // Get the statusFolder text field.
            XmlNode StatusFolder = doc.SelectSingleNode(@"//ArgsString/input/StatusFolderPath");
            string sFolder = StatusFolder.InnerText;

            // Get the resultsFile text field.
            XmlNode ResultsFile = doc.SelectSingleNode(@"//ArgsString/input/OutputFilePath");
            string oFile = ResultsFile.InnerText;

            /* show the flow of the program */
            Console.WriteLine("/* reading input.xml ... */");
            Console.WriteLine("-InputFilePath: " + iFile);
            Console.WriteLine("-StatusFolderPath: " + sFolder);
            Console.WriteLine("-OutputFilePath: " + oFile);

            Console.WriteLine("/* creating new OCRService object ... */");
            OCRService = new OCRService();

            Console.WriteLine("/* setting asynchronius mode ... */");
            OCRService.AsynchronousMode = false;

            Console.WriteLine("/* setting progress response interval ... */");
            OCRService.JobStatusResponseInterval = 1000;       // 1 second

            Console.WriteLine("/* connecting to events ... */");
            OCRService.ConnectEvents();

            Console.WriteLine("/* building event arguments ... */");
            // Builds a one-field JSON object for the job. Backslashes are doubled before quotes
            // are escaped, so the backslashes added for quotes are not doubled again; C:\status
            // becomes {"StatusFolderPath":"C:\\status"}.
            String jobArg = "{\"StatusFolderPath\":\"" + sFolder.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}";

            Console.WriteLine("/* connecting to events ... */");
            // The handler compares the event ID with ID, which is assigned only after ImageCleanup
            // returns.
            OCRService.Done += new _IOCRServiceEvents_DoneEventHandler(OCRService_Done);

            Console.WriteLine("/* starting the job ... */");
            ID = OCRService.ImageCleanup("input.xml", jobArg);

            Console.WriteLine("job ID: " + ID);

            Console.WriteLine("/* waiting for the job results ... */");
            // Blocks until the Done handler releases the semaphore; after an hour without a
            // release the exit code becomes -4.
            if (!done.WaitOne(timeout))
                Err = -4;

            Console.WriteLine("/* exiting with error code:" + Err + "... */");
            Environment.Exit(Err);
        }
        // event when job is done
        private static void OCRService_Done(string _ID, int StartError, Array JobItemStartErrors,
                                                              Array RuntimeErrors, Array RuntimeErrorDescriptions,
                                                              Array ResponseXMLFiles)
        {
            // Events for other jobs return before the try block, so they neither set Err nor
            // release the semaphore.
            if (ID != _ID)
                return;
            try
            {
                Console.WriteLine("Event Done: " + ID);

                Console.WriteLine(string.Format("StartError: {0}", StartError));

                Console.Write("StartErrors: ");
                // The start error seeds the exit code; the runtime errors below replace it only
                // while it is still zero.
                Err = StartError;
                if (JobItemStartErrors != null)
                {
                    Console.WriteLine(JobItemStartErrors.GetLength(0));

                    foreach (var obj in JobItemStartErrors)
                    {
                        try
                        {
                            Console.WriteLine(obj.ToString());
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                else
                    Console.WriteLine("  OK");

                Console.Write("RuntimeErrors: ");
                if (RuntimeErrors != null)
                {
                    Console.WriteLine(RuntimeErrors.GetLength(0));

                    int[][] errors = new int[RuntimeErrors.GetLength(0)][];

                    for (int i = 0; i < RuntimeErrors.GetLength(0); i++)
                    {
                        int result = 0;

                        // Each entry is cast to an int array whose first element is taken as that
                        // job item's error code; a null entry counts as 0.
                        errors[i] = (int[])RuntimeErrors.GetValue(i);
                        if (errors[i] != null)
                            result = errors[i][0];

                        Console.WriteLine(string.Format("Job: {0}. {1}", i, result));

                        // Keeps the first nonzero code: StartError 0 with results 0, 7, 3 gives
                        // Err 7.
                        if (Err == 0)
                            Err = result;
                    }

                }
                else
                    Console.WriteLine("  OK");

                Console.Write("RuntimeErrorDescriptions:");
                if (RuntimeErrorDescriptions != null)
                {
                    Console.WriteLine(RuntimeErrorDescriptions.GetLength(0));

                    for (int i = 0; i < RuntimeErrorDescriptions.GetLength(0); i++)
                    {
                        Console.Write(string.Format("Job: {0}. ", i));

                        // Each entry is a two-dimensional string array, printed one column at a
                        // time by the nested loops below, with one tab-indented line per cell.
                        string[,] descr = (string[,])RuntimeErrorDescriptions.GetValue(i);

                        if (descr == null)
                            Console.WriteLine("-");
                        else
                        {

                            for (int j = 0; j < descr.GetLength(1); j++)
                            {
                                for (int k = 0; k < descr.GetLength(0); k++)
                                {
                                    Console.WriteLine("\t" + descr[k, j]);
                                }
                            }
                        }
                    }

                }
                else
                    Console.WriteLine("  OK");

                Console.WriteLine("ResponseXMLFiles:");
                if (ResponseXMLFiles != null)
                {
                    foreach (var obj in ResponseXMLFiles)
                    {
                        try
                        {
                            Console.WriteLine(obj.ToString());
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                else
                    Console.WriteLine(" no response XML file");

                Console.WriteLine("Event Done ends.");
            }
            catch (Exception ex)
            {
                // An exception anywhere in the reporting replaces the exit code with -4.
                Err = -4;
                // in case of exception, just print the whole exception
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                // Runs on every path past the ID check, so Main's wait ends once the matching
                // event arrives.
                done.Release();
            }
        }
        // event each HeartBeatInterval
        static void OCRService_HeartBeat()
        {
            // Writes a progress dot with no newline.
            Console.Write(".");
        }
    }
}
