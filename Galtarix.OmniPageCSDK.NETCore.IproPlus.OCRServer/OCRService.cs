/*
 * Turns an image-cleanup request into job XML, starts it on the server under a new GUID, and
 * remembers that GUID. The XML file supplies the input and output paths and pages, and the JSON
 * argument supplies the status folder. OnDone raises Done only for remembered IDs and forgets each
 * one as it fires, so every job reports once. Done can fire only after ConnectEvents has
 * subscribed to the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	public delegate void _IOCRServiceEvents_DoneEventHandler(string ID, int StartError, Array JobItemStartErrors,
		Array RuntimeErrors, Array RuntimeErrorDescriptions, Array ResponseXMLFiles);

	// OCRService - hands jobs to an OCR server and raises Done for the jobs it started
	public class OCRService
	{
		private OCRServer.OCRServer server = new OCRServer.OCRServer();
		private HashSet<string> jobs = new HashSet<string>();

		public event _IOCRServiceEvents_DoneEventHandler Done;

		public bool AsynchronousMode { private get; set; }

		public int JobStatusResponseInterval { private get; set; }

		public void ConnectEvents()
		{
			server.OnDone += OnDone;
		}

		public string ImageCleanup(string xmlFile, string jobArg)
		{
			// Only the first //ArgsString/input element is used. If it is missing, input is null
			// and the reads below throw NullReferenceException.
			XElement input = XDocument.Load(xmlFile).XPathSelectElement("//ArgsString/input");
			// GetProperty throws KeyNotFoundException when StatusFolderPath is absent.
			string statusFolder = JsonDocument.Parse(jobArg).RootElement.GetProperty("StatusFolderPath").GetString();
			string ID = Guid.NewGuid().ToString();

			// For an ID such as "x", the response XML path is the status folder plus "x.xml". A
			// missing Pages element is null and is simply left out.
			XElement job = new XElement("Job", new XAttribute("id", ID),
				new XElement("JobItem", new XAttribute("type", "ImageCleanup"),
					new XElement("Input", (string)input.Element("InputFilePath")),
					new XElement("Output", (string)input.Element("OutputFilePath")),
					input.Element("Pages"),
					new XElement("OutputXML", new XAttribute("value", Path.Combine(statusFolder, ID + ".xml")))));

			// The ID is added before Run inside the lock, so an OnDone for this job on another
			// thread waits until both are done and then finds the ID.
			lock (jobs)
			{
				jobs.Add(ID);
				server.Run(job.ToString(), ID);
			}
			return ID;
		}

		private void OnDone(string ID, int StartError, int[] StartErrors, int[][] RuntimeErrors,
			string[][,] RuntimeErrorDescriptions, string[] ResponseXMLFiles)
		{
			// Remove fails for unknown or already reported IDs. Done is invoked outside the lock.
			lock (jobs)
				if (!jobs.Remove(ID))
					return;
			Done?.Invoke(ID, StartError, StartErrors, RuntimeErrors, RuntimeErrorDescriptions, ResponseXMLFiles);
		}
	}
}
