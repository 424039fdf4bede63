namespace Galtarix.OmniPageCSDK.IproPlus
{
	using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using System.Security;

	/// <summary>
	/// <p> Objects of this class provides statistics for the recognition process. It
	/// </p><p> may be either information about the exact numbers of recognized characters, fields,
	/// </p><p> etc. or about the timing of the recognition for each sub-step.
	/// </p><p> Internally it encapsulates IIpeStatistics interface.
	/// </p>
	/// </summary>
	public class Statistics:CoClass
	{
		/// <summary> API function for retrieving CharNum</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetCharNumDelegate pGetCharNum;
		/// <summary> API function for retrieving WordNum</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetWordNumDelegate pGetWordNum;
		/// <summary> API function for retrieving RejectedCharNum</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetRejectedCharNumDelegate pGetRejectedCharNum;
		/// <summary> API function for retrieving SuspectWordNum</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetSuspectWordNumDelegate pGetSuspectWordNum;
		/// <summary> API function for retrieving ZoneNum</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetZoneNumDelegate pGetZoneNum;
		/// <summary> API function for retrieving TableNum</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetTableNumDelegate pGetTableNum;
		/// <summary> API function for retrieving GraphicsNum</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetGraphicsNumDelegate pGetGraphicsNum;
		/// <summary> API function for retrieving RecognitionTime</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetRecognitionTimeDelegate pGetRecognitionTime;
		/// <summary> API function for retrieving ImageLoadTime</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetImageLoadTimeDelegate pGetImageLoadTime;
		/// <summary> API function for retrieving FullRecognitionTime</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetFullRecognitionTimeDelegate pGetFullRecognitionTime;
		/// <summary> API function for retrieving PreprocTime</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetPreprocTimeDelegate pGetPreprocTime;
		/// <summary> API function for retrieving DecompTime</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDecompTimeDelegate pGetDecompTime;
		/// <summary> API function for retrieving Engine</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;
		/// <summary> API function for retrieving Document</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDocumentDelegate pGetDocument;
		/// <summary> Access to the API function table</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable { get { return vtable; } }
		/// <summary> API function table</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();
		/// <summary>
		/// Instantiates an instance of Statistics, another Co-Class object
		/// </summary>
		/// <param name="ptrinterface">Pointer to the interface</param>
		/// <param name="addref">Indicates whether interface should be referenced on marshalling or not</param>
		[SecuritySafeCritical]
		internal Statistics(IntPtr ptrinterface, bool addref)
		{
			// Stored first because every delegate bound below is invoked with this pointer as its
			// first argument, standing in for the native object.
			pInterface = ptrinterface;
			// Initialize yields the slot address the reads below start from; each ReadFunction
			// call takes the function at ptr and moves ptr past it.
			IntPtr ptr = vtable.Initialize(pInterface, false);
			// These reads follow the native slot order, not the order the properties are declared
			// in: CharNum is bound first and Document last. Moving, adding or dropping a line
			// shifts every later binding by one slot. All the counters and timings share one
			// delegate shape, so a wrong binding would still run and simply return another
			// statistic with no error.
			this.pGetCharNum = vtable.ReadFunction<GetCharNumDelegate>(ref ptr);
			this.pGetWordNum = vtable.ReadFunction<GetWordNumDelegate>(ref ptr);
			this.pGetRejectedCharNum = vtable.ReadFunction<GetRejectedCharNumDelegate>(ref ptr);
			this.pGetSuspectWordNum = vtable.ReadFunction<GetSuspectWordNumDelegate>(ref ptr);
			this.pGetZoneNum = vtable.ReadFunction<GetZoneNumDelegate>(ref ptr);
			this.pGetTableNum = vtable.ReadFunction<GetTableNumDelegate>(ref ptr);
			this.pGetGraphicsNum = vtable.ReadFunction<GetGraphicsNumDelegate>(ref ptr);
			this.pGetRecognitionTime = vtable.ReadFunction<GetRecognitionTimeDelegate>(ref ptr);
			this.pGetImageLoadTime = vtable.ReadFunction<GetImageLoadTimeDelegate>(ref ptr);
			this.pGetFullRecognitionTime = vtable.ReadFunction<GetFullRecognitionTimeDelegate>(ref ptr);
			this.pGetPreprocTime = vtable.ReadFunction<GetPreprocTimeDelegate>(ref ptr);
			this.pGetDecompTime = vtable.ReadFunction<GetDecompTimeDelegate>(ref ptr);
			this.pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
			this.pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref ptr);
			// With addref true the wrapper takes its own reference on the native object. The
			// getters in this class pass false because a COM out pointer already carries one
			// reference for the caller, so adding another would leave one extra count per call.
			if (addref) vtable.pAddRef(pInterface);
		}
		/// <summary>
		/// <p> The Engine property returns an engine object reference.
		/// </p>
		/// </summary>
		/// <param name="Engine">	Receives the engine object reference.</param>
		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr outptr;
			// A failing HRESULT becomes an exception before outptr is looked at, so outptr is only
			// read after a successful call.
			Marshal.ThrowExceptionForHR(this.pGetEngine(pInterface, out outptr));
			// A zero pointer maps to null rather than a wrapper around nothing. Each call builds a
			// new Engine, so two calls give two distinct managed objects and reference equality
			// between them says nothing.
			Engine = (outptr == IntPtr.Zero) ? null : new Engine(outptr, false);
		}
		/// <summary>
		/// <p> The Document property returns a document object reference.
		/// </p>
		/// </summary>
		/// <param name="Document">	Receives the document object reference.</param>
		[SecuritySafeCritical]
		public void GetDocument(out Document Document)
		{
			IntPtr outptr;
			Marshal.ThrowExceptionForHR(this.pGetDocument(pInterface, out outptr));
			// Same null mapping and ownership as GetEngine: the reference carried by the out
			// pointer passes to the Document wrapper, hence addref false.
			Document = (outptr == IntPtr.Zero) ? null : new Document(outptr, false);
		}
		/// <summary>
		/// <p> The CharNum property is a read-only property which returns the
		/// </p><p> number of characters.
		/// </p>
		/// </summary>
		/// <returns>Receives a number of characters.</returns>
		public int CharNum
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				// Nothing is cached here; every read is a fresh native call. Values read one after
				// another are therefore not one snapshot if the native state changes in between.
				// On a failing HRESULT this throws and no count is returned.
				Marshal.ThrowExceptionForHR(this.pGetCharNum(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> The DecompTime property is a read-only property which returns
		/// </p><p> an image decompression time.
		/// </p>
		/// </summary>
		/// <returns>Receives an image decompression time, milliseconds.</returns>
		public int DecompTime
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				// Per the summaries, ImageLoadTime already covers loading and decompression, so
				// this value is part of that one and is not meant to be added to it.
				Marshal.ThrowExceptionForHR(this.pGetDecompTime(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> The FullRecognitionTime property is a read-only property which returns
		/// </p><p> the full time of image preprocessing and recognition.
		/// </p>
		/// </summary>
		/// <returns>Receives the sum of ImageLoadTime, PreprocessTime and RecognitionTime
		/// </returns>
		public int FullRecognitionTime
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				// The total is formed on the native side and only read here, with no check against
				// the parts. Per the summary, a load of 120 ms, preprocessing of 30 ms and
				// recognition of 250 ms would read back as 400.
				Marshal.ThrowExceptionForHR(this.pGetFullRecognitionTime(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> The GraphicsNum property is a read-only property which returns the
		/// </p><p> number of graphics zones.
		/// </p>
		/// </summary>
		/// <returns>Receives number of graphics zones.</returns>
		public int GraphicsNum
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				// Counts graphics zones only. Text zones come from ZoneNum and tables from
				// TableNum, so a count across all zone kinds needs all three reads.
				Marshal.ThrowExceptionForHR(this.pGetGraphicsNum(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> The ImageLoadTime property is a read-only property which returns
		/// </p><p> the time spent on image loading and decompression.
		/// </p>
		/// </summary>
		/// <returns>Receives the image loading and decompression time, milliseconds</returns>
		public int ImageLoadTime
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				// Milliseconds are held in an int, so the largest value that fits is
				// Int32.MaxValue, about 24.8 days.
				Marshal.ThrowExceptionForHR(this.pGetImageLoadTime(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> The PreprocTime property is a read-only property which returns
		/// </p><p> the time spent on image preprocessing.
		/// </p>
		/// </summary>
		/// <returns>Receives the preprocessing time, milliseconds</returns>
		public int PreprocTime
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				Marshal.ThrowExceptionForHR(this.pGetPreprocTime(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> The RecognitionTime property is a read-only property which returns
		/// </p><p> the time spent on recognition.
		/// </p>
		/// </summary>
		/// <returns>Receives the recognition time, milliseconds</returns>
		public int RecognitionTime
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				Marshal.ThrowExceptionForHR(this.pGetRecognitionTime(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> The RejectedCharNum property is a read-only properties which returns the
		/// </p><p> number of rejected character
		/// </p>
		/// </summary>
		/// <returns>Receives number of rejected characters</returns>
		public int RejectedCharNum
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				Marshal.ThrowExceptionForHR(this.pGetRejectedCharNum(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> The SuspectWordNum property is a read-only properties which returns the
		/// </p><p> number of suspect words.
		/// </p>
		/// </summary>
		/// <returns>Receives number of suspect words</returns>
		public int SuspectWordNum
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				Marshal.ThrowExceptionForHR(this.pGetSuspectWordNum(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> The TableNum property is a read-only properties which returns the
		/// </p><p> number of table zones.
		/// </p>
		/// </summary>
		/// <returns>Receives number of table zones.</returns>
		public int TableNum
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				Marshal.ThrowExceptionForHR(this.pGetTableNum(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> The WordNum property is a read-only property which returns the
		/// </p><p> number of recognized words.
		/// </p>
		/// </summary>
		/// <returns>Receives number of words</returns>
		public int WordNum
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				Marshal.ThrowExceptionForHR(this.pGetWordNum(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> The ZoneNum property is a read-only property which returns the
		/// </p><p> number of text zones.
		/// </p>
		/// </summary>
		/// <returns>Receives number of text zones.</returns>
		public int ZoneNum
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				Marshal.ThrowExceptionForHR(this.pGetZoneNum(pInterface,
					out RetVal));
				return RetVal;

			}
		}

		/// <summary><p> The CharNum property is a read-only property which returns the
		/// </p><p> number of characters.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="CharNum">	Receives a number of characters.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetCharNumDelegate([In] IntPtr pInterface,
			out System.Int32 CharNum);
		/// <summary><p> The DecompTime property is a read-only property which returns
		/// </p><p> an image decompression time.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="DecompTime">	Receives an image decompression time, milliseconds.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDecompTimeDelegate([In] IntPtr pInterface,
			out System.Int32 DecompTime);
		/// <summary>
		/// <p> The Document property returns a document object reference.
		/// </p>
		/// </summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="Document">	Receives the document object reference.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDocumentDelegate([In] IntPtr pInterface,
			[Out] out IntPtr Document);
		/// <summary><p> The Engine property returns an engine object reference.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="Engine">	Receives the engine object reference.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEngineDelegate([In] IntPtr pInterface,
			[Out] out IntPtr Engine);
		/// <summary><p> The FullRecognitionTime property is a read-only property which returns
		/// </p><p> the full time of image preprocessing and recognition.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="FullRecognitionTime">	Receives the sum of ImageLoadTime, PreprocessTime and RecognitionTime
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetFullRecognitionTimeDelegate([In] IntPtr pInterface,
			out System.Int32 FullRecognitionTime);
		/// <summary><p> The GraphicsNum property is a read-only property which returns the
		/// </p><p> number of graphics zones.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="GraphicsNum">	Receives number of graphics zones.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetGraphicsNumDelegate([In] IntPtr pInterface,
			out System.Int32 GraphicsNum);
		/// <summary><p> The ImageLoadTime property is a read-only property which returns
		/// </p><p> the time spent on image loading and decompression.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="ImageLoadTime">	Receives the image loading and decompression time, milliseconds</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetImageLoadTimeDelegate([In] IntPtr pInterface,
			out System.Int32 ImageLoadTime);
		/// <summary><p> The PreprocTime property is a read-only property which returns
		/// </p><p> the time spent on image preprocessing.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="PreprocTime">	Receives the preprocessing time, milliseconds</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetPreprocTimeDelegate([In] IntPtr pInterface,
			out System.Int32 PreprocTime);
		/// <summary><p> The RecognitionTime property is a read-only property which returns
		/// </p><p> the time spent on recognition.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="RecognitionTime">	Receives the recognition time, milliseconds</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetRecognitionTimeDelegate([In] IntPtr pInterface,
			out System.Int32 RecognitionTime);
		/// <summary><p> The RejectedCharNum property is a read-only properties which returns the
		/// </p><p> number of rejected character
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="RejectedCharNum">	Receives number of rejected characters</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetRejectedCharNumDelegate([In] IntPtr pInterface,
			out System.Int32 RejectedCharNum);
		/// <summary><p> The SuspectWordNum property is a read-only properties which returns the
		/// </p><p> number of suspect words.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="SuspectWordNum">	Receives number of suspect words</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetSuspectWordNumDelegate([In] IntPtr pInterface,
			out System.Int32 SuspectWordNum);
		/// <summary><p> The TableNum property is a read-only properties which returns the
		/// </p><p> number of table zones.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="TableNum">	Receives number of table zones.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetTableNumDelegate([In] IntPtr pInterface,
			out System.Int32 TableNum);
		/// <summary><p> The WordNum property is a read-only property which returns the
		/// </p><p> number of recognized words.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="WordNum">	Receives number of words</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetWordNumDelegate([In] IntPtr pInterface,
			out System.Int32 WordNum);
		/// <summary><p> The ZoneNum property is a read-only property which returns the
		/// </p><p> number of text zones.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="ZoneNum">	Receives number of text zones.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetZoneNumDelegate([In] IntPtr pInterface,
			out System.Int32 ZoneNum);
	}
}
