namespace Galtarix.OmniPageCSDK.IproPlus
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

    /// <summary>
    /// Marshals an array of records whose fields hold strings or arrays.
    /// Native layout: SAFEARRAY(VT_VARIANT), one dimension, lower bound 0, holding each record's public fields in declaration
    /// order, record after record (count × fields elements): strings as VT_BSTR, string arrays as VT_ARRAY|VT_BSTR, ints and
    /// enums as VT_I4.
    /// </summary>
    public abstract class VariantRecordArrayMarshaler<T> : ICustomMarshaler
    {
        /// <summary>
        /// One NativeSafeArrayMarshaler is shared by all records of this T.
        /// </summary>
        private static ICustomMarshaler safearray = NativeSafeArrayMarshaler.GetInstance(null);

        // the record's public fields in declaration order
        private static FieldInfo[] recordFields = typeof(T).GetFields().OrderBy(f => f.MetadataToken).ToArray();

        [System.Security.SecuritySafeCritical]
        public void CleanUpManagedData(object ManagedObj)
        {
        }

        [System.Security.SecuritySafeCritical]
        public void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero) safearray.CleanUpNativeData(pNativeData);
        }

        [System.Security.SecuritySafeCritical]
        public int GetNativeDataSize()
        {
            // -1 tells the runtime this marshaler does not handle value types.
            return (-1);
        }

        [System.Security.SecuritySafeCritical]
        public IntPtr MarshalManagedToNative(object ManagedObj)
        {
            T[] records = ManagedObj as T[];
            // null marshals to a null pointer.
            if (records == null) return IntPtr.Zero;
            // Element i is field i % fields of record i / fields. With 3 DCATTRIBUTE records of 2
            // fields, that is 6 elements, and element 5 is Value of record 2.
            object[] fields = new object[records.Length * recordFields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                object value = recordFields[i % recordFields.Length].GetValue(records[i / recordFields.Length]);
                // Enums are stored as int so they go out as VT_I4.
                fields[i] = value is Enum ? Convert.ToInt32(value) : value;
            }
            return safearray.MarshalManagedToNative(fields);
        }

        [System.Security.SecuritySafeCritical]
        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            // A null pointer unmarshals to null.
            if (pNativeData == IntPtr.Zero) return null;
            // a SAFEARRAY(VT_VARIANT) whose items share one type comes back typed so (string[] ...)
            Array items = (Array)safearray.MarshalNativeToManaged(pNativeData);
            // Copied to object[] because the array may come back typed, for example as string[].
            object[] fields = new object[items.Length];
            items.CopyTo(fields, 0);
            // Integer division: elements that do not fill a whole record are dropped. 7 elements
            // with 2 fields give 3 records.
            T[] records = new T[fields.Length / recordFields.Length];
            for (int i = 0; i < records.Length; i++)
            {
                // When T is a struct, this is a boxed copy. SetValue changes the box, which is
                // then unboxed back into the array.
                object record = records[i];
                for (int k = 0; k < recordFields.Length; k++)
                {
                    Type type = recordFields[k].FieldType;
                    object value = fields[i * recordFields.Length + k];
                    // Enum and int fields go through Convert.ToInt32, so any numeric type the
                    // safearray marshaler returns fits. Other fields take the value as returned.
                    recordFields[k].SetValue(record, type.IsEnum ? Enum.ToObject(type, Convert.ToInt32(value)) : type == typeof(int) ? Convert.ToInt32(value) : value);
                }
                records[i] = (T)record;
            }
            return records;
        }
    }

    /// <summary>
    /// Native layout: VariantRecordArrayMarshaler's, 2 fields a record: ClassName (VT_BSTR), ConfidenceLevel (VT_I4).
    /// </summary>
    public class DOCCLASSIFICATIONINFOArrayMarshaler : VariantRecordArrayMarshaler<DOCCLASSIFICATIONINFO>
    {
        private static DOCCLASSIFICATIONINFOArrayMarshaler marshaler = new DOCCLASSIFICATIONINFOArrayMarshaler();

        /// <summary>
        /// The cookie is ignored. Every marshaler reference gets the same instance. The same holds
        /// for the classes below.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            return marshaler;
        }
    }

    /// <summary>
    /// Native layout: VariantRecordArrayMarshaler's, 2 fields a record: Key, Value (VT_BSTR).
    /// </summary>
    public class DCATTRIBUTEArrayMarshaler : VariantRecordArrayMarshaler<DCATTRIBUTE>
    {
        private static DCATTRIBUTEArrayMarshaler marshaler = new DCATTRIBUTEArrayMarshaler();

        public static ICustomMarshaler GetInstance(string cookie)
        {
            return marshaler;
        }
    }

    /// <summary>
    /// Native layout: VariantRecordArrayMarshaler's, 2 fields a record: Value, Pattern (VT_BSTR).
    /// </summary>
    public class DCMETAWORDArrayMarshaler : VariantRecordArrayMarshaler<DCMETAWORD>
    {
        private static DCMETAWORDArrayMarshaler marshaler = new DCMETAWORDArrayMarshaler();

        public static ICustomMarshaler GetInstance(string cookie)
        {
            return marshaler;
        }
    }

    /// <summary>
    /// Native layout: VariantRecordArrayMarshaler's, 10 fields a record: Words (VT_ARRAY|VT_BSTR), Value (VT_BSTR),
    /// Weight, left, top, right, bottom, driftCX, driftCY, groupID (VT_I4).
    /// </summary>
    public class DCNGRAMArrayMarshaler : VariantRecordArrayMarshaler<DCNGRAM>
    {
        private static DCNGRAMArrayMarshaler marshaler = new DCNGRAMArrayMarshaler();

        public static ICustomMarshaler GetInstance(string cookie)
        {
            return marshaler;
        }
    }

    /// <summary>
    /// Native layout: SAFEARRAY(VT_RECORD) of IPROCHARACTER (six 4-byte ints: Code, Confidence, left, top, right, bottom),
    /// one dimension, the record info naming IPROCHARACTER's Guid; NativeSafeArrayMarshaler reads and writes it.
    /// </summary>
    public class IPROCHARACTERArrayMarshaler : NativeSafeArrayMarshaler
    {
        private static IPROCHARACTERArrayMarshaler marshaler = new IPROCHARACTERArrayMarshaler();

        /// <summary>
        /// Hides the base GetInstance so this type resolves to its own instance.
        /// </summary>
        public static new ICustomMarshaler GetInstance(string cookie)
        {
            return marshaler;
        }
    }
}
