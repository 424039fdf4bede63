/*
 * Wraps a native OCR server object. The constructor gets the object pointer from
 * OCRServerContext.CreateInstance, binds one delegate per native method by walking its vtable, and
 * creates an events sink. Each public member passes pInterface and its arguments to one of those
 * delegates and turns a failing HRESULT into an exception through ThrowExceptionForHR. OnDone
 * subscriptions are kept in pDoneHandler, which OCRServerEvents reads when native code reports a
 * finished job. Dispose and the finalizer both unadvise the sink.
 */
using System;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus.OCRServer
{
	public class OCRServer : CoClass
	{
		/// <summary>
		/// These identify the class and the interface requested from the native library when the
		/// constructor runs.
		/// </summary>
		internal static Guid clsid = new Guid("B2AEB82F-9C42-44D6-AC60-E9D158481675");
		internal static Guid iid = new Guid("2E16EFA7-8AB2-4495-AD64-7F6778277A0E");

		internal VTable vtable = new VTable();

		/// <summary>
		/// Multicast delegate built by OnDone; OCRServerEvents.Done reads it each time native code
		/// reports a finished job.
		/// </summary>
		internal DoneHandler pDoneHandler;

		internal ProcessIDDelegate pProcessID;

		internal RunDelegate pRun;

		internal CPUUsageDelegate pCPUUsage;

		internal PingDelegate pPing;

		internal TimeOutDelegate pTimeOut;

		internal LogDelegate pLog;

		internal SetLicenseDelegate pSetLicense;

		internal WorkingDirectoryDelegate pWorkingDirectory;

		internal PriorityClassDelegate pPriorityClass;

		internal OCRServerEvents pOCRServerEvents;

		internal override VTable VTable => vtable;

		public event DoneHandler OnDone
		{
			add
			{
				pDoneHandler = (DoneHandler)Delegate.Combine(pDoneHandler, value);
				// Every add calls Advise and every remove calls Unadvise, even when the same
				// handler is added twice.
				pOCRServerEvents.Advise(this);
			}
			remove
			{
				pDoneHandler = (DoneHandler)Delegate.Remove(pDoneHandler, value);
				pOCRServerEvents.Unadvise(this);
			}
		}

		public OCRServer()
		{
			// Creating the marshaler loads its assembly, which the MarshalType strings on the
			// delegates below name.
			new NativeBstrMarshaler();

			pInterface = OCRServerContext.CreateInstance(clsid, iid);
			lock (this)
			{
				if (!vtable.Initialized)
				{
					// Every ReadFunction call takes the same cursor by ref, so the order of these
					// calls must match the native method order; swapping two lines binds delegates
					// to the wrong methods.
					IntPtr ptr = vtable.Initialize(pInterface, false);
					pProcessID = vtable.ReadFunction<ProcessIDDelegate>(ref ptr);
					pRun = vtable.ReadFunction<RunDelegate>(ref ptr);
					pCPUUsage = vtable.ReadFunction<CPUUsageDelegate>(ref ptr);
					pPing = vtable.ReadFunction<PingDelegate>(ref ptr);
					pTimeOut = vtable.ReadFunction<TimeOutDelegate>(ref ptr);
					pLog = vtable.ReadFunction<LogDelegate>(ref ptr);
					pSetLicense = vtable.ReadFunction<SetLicenseDelegate>(ref ptr);
					pWorkingDirectory = vtable.ReadFunction<WorkingDirectoryDelegate>(ref ptr);
					pPriorityClass = vtable.ReadFunction<PriorityClassDelegate>(ref ptr);
				}
			}
			// The sink is created here but only advised once the first OnDone handler is added.
			pOCRServerEvents = new OCRServerEvents(this);
		}

		public override void Dispose()
		{
			if (pOCRServerEvents != null)
				pOCRServerEvents.UnadviseAll(this);
			// Dispose does not suppress finalization, so the finalizer runs later, finds null and
			// skips the second unadvise.
			pOCRServerEvents = null;
			base.Dispose();
		}

		~OCRServer()
		{
			if (pOCRServerEvents != null)
				pOCRServerEvents.UnadviseAll(this);
			pOCRServerEvents = null;
		}

		public int ProcessID
		{
			get
			{
				long id;
				// The native method writes a 64-bit value; in an unchecked context the cast keeps
				// only the low 32 bits.
				Marshal.ThrowExceptionForHR(pProcessID(pInterface, out id));
				return (int)id;
			}
		}

		public void Run(string XML, string ID)
		{
			Marshal.ThrowExceptionForHR(pRun(pInterface, XML, ID));
		}

		public int CPUUsage
		{
			// The int is widened to the long that CPUUsageDelegate declares; TimeOut and
			// PriorityClass are widened the same way.
			set { Marshal.ThrowExceptionForHR(pCPUUsage(pInterface, value)); }
		}

		public void Ping(bool KickIdle)
		{
			// COM VARIANT_BOOL convention: -1 means true and 0 means false.
			Marshal.ThrowExceptionForHR(pPing(pInterface, KickIdle ? (short)-1 : (short)0));
		}

		public int TimeOut
		{
			set { Marshal.ThrowExceptionForHR(pTimeOut(pInterface, value)); }
		}

		public bool Log
		{
			set { Marshal.ThrowExceptionForHR(pLog(pInterface, value ? (short)-1 : (short)0)); }
		}

		public void SetLicense(string LicenseFile, string Key)
		{
			Marshal.ThrowExceptionForHR(pSetLicense((IntPtr)pInterface, LicenseFile, Key));
		}

		public string WorkingDirectory
		{
			set { Marshal.ThrowExceptionForHR(pWorkingDirectory(pInterface, value)); }
		}

		public int PriorityClass
		{
			set { Marshal.ThrowExceptionForHR(pPriorityClass(pInterface, value)); }
		}

		internal delegate int CPUUsageDelegate([In] IntPtr ptr, [In] long CPUUsage);

		/// <summary>
		/// Public callback shape; OCRServerEvents.Done passes its already-marshaled arguments
		/// through unchanged.
		/// </summary>
		public delegate void DoneHandler(string ID, int StartError, int[] StartErrors, int[][] RuntimeErrors,
			string[][,] RuntimeErrorDescriptions, string[] ResponseXMLFiles);

		internal delegate int LogDelegate([In] IntPtr ptr, [In] short Log);

		internal delegate int PingDelegate([In] IntPtr ptr, [In] short KickIdle);

		internal delegate int PriorityClassDelegate([In] IntPtr ptr, [In] long Class);

		internal delegate int ProcessIDDelegate([In] IntPtr ptr, out long ProcessID);

		/// <summary>
		/// Both strings go through NativeBstrMarshaler, which is loaded by the assembly-qualified
		/// name given here.
		/// </summary>
		internal delegate int RunDelegate([In] IntPtr ptr, [In] [MarshalAs(
				                                         UnmanagedType.CustomMarshaler,
				                                         MarshalType =
					                                         "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			string XML, [In] [MarshalAs(UnmanagedType.CustomMarshaler,
				         MarshalType =
					         "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string ID
		);

		internal delegate int SetLicenseDelegate([In] IntPtr ptr, [In] [MarshalAs(UnmanagedType.CustomMarshaler,
			                                         MarshalType =
				                                         "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			string LicenseFile, [In] [MarshalAs(UnmanagedType.CustomMarshaler,
				MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Key);

		internal delegate int TimeOutDelegate([In] IntPtr ptr, [In] long Sec);

		internal delegate int WorkingDirectoryDelegate([In] IntPtr ptr, [In] [MarshalAs(
			                                               UnmanagedType.CustomMarshaler,
			                                               MarshalType =
				                                               "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			string WorkingDirectory);
	}
}
