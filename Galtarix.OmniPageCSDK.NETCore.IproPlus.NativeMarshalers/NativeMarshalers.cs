/*
 * Custom marshalers that move strings and arrays between managed code and the OLE Automation
 * library oleaut32. NativeBstrMarshaler encodes a managed string into a native string allocated
 * with SysAllocStringByteLen, decodes it back, and frees it with SysFreeString; it uses UTF-16 on
 * Windows and UTF-32 elsewhere. NativeSafeArrayMarshaler wraps the safe-array entry points and
 * counts elements across dimensions. It copies element data between native memory and managed
 * arrays through reflected Marshal.Copy overloads, flattening or reshaping arrays that are
 * multi-dimensional or need element conversion. Its nested RecordInfo builds, in unmanaged memory,
 * a COM-style object whose function table points at managed delegates, so native code can ask for
 * the size and GUID of a managed struct type.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Security;
using System.ComponentModel;
using Galtarix.OmniPageCSDK;
using Galtarix.OmniPageCSDK.IproPlus;

namespace Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers {
    /// <summary>
    /// Converts between managed strings and native length-prefixed strings owned by oleaut32; the
    /// runtime gets it through GetInstance and calls the instance methods for each marshaled value.
    /// </summary>
    [SecuritySafeCritical]
    public class NativeBstrMarshaler : ICustomMarshaler {
        /// <summary>
        /// Single shared instance that GetInstance returns for every cookie, so all marshaled
        /// parameters go through the same object.
        /// </summary>
        internal static ICustomMarshaler Marshaler = new NativeBstrMarshaler();
        /// <summary>
        /// Chooses the text encoding for both directions; it is evaluated once, when the instance
        /// is created.
        /// </summary>
        internal bool IsWindows = System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        #pragma warning disable 0169
        #pragma warning disable 0414
        #pragma warning disable 0649

        /// <summary>
        /// Releases a string allocated by SysAllocStringByteLen; it is the cleanup step after the
        /// native side is done with the string.
        /// </summary>
        [DllImport("oleaut32.dll")]
        internal static extern void SysFreeString(IntPtr bstr);


        /// <summary>
        /// Allocates a native string from len raw bytes and copies them without any character
        /// conversion, so the buffer must already be in the encoding the native side expects.
        /// </summary>
        [DllImport("oleaut32.dll")]
        internal static extern IntPtr SysAllocStringByteLen(byte[] str, int len);


        /// <summary>
        /// Returns the stored length in bytes, not characters, which lets the reader size its copy
        /// buffer directly.
        /// </summary>
        [DllImport("oleaut32.dll")]
        internal static extern uint SysStringByteLen(IntPtr bstr);


        /// <summary>
        /// There is nothing to release on the managed side, because the string is an ordinary
        /// managed object.
        /// </summary>
        [SecuritySafeCritical]
        public void CleanUpManagedData(object ManagedObj) {
        }
        /// <summary>
        /// Frees the native string that MarshalManagedToNative produced.
        /// </summary>
        [SecuritySafeCritical]
        public void CleanUpNativeData(IntPtr pNativeData) {
            SysFreeString(pNativeData);
        }
        /// <summary>
        /// -1 tells the runtime that the native data is not a fixed-size value type.
        /// </summary>
        [SecuritySafeCritical]
        public int GetNativeDataSize() {
            return -1;
        }
        /// <summary>
        /// Encodes the string to bytes and allocates a native string of exactly that byte count.
        /// For "ab" the buffer is 4 bytes with UTF-16 on Windows and 8 bytes with UTF-32 elsewhere;
        /// the byte array itself carries no terminator.
        /// </summary>
        [SecuritySafeCritical]
        public IntPtr MarshalManagedToNative(object ManagedObj) {
            // A null string maps to a null native pointer, which mirrors how
            // MarshalNativeToManaged handles a null pointer.
            if (ManagedObj == null) {
                return IntPtr.Zero;
            }
            // Only strings are accepted; any other object type is rejected rather than converted
            // with ToString.
            if (!(ManagedObj is string)) {
                throw new ArgumentException();
            }
            // Windows uses UTF-16 strings, other platforms UTF-32
            byte[] buf = (IsWindows ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF32).GetBytes((string)(ManagedObj));
            return SysAllocStringByteLen(buf, buf.Length);
        }
        /// <summary>
        /// Reads the native string's byte length, copies that many bytes and decodes them with the
        /// same encoding choice as the write path, so a string round-trips only when both sides use
        /// that encoding.
        /// </summary>
        [SecuritySafeCritical]
        public object MarshalNativeToManaged(IntPtr pNativeData) {
            if (pNativeData == IntPtr.Zero) {
                return null;
            }
            // The buffer size comes from the stored byte length; a zero-length string gives an
            // empty buffer and an empty managed string.
            byte[] buf = new byte[(int)SysStringByteLen(pNativeData)];
            Marshal.Copy(pNativeData, buf, 0, buf.Length);
            return (IsWindows ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF32).GetString(buf);
        }
        /// <summary>
        /// Static factory the runtime calls to obtain the marshaler; the cookie argument has no
        /// effect on which instance is returned.
        /// </summary>
        [SecuritySafeCritical]
        public static ICustomMarshaler GetInstance(string cookie) {
            return Marshaler;
        }
    }
    [SecuritySafeCritical]
    public partial class NativeSafeArrayMarshaler : ICustomMarshaler {
        /// <summary>
        /// Mirror of the native bound descriptor, holding the element count and lower bound for one
        /// dimension; sequential layout lets an array of them be passed straight to
        /// SafeArrayCreateEx.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [StructLayout(LayoutKind.Sequential)]
        internal struct SAFEARRAYBOUND {
            public uint cElements;
            public int lLbound;
        }
        /// <summary>
        /// Shared instance handed out by GetInstance.
        /// </summary>
        internal static ICustomMarshaler Marshaler = new NativeSafeArrayMarshaler();
        #pragma warning disable 0169
        #pragma warning disable 0414
        #pragma warning disable 0649

        // safe array functionality not implemented yet in .NET Core
        // so I'm replacing those required for CSDK implementation
        [DllImport("oleaut32.dll")]
        internal static extern void SafeArrayDestroy(IntPtr psa);

        /// <summary>
        /// Reports the element type of the safe array through vt; the int return value is an
        /// HRESULT.
        /// </summary>
        [DllImport("oleaut32.dll")]
        internal static extern int SafeArrayGetVartype(IntPtr psa, out VARENUM vt);

        /// <summary>
        /// Number of dimensions; SafeArrayGetElemcount loops over it using one-based dimension
        /// numbers.
        /// </summary>
        [DllImport("oleaut32.dll")]
        public static extern uint SafeArrayGetDim(IntPtr psa);

        /// <summary>
        /// Size in bytes of one element.
        /// </summary>
        [DllImport("oleaut32.dll")]
        public static extern int SafeArrayGetElemsize(IntPtr psa);

        /// <summary>
        /// Lower and upper bounds are both inclusive, so a dimension's length is upper minus lower
        /// plus one.
        /// </summary>
        [DllImport("oleaut32.dll")]
        internal static extern int SafeArrayGetLBound(IntPtr psa, uint nDim, out int plLbound);

        [DllImport("oleaut32.dll")]
        internal static extern int SafeArrayGetUBound(IntPtr psa, uint nDim, out int plUbound);

        /// <summary>
        /// Locks the array and returns a pointer to its element data; each successful call is
        /// paired with SafeArrayUnaccessData.
        /// </summary>
        [DllImport("oleaut32.dll")]
        public static extern int SafeArrayAccessData(IntPtr psa, out IntPtr ppvData);

        [DllImport("oleaut32.dll")]
        public static extern int SafeArrayUnaccessData(IntPtr psa);

        /// <summary>
        /// Retrieves the record-info interface pointer attached to an array of structs.
        /// </summary>
        [DllImport("oleaut32.dll")]
        internal static extern int SafeArrayGetRecordInfo(IntPtr psa, out IntPtr ptr);

        /// <summary>
        /// Creates an array with cDims dimensions described by rgsabound; pvExtrapsa carries extra
        /// data, such as a record-info pointer for arrays of structs.
        /// </summary>
        [DllImport("oleaut32.dll")]
        internal static extern IntPtr SafeArrayCreateEx(VARENUM vt, uint cDims, SAFEARRAYBOUND[] rgsabound, IntPtr pvExtrapsa);

        /// <summary>
        /// Returns the total element count as the product of each dimension's inclusive length. For
        /// two dimensions with bounds 0..2 and 1..4 the loop computes 1*3*4 = 12. A null pointer
        /// gives 0, and an array with zero dimensions gives 1 because the product starts at 1.
        /// </summary>
        [SecuritySafeCritical]
        public static int SafeArrayGetElemcount(IntPtr psa) {
            if (psa == IntPtr.Zero) {
                return 0;
            }
            else {
                // typically it's one dimension
                uint nDim = SafeArrayGetDim(psa);
                int cel = 1;
                for(uint i=0;i < (nDim);i++) {
                    int lb;
                    int ub;
                    // These bound queries number dimensions from 1, hence i + 1.
                    SafeArrayGetLBound(psa, i + 1, out lb);
                    SafeArrayGetUBound(psa, i + 1, out ub);
                    cel *= ub - lb + 1;
                }
                return cel;
            }
        }
        /// <summary>
        /// There is nothing to release for the managed array.
        /// </summary>
        [SecuritySafeCritical]
        public void CleanUpManagedData(object ManagedObj) {
        }
        /// <summary>
        /// Destroys the whole safe array, including its element data, once native code is finished
        /// with it.
        /// </summary>
        [SecuritySafeCritical]
        public void CleanUpNativeData(IntPtr pNativeData) {
            SafeArrayDestroy(pNativeData);
        }
        /// <summary>
        /// -1 marks the native form as a reference rather than a fixed-size value.
        /// </summary>
        [SecuritySafeCritical]
        public int GetNativeDataSize() {
            return -1;
        }
        // all these implementations are based on the assumption that
        // the array layout is contiguous (ManagedPointer and UnmanagedPointer have
        // same linear order of elements)

        [SecuritySafeCritical]
        internal static TResult[] ConvertManagedArrayForWrite<TRead, TResult>(global::System.Array array, int[] bounds, Converter<TRead, TResult> converter) {
            // Flattens a possibly multi-dimensional managed array into a one-dimensional result,
            // applying converter to each element, or a plain cast when converter is null. The
            // first dimension varies fastest: with bounds {2,3} the order is
            // (0,0),(1,0),(0,1),(1,1),(0,2),(1,2). Indexing starts at zero in every dimension, so
            // the source array must have zero lower bounds and bounds must hold its lengths.
            TResult[] res = new TResult[array.Length];
            int[] index = new int[bounds.Length];
            for (int i = 0; i < res.Length; i++) {
                res[i] = (converter == null) ? (TResult)array.GetValue(index) : converter(((TRead)(array.GetValue(index))));
                // Odometer step: bump the current digit and stop if it is still in range;
                // otherwise reset it to zero and carry into the next dimension. After the last
                // element every digit wraps back to zero.
                for (int j = 0; j < bounds.Length; j++) {
                    index[j]++;
                    if (index[j] < bounds[j]) {
                        break;
                    }
                    index[j] = 0;
                }
            }
            return res;
        }
        /// <summary>
        /// Writes a managed array into native memory at pNativeData through method, which must be a
        /// reflected Marshal.Copy overload taking (array, start index, destination pointer, count)
        /// with element type TResult. A one-dimensional array whose element type needs no
        /// conversion is passed as-is; any other array is first flattened and converted by
        /// ConvertManagedArrayForWrite.
        /// </summary>
        [SecuritySafeCritical]
        internal static void CreateUnmanagedArray<TRead, TResult>(MethodInfo method, IntPtr pNativeData, global::System.Array array, int[] bounds, Converter<TRead, TResult> converter) {
            TResult[] res=null;
            // The cast succeeds only when array really is a TResult[]; the comparison of TRead
            // with TResult relies on the caller passing an array of that element type.
            if(bounds.Length == 1 && typeof(TRead) == typeof(TResult)) {
                    // no copying
                    res=(TResult [])(object)array;
            } else {
                res = ConvertManagedArrayForWrite<TRead,TResult>(array, bounds, converter);
            }
            // The target is null because the method is static; the count passed is the flattened
            // length, so pNativeData must have room for that many TResult elements.
            method.Invoke(null, new object[] { res, 0, pNativeData, res.Length });
        }
        /// <summary>
        /// Inverse of ConvertManagedArrayForWrite: spreads a flat buffer into a new zero-based
        /// array whose dimension lengths are bounds. The first dimension varies fastest, so the
        /// element order matches the write path, and each element is converted, or cast when
        /// converter is null.
        /// </summary>
        [SecuritySafeCritical]
        internal static object ConvertManagedArrayForRead<TRead, TResult>(TRead [] array, int [] bounds, Converter<TRead,TResult> converter) {
        // CreateInstance with an array of lengths gives every dimension a lower bound of zero.
        global::System.Array res = global::System.Array.CreateInstance(typeof(TResult), bounds);
        int [] index = new int[bounds.Length];
            for(int i=0;i<array.Length;i++) {
                res.SetValue((converter == null) ? (TResult)array.GetValue(i) : converter(((TRead)(array.GetValue(i)))), index);
                for (int j=0;j<bounds.Length;j++) {
                    index[j]++;
                    if (index[j]< bounds[j]) {
                        break;
                    }
                    index[j]=0;
                }
            }
            return res;
        }
        /// <summary>
        /// Reads native element data into a new managed array through method, a reflected
        /// Marshal.Copy overload taking (source pointer, array, start index, count). The count is
        /// the product of bounds, so bounds {3,4} reads 12 TRead values. For one dimension without
        /// conversion the flat buffer is returned directly; otherwise ConvertManagedArrayForRead
        /// reshapes and converts it.
        /// </summary>
        [SecuritySafeCritical]
        internal static object CreateManagedArray<TRead, TResult>(MethodInfo method, IntPtr pNativeData, int [] bounds, Converter<TRead,TResult> converter) {
            int cel = 1;
            // An empty bounds array leaves cel at 1, and a zero length in any dimension makes it
            // 0, so nothing is copied.
            foreach (int t in bounds) {
                cel *= t;
            }
            TRead [] sa = new TRead[cel];
            method.Invoke(null, new object[]{pNativeData, sa, 0, cel});
            if(bounds.Length==1 && typeof(TRead) == typeof(TResult)) {
                return sa;
            } else {
                return ConvertManagedArrayForRead<TRead, TResult>(sa, bounds, converter);
            }
        }

        /// <summary>
        /// Static factory the runtime calls to get the marshaler; it returns the same instance
        /// whatever the cookie.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie) {
            return Marshaler;
        }

        /// <summary>
        /// Open generic definitions looked up by name, so each name must have exactly one
        /// declaration in this class; they must be closed with MakeGenericMethod before they can be
        /// invoked.
        /// </summary>
        internal static MethodInfo convertmanagedarrayforread = typeof(NativeSafeArrayMarshaler).GetMethod("ConvertManagedArrayForRead", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// Marshal.Copy overloads that copy from a native pointer into a managed array, one per
        /// supported element type, shaped for the method parameter of CreateManagedArray.
        /// </summary>
        internal static MethodInfo copyintfrom = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(System.IntPtr), typeof(int[]), typeof(int), typeof(int) });
        internal static MethodInfo copyshortfrom = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(System.IntPtr), typeof(short[]), typeof(int), typeof(int) });
        internal static MethodInfo copylongfrom = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(System.IntPtr), typeof(long[]), typeof(int), typeof(int) });
        internal static MethodInfo copyfloatfrom = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(System.IntPtr), typeof(float[]), typeof(int), typeof(int) });
        internal static MethodInfo copydoublefrom = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(System.IntPtr), typeof(double[]), typeof(int), typeof(int) });
        internal static MethodInfo copybytefrom = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(System.IntPtr), typeof(byte[]), typeof(int), typeof(int) });
        internal static MethodInfo copyintptrfrom = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(System.IntPtr), typeof(IntPtr[]), typeof(int), typeof(int) });

        internal static MethodInfo convertmanagedarrayforwrite = typeof(NativeSafeArrayMarshaler).GetMethod("ConvertManagedArrayForWrite", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// Marshal.Copy overloads that copy from a managed array to a native pointer, shaped for
        /// the method parameter of CreateUnmanagedArray.
        /// </summary>
        internal static MethodInfo copyintto = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(int[]), typeof(int), typeof(System.IntPtr), typeof(int) });
        internal static MethodInfo copyshortto = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(short[]), typeof(int), typeof(System.IntPtr), typeof(int) });
        internal static MethodInfo copylongto = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(long[]), typeof(int), typeof(System.IntPtr), typeof(int) });
        internal static MethodInfo copyfloatto = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(float[]), typeof(int), typeof(System.IntPtr), typeof(int) });
        internal static MethodInfo copydoubleto = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(double[]), typeof(int), typeof(System.IntPtr), typeof(int) });
        internal static MethodInfo copybyteto = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(byte[]), typeof(int), typeof(System.IntPtr), typeof(int) });
        internal static MethodInfo copyintptrto = typeof(global::System.Runtime.InteropServices.Marshal).GetMethod("Copy", new Type[] { typeof(System.IntPtr[]), typeof(int), typeof(System.IntPtr), typeof(int) });


        // IRecord stuff
        // Basically it's a jump table for IRecordInfo calls which provides functionality needed for arrays of managed structs
          [EditorBrowsable(EditorBrowsableState.Never)]
        internal partial class RecordInfo {
            /// <summary>
            /// This is what native code sees as the record-info object: just a pointer to the
            /// function table. RecordInfo allocates one of these in unmanaged memory and hands out
            /// its address as pThis.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            private struct CINTERFACE
            {
                public IntPtr pVTable;
            }

            /// <summary>
            /// Function slots in the order native callers index them; sequential layout preserves
            /// that order, so reordering, inserting or removing fields would break every native
            /// call through the table.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            private struct VTABLE
            {
                public IntPtr pQueryInterface;
                public IntPtr pAddRef;
                public IntPtr pRelease;
                public IntPtr pRecordInit;
                public IntPtr pRecordClear;
                public IntPtr pRecordCopy;
                public IntPtr pGetGuid;
                public IntPtr pGetName;
                public IntPtr pGetSize;
                public IntPtr pGetTypeInfo;
                public IntPtr pGetField;
                public IntPtr pGetFieldNoCopy;
                public IntPtr pPutField;
                public IntPtr pPutFieldNoCopy;
                public IntPtr pGetFieldNames;
                public IntPtr pIsMatchingType;
                public IntPtr pRecordCreate;
                public IntPtr pRecordCreateCopy;
                public IntPtr pRecordDestroy;
            }
            /// <summary>
            /// The managed struct this object describes; GetGuid and GetSize read it.
            /// </summary>
            internal System.Type type;
            /// <summary>
            /// Address of the unmanaged CINTERFACE block; this is the pointer given to native code
            /// and returned from QueryInterface.
            /// </summary>
            internal IntPtr pThis;
            /// <summary>
            /// Unmanaged copy of the VTABLE, allocated in the constructor.
            /// </summary>
            internal IntPtr pVTable;
            /// <summary>
            /// Interface identifiers that QueryInterface answers with pThis; any other identifier
            /// is refused.
            /// </summary>
            internal static System.Guid guidRecordInfo = new System.Guid("0000002F-0000-0000-C000-000000000046");
            internal static System.Guid guidUnknown = new System.Guid("00000000-0000-0000-C000-000000000046");
            /// <summary>
            /// The per-instance delegates are kept in fields so they stay reachable as long as the
            /// RecordInfo object does. Native code holds only the raw function pointers, which do
            /// not keep the delegates alive.
            /// </summary>
            internal System.Delegate delegateQueryInterface;
            internal delegate int QueryInterfaceDelegate([In] IntPtr ptr, [In] ref System.Guid guid, out IntPtr pvObject);
            /// <summary>
            /// For the two accepted identifiers it gives out pThis and counts a reference; for any
            /// other identifier it clears pvObject and returns a failing HRESULT.
            /// </summary>
            internal int QueryInterface([In] IntPtr ptr, [In] ref System.Guid guid, out IntPtr pvObject) {
                if (guid == guidRecordInfo || guid == guidUnknown) {
                    pvObject = pThis;
                    refcount++;
                    return 0;
                }
                pvObject = IntPtr.Zero;
                return unchecked((int)0x80004002);
            }

            internal delegate uint AddRefReleaseDelegate([In] IntPtr ptr);
            internal System.Delegate delegateAddRef;
            /// <summary>
            /// Increments the shared refcount and returns the new value; starting from 1, the first
            /// AddRef returns 2.
            /// </summary>
            internal uint AddRef([In] IntPtr ptr) {
                refcount++;
                return (uint)refcount;
            }

            internal System.Delegate delegateRelease;
            internal delegate int GetGuidDelegate([In] IntPtr ptr, out System.Guid pguid);
            internal System.Delegate delegateGetGuid;
            /// <summary>
            /// Reports the GUID of the described managed type, not of this object.
            /// </summary>
            internal int GetGuid([In] IntPtr ptr, out System.Guid pguid) {
                pguid = type.GUID;
                return 0;
            }

            /// <summary>
            /// The static entries below do not depend on the described type, so one delegate and
            /// one function pointer serve every instance.
            /// </summary>
            internal delegate int GetNameDelegate([In] IntPtr ptr, out IntPtr pbstrName);
            internal static System.Delegate delegateGetName = new GetNameDelegate(GetName);
            /// <summary>
            /// Static fields initialize in textual order, so the delegate above must stay declared
            /// before this pointer; otherwise GetFunctionPointerForDelegate would receive null.
            /// </summary>
            private static readonly IntPtr pGetName = Marshal.GetFunctionPointerForDelegate(delegateGetName);
            /// <summary>
            /// Returns a failing HRESULT and no name.
            /// </summary>
            internal static int GetName([In] IntPtr ptr, out IntPtr pbstrName) {
                pbstrName = IntPtr.Zero;
                return unchecked((int)0x80004001);
            }


            internal System.Delegate delegateGetSize;
            internal delegate int GetSizeDelegate([In] IntPtr ptr, out uint pcbSize);
            /// <summary>
            /// Reports the marshaled size of type, which is what one element occupies in native
            /// memory.
            /// </summary>
            internal int GetSize([In] IntPtr ptr, out uint pcbSize) {
                pcbSize = (uint)Marshal.SizeOf(type);
                return 0;
            }

            internal delegate int RecordInitDelegate([In] IntPtr ptr, [In] IntPtr pvNew);
            internal static System.Delegate delegateRecordInit = new RecordInitDelegate(RecordInit);
            private static readonly IntPtr pRecordInit = Marshal.GetFunctionPointerForDelegate(delegateRecordInit);
            /// <summary>
            /// Reports success without touching pvNew, so the record's bytes stay as the caller
            /// left them.
            /// </summary>
            internal static int RecordInit([In] IntPtr ptr, [In] IntPtr pvNew) {
                return 0;
            }


            internal delegate int RecordClearDelegate([In] IntPtr ptr, [In] IntPtr pvExisting);
            internal static System.Delegate delegateRecordClear = new RecordClearDelegate(RecordClear);
            private static readonly IntPtr pRecordClear = Marshal.GetFunctionPointerForDelegate(delegateRecordClear);
            /// <summary>
            /// Reports success without freeing anything inside the record.
            /// </summary>
            internal static int RecordClear([In] IntPtr ptr, [In] IntPtr pvExisting) {
                return 0;
            }


            internal delegate int RecordCopyDelegate([In] IntPtr ptr, [In] IntPtr pvExisting, [In] IntPtr pvNew);
            internal static System.Delegate delegateRecordCopy = new RecordCopyDelegate(RecordCopy);
            private static readonly IntPtr pRecordCopy = Marshal.GetFunctionPointerForDelegate(delegateRecordCopy);
            /// <summary>
            /// Refuses to copy with a failing HRESULT and leaves pvNew untouched.
            /// </summary>
            internal static int RecordCopy([In] IntPtr ptr, [In] IntPtr pvExisting, [In] IntPtr pvNew) {
                return unchecked((int)0x80004001);
            }



            internal delegate int GetTypeInfoDelegate([In] IntPtr ptr, out IntPtr ppTypeInfo);
            internal static System.Delegate delegateGetTypeInfo = new GetTypeInfoDelegate(GetTypeInfo);
            private static readonly IntPtr pGetTypeInfo = Marshal.GetFunctionPointerForDelegate(delegateGetTypeInfo);
            /// <summary>
            /// Refuses with a failing HRESULT and a null type-info pointer.
            /// </summary>
            internal static int GetTypeInfo([In] IntPtr ptr, out IntPtr ppTypeInfo) {
                ppTypeInfo = IntPtr.Zero;
                return unchecked((int)0x80004001);
            }


            internal delegate int GetFieldDelegate([In] IntPtr ptr, [In] IntPtr pvData, [In] IntPtr szFieldName, out Variant pvarField);
            internal static System.Delegate delegateGetField = new GetFieldDelegate(GetField);
            private static readonly IntPtr pGetField = Marshal.GetFunctionPointerForDelegate(delegateGetField);
            /// <summary>
            /// Refuses field access by name; the out Variant is set to its default so the caller
            /// never reads uninitialized data.
            /// </summary>
            internal static int GetField([In] IntPtr ptr, [In] IntPtr pvData, [In] IntPtr szFieldName, out Variant pvarField) {
                pvarField = default(Variant);
                return unchecked((int)0x80004001);
            }


            internal delegate int GetFieldNoCopyDelegate([In] IntPtr ptr, [In] IntPtr pvData, [In] IntPtr szFieldName, out Variant pvarField, out IntPtr ppvDataCArray);
            internal static System.Delegate delegateGetFieldNoCopy = new GetFieldNoCopyDelegate(GetFieldNoCopy);
            private static readonly IntPtr pGetFieldNoCopy = Marshal.GetFunctionPointerForDelegate(delegateGetFieldNoCopy);
            /// <summary>
            /// Same refusal as GetField, and it also nulls the data pointer.
            /// </summary>
            internal static int GetFieldNoCopy([In] IntPtr ptr, [In] IntPtr pvData, [In] IntPtr szFieldName, out Variant pvarField, out IntPtr ppvDataCArray) {
                ppvDataCArray = IntPtr.Zero;
                pvarField = default(Variant);
                return unchecked((int)0x80004001); 
            }


            internal delegate int PutFieldDelegate([In] IntPtr ptr, [In]uint wFlags, [In] IntPtr pvData, [In] IntPtr szFieldName, [In] ref Variant pvarField);
            internal static System.Delegate delegatePutField = new PutFieldDelegate(PutField);
            private static readonly IntPtr pPutField = Marshal.GetFunctionPointerForDelegate(delegatePutField);
            /// <summary>
            /// Refuses to write fields and does not read pvarField.
            /// </summary>
            internal static int PutField([In] IntPtr ptr, [In] uint wFlags, [In] IntPtr pvData, [In] IntPtr szFieldName, [In] ref Variant pvarField) {
                return unchecked((int)0x80004001);
            }



            internal delegate int PutFieldNoCopyDelegate([In] IntPtr ptr, [In]uint wFlags, [In] IntPtr pvData, [In] IntPtr szFieldName, [In] ref Variant pvarField);
            internal static System.Delegate delegatePutFieldNoCopy = new PutFieldNoCopyDelegate(PutFieldNoCopy);
            private static readonly IntPtr pPutFieldNoCopy = Marshal.GetFunctionPointerForDelegate(delegatePutFieldNoCopy);
            internal static int PutFieldNoCopy([In] IntPtr ptr, [In] uint wFlags, [In] IntPtr pvData, [In] IntPtr szFieldName, [In] ref Variant pvarField) {
                return unchecked((int)0x80004001);
            }


            internal delegate int GetFieldNamesDelegate([In] IntPtr ptr, [In] [Out] ref uint pcNames, [In] IntPtr rgBstrNames);
            internal static System.Delegate delegateGetFieldNames = new GetFieldNamesDelegate(GetFieldNames);
            private static readonly IntPtr pGetFieldNames = Marshal.GetFunctionPointerForDelegate(delegateGetFieldNames);
            /// <summary>
            /// Reports zero names along with a failing HRESULT.
            /// </summary>
            internal static int GetFieldNames([In] IntPtr ptr, [In] [Out] ref uint pcNames, [In] IntPtr rgBstrNames) {
                pcNames = 0;
                return unchecked((int)0x80004001);
            }


            internal delegate int IsMatchingTypeDelegate([In] IntPtr ptr, [In] IntPtr pTypeInfo);
            internal static System.Delegate delegateIsMatchingType = new IsMatchingTypeDelegate(IsMatchingType);
            private static readonly IntPtr pIsMatchingType = Marshal.GetFunctionPointerForDelegate(delegateIsMatchingType);
            /// <summary>
            /// Reports a match for any type info passed.
            /// </summary>
            internal static int IsMatchingType([In] IntPtr ptr, [In] IntPtr pTypeInfo) {
                return 0;
            }


            internal delegate IntPtr RecordCreateDelegate([In] IntPtr ptr);
            internal static System.Delegate delegateRecordCreate = new RecordCreateDelegate(RecordCreate);
            private static readonly IntPtr pRecordCreate = Marshal.GetFunctionPointerForDelegate(delegateRecordCreate);
            /// <summary>
            /// Never allocates, so callers get a null record pointer.
            /// </summary>
            internal static IntPtr RecordCreate([In] IntPtr ptr) {
                return IntPtr.Zero;
            }


            internal delegate int RecordCreateCopyDelegate([In] IntPtr ptr, [In] IntPtr pvSource, out IntPtr ppvDest);
            internal static System.Delegate delegateRecordCreateCopy = new RecordCreateCopyDelegate(RecordCreateCopy);
            private static readonly IntPtr pRecordCreateCopy = Marshal.GetFunctionPointerForDelegate(delegateRecordCreateCopy);
            /// <summary>
            /// Refuses and returns a null destination.
            /// </summary>
            internal static int RecordCreateCopy([In] IntPtr ptr, [In] IntPtr pvSource, out IntPtr ppvDest) {
                ppvDest = IntPtr.Zero;
                return unchecked((int)0x80004001);
            }


            internal delegate int RecordDestroyDelegate([In] IntPtr ptr, [In] IntPtr pvRecord);
            internal static System.Delegate delegateRecordDestroy = new RecordDestroyDelegate(RecordDestroy);
            private static readonly IntPtr pRecordDestroy = Marshal.GetFunctionPointerForDelegate(delegateRecordDestroy);
            /// <summary>
            /// Refuses to destroy records, and pvRecord is not freed.
            /// </summary>
            internal static int RecordDestroy([In] IntPtr ptr, [In] IntPtr pvRecord) {
                return unchecked((int)0x80004001);
            }


            /// <summary>
            /// Reference count used by QueryInterface and AddRef; it starts at 1, for the reference
            /// the creator holds.
            /// </summary>
            internal int refcount = 1;
            /// <summary>
            /// Builds the native object. It creates the instance-bound delegates and fills a VTABLE
            /// with their function pointers plus the shared static ones. It then copies the table
            /// and a CINTERFACE pointing at it into two separate AllocHGlobal blocks. pVTable must
            /// be allocated and written before the CINTERFACE that stores it is copied out.
            /// </summary>
            public RecordInfo(System.Type typeStruct) {
                type = typeStruct;

                VTABLE vtable = new VTABLE();
                delegateQueryInterface = new QueryInterfaceDelegate(QueryInterface);
                delegateAddRef = new AddRefReleaseDelegate(AddRef);
                delegateRelease = new AddRefReleaseDelegate(Release);
                delegateGetGuid = new GetGuidDelegate(GetGuid);
                delegateGetSize = new GetSizeDelegate(GetSize);


                vtable.pQueryInterface = Marshal.GetFunctionPointerForDelegate(delegateQueryInterface);
                vtable.pAddRef = Marshal.GetFunctionPointerForDelegate(delegateAddRef);
                vtable.pRelease = Marshal.GetFunctionPointerForDelegate(delegateRelease);
                vtable.pRecordInit = pRecordInit;
                vtable.pRecordClear = pRecordClear;
                vtable.pRecordCopy = pRecordCopy;
                vtable.pGetGuid = Marshal.GetFunctionPointerForDelegate(delegateGetGuid);
                vtable.pGetName = pGetName;
                vtable.pGetSize = Marshal.GetFunctionPointerForDelegate(delegateGetSize);
                vtable.pGetTypeInfo = pGetTypeInfo;
                vtable.pGetField = pGetField;
                vtable.pGetFieldNoCopy = pGetFieldNoCopy;
                vtable.pPutField = pPutField;
                vtable.pPutFieldNoCopy = pPutFieldNoCopy;
                vtable.pGetFieldNames = pGetFieldNames;
                vtable.pIsMatchingType = pIsMatchingType;
                vtable.pRecordCreate = pRecordCreate;
                vtable.pRecordCreateCopy = pRecordCreateCopy;
                vtable.pRecordDestroy = pRecordDestroy;
                CINTERFACE cif = new CINTERFACE();
                // The same address goes into both the CINTERFACE and the pVTable field, so the
                // managed object keeps a handle to the table it allocated.
                cif.pVTable = pVTable = Marshal.AllocHGlobal(Marshal.SizeOf<VTABLE>());
                // fDeleteOld is false because the freshly allocated block holds no earlier
                // structure to release.
                Marshal.StructureToPtr(vtable, pVTable, false);
                pThis = Marshal.AllocHGlobal(Marshal.SizeOf<CINTERFACE>());
                Marshal.StructureToPtr(cif, pThis, false);
            }
        }
   }
}
