namespace Galtarix.OmniPageCSDK.IproPlus
{
    using System;
    using System.Runtime.InteropServices;
    using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

    /// <summary>
    /// Marshals an array of records whose fields hold strings or arrays.
    /// Native layout: SAFEARRAY(VT_VARIANT), one dimension, lower bound 0, holding each record's fields in declaration order,
    /// record after record (count × fields elements): strings as VT_BSTR, string arrays as VT_ARRAY|VT_BSTR, ints and enums as VT_I4.
    /// </summary>
    public abstract class VariantRecordArrayMarshaler<T> : ICustomMarshaler
    {
        private static ICustomMarshaler safearray = NativeSafeArrayMarshaler.GetInstance(null);

        internal abstract int FieldCount { get; }

        internal abstract void ToFields(T record, object[] fields, int offset);

        internal abstract T FromFields(object[] fields, int offset);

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
            return (-1);
        }

        [System.Security.SecuritySafeCritical]
        public IntPtr MarshalManagedToNative(object ManagedObj)
        {
            T[] records = ManagedObj as T[];
            if (records == null) return IntPtr.Zero;
            object[] fields = new object[records.Length * FieldCount];
            for (int i = 0; i < records.Length; i++)
                ToFields(records[i], fields, i * FieldCount);
            return safearray.MarshalManagedToNative(fields);
        }

        [System.Security.SecuritySafeCritical]
        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero) return null;
            // a SAFEARRAY(VT_VARIANT) whose items share one type comes back typed so (string[] ...)
            Array items = (Array)safearray.MarshalNativeToManaged(pNativeData);
            object[] fields = new object[items.Length];
            items.CopyTo(fields, 0);
            T[] records = new T[fields.Length / FieldCount];
            for (int i = 0; i < records.Length; i++)
                records[i] = FromFields(fields, i * FieldCount);
            return records;
        }
    }

    /// <summary>
    /// Native layout: VariantRecordArrayMarshaler's, 2 fields a record: ClassName (VT_BSTR), ConfidenceLevel (VT_I4).
    /// </summary>
    public class DOCCLASSIFICATIONINFOArrayMarshaler : VariantRecordArrayMarshaler<DOCCLASSIFICATIONINFO>
    {
        private static DOCCLASSIFICATIONINFOArrayMarshaler marshaler = new DOCCLASSIFICATIONINFOArrayMarshaler();

        internal override int FieldCount => 2;

        internal override void ToFields(DOCCLASSIFICATIONINFO record, object[] fields, int offset)
        {
            fields[offset] = record.ClassName;
            fields[offset + 1] = record.ConfidenceLevel;
        }

        internal override DOCCLASSIFICATIONINFO FromFields(object[] fields, int offset)
        {
            DOCCLASSIFICATIONINFO record;
            record.ClassName = (string)fields[offset];
            record.ConfidenceLevel = Convert.ToInt32(fields[offset + 1]);
            return record;
        }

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

        internal override int FieldCount => 2;

        internal override void ToFields(DCATTRIBUTE record, object[] fields, int offset)
        {
            fields[offset] = record.Key;
            fields[offset + 1] = record.Value;
        }

        internal override DCATTRIBUTE FromFields(object[] fields, int offset)
        {
            DCATTRIBUTE record;
            record.Key = (string)fields[offset];
            record.Value = (string)fields[offset + 1];
            return record;
        }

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

        internal override int FieldCount => 2;

        internal override void ToFields(DCMETAWORD record, object[] fields, int offset)
        {
            fields[offset] = record.Value;
            fields[offset + 1] = record.Pattern;
        }

        internal override DCMETAWORD FromFields(object[] fields, int offset)
        {
            DCMETAWORD record;
            record.Value = (string)fields[offset];
            record.Pattern = (string)fields[offset + 1];
            return record;
        }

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

        internal override int FieldCount => 10;

        internal override void ToFields(DCNGRAM record, object[] fields, int offset)
        {
            fields[offset] = record.Words;
            fields[offset + 1] = record.Value;
            fields[offset + 2] = (int)record.Weight;
            fields[offset + 3] = record.left;
            fields[offset + 4] = record.top;
            fields[offset + 5] = record.right;
            fields[offset + 6] = record.bottom;
            fields[offset + 7] = record.driftCX;
            fields[offset + 8] = record.driftCY;
            fields[offset + 9] = record.groupID;
        }

        internal override DCNGRAM FromFields(object[] fields, int offset)
        {
            DCNGRAM record;
            record.Words = (string[])fields[offset];
            record.Value = (string)fields[offset + 1];
            record.Weight = (DCNGRAMWEIGHTS)Convert.ToInt32(fields[offset + 2]);
            record.left = Convert.ToInt32(fields[offset + 3]);
            record.top = Convert.ToInt32(fields[offset + 4]);
            record.right = Convert.ToInt32(fields[offset + 5]);
            record.bottom = Convert.ToInt32(fields[offset + 6]);
            record.driftCX = Convert.ToInt32(fields[offset + 7]);
            record.driftCY = Convert.ToInt32(fields[offset + 8]);
            record.groupID = Convert.ToInt32(fields[offset + 9]);
            return record;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            return marshaler;
        }
    }

    /// <summary>
    /// Native layout: SAFEARRAY(VT_RECORD) of IPROCHARACTER (six 4-byte ints: Code, Confidence, left, top, right, bottom),
    /// one dimension, the record info naming IPROCHARACTER's Guid.
    /// </summary>
    public class IPROCHARACTERArrayMarshaler : ICustomMarshaler
    {
        private static IPROCHARACTERArrayMarshaler marshaler = new IPROCHARACTERArrayMarshaler();
        private static ICustomMarshaler safearray = NativeSafeArrayMarshaler.GetInstance(null);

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
            return (-1);
        }

        [System.Security.SecuritySafeCritical]
        public IntPtr MarshalManagedToNative(object ManagedObj)
        {
            return ManagedObj == null ? IntPtr.Zero : safearray.MarshalManagedToNative(ManagedObj);
        }

        [System.Security.SecuritySafeCritical]
        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero) return null;
            IPROCHARACTER[] characters = new IPROCHARACTER[NativeSafeArrayMarshaler.SafeArrayGetElemcount(pNativeData)];
            int size = NativeSafeArrayMarshaler.SafeArrayGetElemsize(pNativeData);
            IntPtr data;
            Marshal.ThrowExceptionForHR(NativeSafeArrayMarshaler.SafeArrayAccessData(pNativeData, out data));
            for (int i = 0; i < characters.Length; i++)
                characters[i] = Marshal.PtrToStructure<IPROCHARACTER>(data + i * size);
            NativeSafeArrayMarshaler.SafeArrayUnaccessData(pNativeData);
            return characters;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            return marshaler;
        }
    }
}
