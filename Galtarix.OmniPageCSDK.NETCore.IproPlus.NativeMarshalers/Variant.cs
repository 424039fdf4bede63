/*
 * Defines the OLE VARTYPE codes and a Variant struct laid out like a VARIANT. ToVariant packs a
 * managed value into the struct, ToObject unpacks it, and Clear frees the native contents. Strings
 * go through NativeBstrMarshaler and arrays through NativeSafeArrayMarshaler, so nested arrays
 * pass back and forth between ToVariant and that marshaler's methods.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.ComponentModel;

namespace Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers {
    // OLE VARTYPE, a 16-bit value natively
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum VARENUM : ushort {
        VT_EMPTY = 0,
        VT_NULL = 1,
        VT_I2 = 2,
        VT_I4 = 3,
        VT_R4 = 4,
        VT_R8 = 5,
        VT_BSTR = 8,
        VT_DISPATCH = 9,
        VT_ERROR = 10,
        VT_BOOL = 11,
        VT_VARIANT = 12,
        VT_UNKNOWN = 13,
        VT_I1 = 16,
        VT_UI1 = 17,
        VT_UI2 = 18,
        VT_UI4 = 19,
        VT_I8 = 20,
        VT_UI8 = 21,
        VT_INT = 22,
        VT_UINT = 23,
        VT_RECORD = 36,
        /// <summary>
        /// This is a flag ORed with the element type, so an array of BSTRs is VT_ARRAY | VT_BSTR =
        /// 0x2008.
        /// </summary>
        VT_ARRAY = 0x2000,
    }

    // by-value image of an OLE VARIANT
    [SecuritySafeCritical]
    [StructLayout(LayoutKind.Explicit)]
    public struct Variant {
        /// <summary>
        /// The type tag sits at offset 0 and the value at offset 8, where llVal, dblVal and p
        /// overlap.
        /// </summary>
        [FieldOffset(0)]
        public ushort vt;
        [FieldOffset(8)]
        public long llVal;
        [FieldOffset(8)]
        public double dblVal;
        [FieldOffset(8)]
        public IntPtr p;
        [FieldOffset(16)]
        public IntPtr p2;

        /// <summary>
        /// This HRESULT marks an omitted optional argument, the value that
        /// System.Reflection.Missing maps to below.
        /// </summary>
        internal const int DISP_E_PARAMNOTFOUND = unchecked((int)0x80020004);

        [DllImport("oleaut32.dll")]
        internal static extern int VariantClear(ref Variant pvarg);

        public static Variant ToVariant(object value) {
            Variant v = new Variant();
            // A null value leaves vt at 0 (VT_EMPTY). The Enum case comes before default, so every
            // enum becomes VT_I4 whatever its underlying type.
            switch (value) {
                case null:
                    break;
                case System.Reflection.Missing _:
                    v.vt = (ushort)VARENUM.VT_ERROR;
                    v.llVal = DISP_E_PARAMNOTFOUND;
                    break;
                case bool b:
                    v.vt = (ushort)VARENUM.VT_BOOL;
                    // Writing all 8 bytes as -1 sets the low 16 bits to the VARIANT_BOOL true
                    // value.
                    v.llVal = b ? -1 : 0;
                    break;
                case string s:
                    v.vt = (ushort)VARENUM.VT_BSTR;
                    v.p = NativeBstrMarshaler.Marshaler.MarshalManagedToNative(s);
                    break;
                case Array a:
                    v.p = NativeSafeArrayMarshaler.Marshaler.MarshalManagedToNative(a);
                    // The tag is built from the vartype of the array just created, so an int[]
                    // gives VT_ARRAY | VT_I4 = 0x2003.
                    NativeSafeArrayMarshaler.SafeArrayGetVartype(v.p, out VARENUM elementType);
                    v.vt = (ushort)(VARENUM.VT_ARRAY | elementType);
                    break;
                case float f:
                    v.vt = (ushort)VARENUM.VT_R4;
                    // The float's 32-bit pattern goes into the low bytes, so 1.0f is stored as
                    // 0x3F800000.
                    v.llVal = BitConverter.SingleToInt32Bits(f);
                    break;
                case double d:
                    v.vt = (ushort)VARENUM.VT_R8;
                    v.dblVal = d;
                    break;
                case Enum e:
                    v.vt = (ushort)VARENUM.VT_I4;
                    // Convert.ToInt32 throws OverflowException for an enum value outside the int
                    // range.
                    v.llVal = Convert.ToInt32(e);
                    break;
                default:
                    v.vt = (ushort)NativeSafeArrayMarshaler.VarTypeOf(value.GetType());
                    // A ulong is reinterpreted bit for bit, so ulong.MaxValue becomes -1, because
                    // Convert.ToInt64 would throw above long.MaxValue.
                    v.llVal = value is ulong u ? unchecked((long)u) : Convert.ToInt64(value);
                    break;
            }
            return v;
        }

        /// <summary>
        /// Each tag reads only as many low bytes of the payload as its own width.
        /// </summary>
        public object ToObject() {
            switch ((VARENUM)vt) {
                case VARENUM.VT_EMPTY:
                case VARENUM.VT_NULL:
                    return null;
                case VARENUM.VT_I1: return (sbyte)llVal;
                case VARENUM.VT_UI1: return (byte)llVal;
                case VARENUM.VT_I2: return (short)llVal;
                case VARENUM.VT_UI2: return (ushort)llVal;
                case VARENUM.VT_I4:
                case VARENUM.VT_INT:
                case VARENUM.VT_ERROR:
                    return (int)llVal;
                case VARENUM.VT_UI4:
                case VARENUM.VT_UINT:
                    return (uint)llVal;
                case VARENUM.VT_I8: return llVal;
                case VARENUM.VT_UI8: return (ulong)llVal;
                case VARENUM.VT_R4: return BitConverter.Int32BitsToSingle((int)llVal);
                case VARENUM.VT_R8: return dblVal;
                case VARENUM.VT_BOOL: return (short)llVal != 0;
                case VARENUM.VT_BSTR: return NativeBstrMarshaler.Marshaler.MarshalNativeToManaged(p);
                case VARENUM.VT_UNKNOWN:
                case VARENUM.VT_DISPATCH:
                    // Interface pointers are returned raw, with no AddRef or wrapping.
                    return p;
            }
            // The array flag is tested only after the exact tags. Any VT_ARRAY combination is
            // handed to the SAFEARRAY marshaler, which reads the element type from the array
            // itself.
            if ((vt & (ushort)VARENUM.VT_ARRAY) != 0) {
                return NativeSafeArrayMarshaler.Marshaler.MarshalNativeToManaged(p);
            }
            // Other tags, such as a bare VT_RECORD, throw NotSupportedException.
            throw new NotSupportedException(((VARENUM)vt).ToString());
        }

        public void Clear() {
            // VariantClear frees what the variant owns, such as a BSTR, a SAFEARRAY or an
            // interface reference, and sets the tag to VT_EMPTY.
            VariantClear(ref this);
        }
    }
}
