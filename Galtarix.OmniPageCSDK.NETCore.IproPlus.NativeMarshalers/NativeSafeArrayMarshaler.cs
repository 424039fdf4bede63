/*
 * Converts managed arrays to OLE SAFEARRAYs and back. VarTypeOf picks the element VARTYPE.
 * MarshalManagedToNative creates the array with SafeArrayCreateEx, locks its data, copies the
 * elements through a typed helper or one struct at a time, then unlocks it. MarshalNativeToManaged
 * reads the vartype and bounds, locks the data, copies it out and unlocks it in a finally block.
 * RecordInfo links record structs to their native IRecordInfo in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers {
    public partial class NativeSafeArrayMarshaler {
        /// <summary>
        /// Enums map by their underlying type, so an int-based enum gives VT_I4. Any other struct
        /// gives VT_RECORD, and every remaining type, such as object or an array type, gives
        /// VT_VARIANT.
        /// </summary>
        internal static VARENUM VarTypeOf(Type type) {
            if (type.IsEnum) {
                type = Enum.GetUnderlyingType(type);
            }
            switch (Type.GetTypeCode(type)) {
                case TypeCode.Boolean: return VARENUM.VT_BOOL;
                case TypeCode.SByte: return VARENUM.VT_I1;
                case TypeCode.Byte: return VARENUM.VT_UI1;
                case TypeCode.Int16: return VARENUM.VT_I2;
                case TypeCode.UInt16: return VARENUM.VT_UI2;
                case TypeCode.Int32: return VARENUM.VT_I4;
                case TypeCode.UInt32: return VARENUM.VT_UI4;
                case TypeCode.Int64: return VARENUM.VT_I8;
                case TypeCode.UInt64: return VARENUM.VT_UI8;
                case TypeCode.Single: return VARENUM.VT_R4;
                case TypeCode.Double: return VARENUM.VT_R8;
                case TypeCode.String: return VARENUM.VT_BSTR;
            }
            return type.IsValueType && !type.IsPrimitive ? VARENUM.VT_RECORD : VARENUM.VT_VARIANT;
        }

        /// <summary>
        /// Each null array maps to IntPtr.Zero. Every other object must be a System.Array, or the
        /// cast throws InvalidCastException.
        /// </summary>
        [SecuritySafeCritical]
        public IntPtr MarshalManagedToNative(object ManagedObj) {
            if (ManagedObj == null) {
                return IntPtr.Zero;
            }
            global::System.Array array = (global::System.Array)ManagedObj;
            // bounds holds the length of each dimension, and rgsabound also keeps each lower
            // bound. For example, an int[2,3] gives cElements 2 and 3, both with lLbound 0.
            int[] bounds = new int[array.Rank];
            SAFEARRAYBOUND[] rgsabound = new SAFEARRAYBOUND[array.Rank];
            for (int i = 0; i < bounds.Length; i++) {
                bounds[i] = array.GetLength(i);
                rgsabound[i].cElements = (uint)bounds[i];
                rgsabound[i].lLbound = array.GetLowerBound(i);
            }
            Type type = array.GetType().GetElementType();
            VARENUM vt = VarTypeOf(type);
            // Only VT_RECORD arrays get an IRecordInfo pointer, taken from the per-type RecordInfo
            // cache.
            IntPtr psa = SafeArrayCreateEx(vt, (uint)bounds.Length, rgsabound, vt == VARENUM.VT_RECORD ? RecordInfo.Of(type).pThis : IntPtr.Zero);
            IntPtr pData;
            // The data stays locked until SafeArrayUnaccessData below, and pData points at the
            // contiguous element storage.
            SafeArrayAccessData(psa, out pData);
            switch (vt) {
                case VARENUM.VT_BOOL:
                    // In VARIANT_BOOL, true is -1 (all bits set) and false is 0.
                    CreateUnmanagedArray<bool, short>(copyshortto, pData, array, bounds, b => (short)(b ? -1 : 0));
                    break;
                case VARENUM.VT_I1:
                    // The unchecked casts keep the bit pattern, so sbyte -1 is stored as byte 255,
                    // and ushort 65535 as short -1.
                    CreateUnmanagedArray<sbyte, byte>(copybyteto, pData, array, bounds, b => unchecked((byte)b));
                    break;
                case VARENUM.VT_UI1:
                    CreateUnmanagedArray<byte, byte>(copybyteto, pData, array, bounds, null);
                    break;
                case VARENUM.VT_I2:
                    CreateUnmanagedArray<short, short>(copyshortto, pData, array, bounds, null);
                    break;
                case VARENUM.VT_UI2:
                    CreateUnmanagedArray<ushort, short>(copyshortto, pData, array, bounds, s => unchecked((short)s));
                    break;
                case VARENUM.VT_I4:
                    CreateUnmanagedArray<int, int>(copyintto, pData, array, bounds, null);
                    break;
                case VARENUM.VT_UI4:
                    CreateUnmanagedArray<uint, int>(copyintto, pData, array, bounds, i => unchecked((int)i));
                    break;
                case VARENUM.VT_I8:
                    CreateUnmanagedArray<long, long>(copylongto, pData, array, bounds, null);
                    break;
                case VARENUM.VT_UI8:
                    CreateUnmanagedArray<ulong, long>(copylongto, pData, array, bounds, l => unchecked((long)l));
                    break;
                case VARENUM.VT_R4:
                    CreateUnmanagedArray<float, float>(copyfloatto, pData, array, bounds, null);
                    break;
                case VARENUM.VT_R8:
                    CreateUnmanagedArray<double, double>(copydoubleto, pData, array, bounds, null);
                    break;
                case VARENUM.VT_BSTR:
                    // Each string becomes its own BSTR, and the array stores the BSTR pointers.
                    CreateUnmanagedArray<string, IntPtr>(copyintptrto, pData, array, bounds, s => NativeBstrMarshaler.Marshaler.MarshalManagedToNative(s));
                    break;
                default:
                    // records and variants are written element by element
                    object[] elements = ConvertManagedArrayForWrite<object, object>(array, bounds, vt == VARENUM.VT_VARIANT ? o => Variant.ToVariant(o) : null);
                    // Elements are laid out at fixed steps of the native element size. With
                    // 24-byte elements, element 3 starts 72 bytes into pData.
                    int size = SafeArrayGetElemsize(psa);
                    for (int i = 0; i < elements.Length; i++) {
                        // fDeleteOld is false because the target memory is freshly created and
                        // holds nothing to free.
                        Marshal.StructureToPtr(elements[i], pData + i * size, false);
                    }
                    break;
            }
            SafeArrayUnaccessData(psa);
            return psa;
        }

        /// <summary>
        /// Each null pointer gives null. Otherwise the element type and the shape of the result
        /// follow the native vartype and bounds.
        /// </summary>
        [SecuritySafeCritical]
        public object MarshalNativeToManaged(IntPtr pNativeData) {
            if (pNativeData == IntPtr.Zero) {
                return null;
            }
            VARENUM vt;
            SafeArrayGetVartype(pNativeData, out vt);
            // SAFEARRAY dimensions are numbered from 1, hence i + 1. The length is ub - lb + 1, so
            // bounds 0..4 give 5. The lower bounds themselves are not kept.
            int[] bounds = new int[SafeArrayGetDim(pNativeData)];
            for (uint i = 0; i < bounds.Length; i++) {
                int lb;
                int ub;
                SafeArrayGetLBound(pNativeData, i + 1, out lb);
                SafeArrayGetUBound(pNativeData, i + 1, out ub);
                bounds[i] = ub - lb + 1;
            }
            IntPtr pData;
            SafeArrayAccessData(pNativeData, out pData);
            // The finally block unlocks the data even when a conversion throws.
            try {
                switch (vt) {
                    case VARENUM.VT_BOOL:
                        return CreateManagedArray<short, bool>(copyshortfrom, pData, bounds, s => s != 0);
                    case VARENUM.VT_I1:
                        return CreateManagedArray<byte, sbyte>(copybytefrom, pData, bounds, b => unchecked((sbyte)b));
                    case VARENUM.VT_UI1:
                        return CreateManagedArray<byte, byte>(copybytefrom, pData, bounds, null);
                    case VARENUM.VT_I2:
                        return CreateManagedArray<short, short>(copyshortfrom, pData, bounds, null);
                    case VARENUM.VT_UI2:
                        return CreateManagedArray<short, ushort>(copyshortfrom, pData, bounds, s => unchecked((ushort)s));
                    case VARENUM.VT_I4:
                    // VT_INT and VT_ERROR elements are read as 4-byte ints, like VT_I4.
                    case VARENUM.VT_INT:
                    case VARENUM.VT_ERROR:
                        return CreateManagedArray<int, int>(copyintfrom, pData, bounds, null);
                    case VARENUM.VT_UI4:
                    case VARENUM.VT_UINT:
                        return CreateManagedArray<int, uint>(copyintfrom, pData, bounds, i => unchecked((uint)i));
                    case VARENUM.VT_I8:
                        return CreateManagedArray<long, long>(copylongfrom, pData, bounds, null);
                    case VARENUM.VT_UI8:
                        return CreateManagedArray<long, ulong>(copylongfrom, pData, bounds, l => unchecked((ulong)l));
                    case VARENUM.VT_R4:
                        return CreateManagedArray<float, float>(copyfloatfrom, pData, bounds, null);
                    case VARENUM.VT_R8:
                        return CreateManagedArray<double, double>(copydoublefrom, pData, bounds, null);
                    case VARENUM.VT_BSTR:
                        // Each BSTR pointer in the array is read into a managed string.
                        return CreateManagedArray<IntPtr, string>(copyintptrfrom, pData, bounds, p => (string)NativeBstrMarshaler.Marshaler.MarshalNativeToManaged(p));
                }
                // Only VT_RECORD and VT_VARIANT arrays are expected here. Any other vartype is
                // read as if it held Variant structs, with object as the element type.
                Type type = typeof(object);
                if (vt == VARENUM.VT_RECORD) {
                    IntPtr pRecordInfo;
                    SafeArrayGetRecordInfo(pNativeData, out pRecordInfo);
                    type = RecordInfo.TypeOf(pRecordInfo);
                }
                int size = SafeArrayGetElemsize(pNativeData);
                // The element count is the product of the lengths, so bounds {2,3} give 6.
                object[] elements = new object[bounds.Aggregate(1, (n, b) => n * b)];
                for (int i = 0; i < elements.Length; i++) {
                    // Records are copied as structs of the type found by GUID. Variants are
                    // unpacked through ToObject, which may recurse into this marshaler for nested
                    // arrays.
                    elements[i] = vt == VARENUM.VT_RECORD ? Marshal.PtrToStructure(pData + i * size, type) : Marshal.PtrToStructure<Variant>(pData + i * size).ToObject();
                }
                // an array of arrays gets the element type that all its items share
                if (vt == VARENUM.VT_VARIANT) {
                    // Nulls are ignored, so {"a", null, "b"} gives a string[], while {"a", 1}
                    // stays object[].
                    Type[] types = elements.Where(e => e != null).Select(e => e.GetType()).Distinct().ToArray();
                    if (types.Length == 1) {
                        type = types[0];
                    }
                }
                // Array.CreateInstance with lengths only builds a zero-based array, whatever the
                // native lower bounds were.
                global::System.Array res = global::System.Array.CreateInstance(type, bounds);
                int[] index = new int[bounds.Length];
                foreach (object element in elements) {
                    res.SetValue(element, index);
                    // The first dimension varies fastest, matching SAFEARRAY storage. For bounds
                    // {2,3} the index runs {0,0},{1,0},{0,1},{1,1},… and when index[0] reaches 2
                    // it resets and carries into index[1].
                    for (int j = 0; j < bounds.Length && ++index[j] == bounds[j]; j++) {
                        index[j] = 0;
                    }
                }
                return res;
            }
            finally {
                SafeArrayUnaccessData(pNativeData);
            }
        }

        internal partial class RecordInfo {
            /// <summary>
            /// Guarded by its own lock. Entries are never removed, so each type keeps one
            /// RecordInfo.
            /// </summary>
            private static readonly Dictionary<Type, RecordInfo> records = new Dictionary<Type, RecordInfo>();
            /// <summary>
            /// Maps a record GUID to the managed struct type found for it. Guarded by its own lock
            /// and filled on first lookup.
            /// </summary>
            private static readonly Dictionary<System.Guid, Type> typesByGuid = new Dictionary<System.Guid, Type>();

            // one IRecordInfo per record type, kept for as long as native code may hold it
            internal static RecordInfo Of(Type type) {
                lock (records) {
                    RecordInfo info;
                    if (!records.TryGetValue(type, out info)) {
                        records[type] = info = new RecordInfo(type);
                    }
                    return info;
                }
            }

            // the record type an IRecordInfo describes, found by its GUID once; releases pRecordInfo
            internal static Type TypeOf(IntPtr pRecordInfo) {
                // Slot 6 of an IRecordInfo vtable is GetGuid, after QueryInterface, AddRef,
                // Release, RecordInit, RecordClear and RecordCopy. The GUID is read before the
                // Release in slot 2.
                IntPtr pVTable = Marshal.ReadIntPtr(pRecordInfo);
                System.Guid guid;
                Marshal.GetDelegateForFunctionPointer<GetGuidDelegate>(Marshal.ReadIntPtr(pVTable, 6 * IntPtr.Size))(pRecordInfo, out guid);
                Marshal.GetDelegateForFunctionPointer<AddRefReleaseDelegate>(Marshal.ReadIntPtr(pVTable, 2 * IntPtr.Size))(pRecordInfo);
                lock (typesByGuid) {
                    Type type;
                    if (!typesByGuid.TryGetValue(guid, out type)) {
                        // The search covers every loaded assembly for a non-primitive value type
                        // whose GUID matches. First throws InvalidOperationException when none is
                        // found.
                        typesByGuid[guid] = type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                            .First(t => t.IsValueType && !t.IsPrimitive && t.GUID == guid);
                    }
                    return type;
                }
            }

            /// <summary>
            /// Counts down and returns the new count, so a count of 1 becomes 0.
            /// </summary>
            internal uint Release([In] IntPtr ptr) {
                refcount--;
                return (uint)refcount;
            }
        }
    }
}
