using System;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus;
using Xunit;

namespace Galtarix.OmniPageCSDK.Tests.IproPlus
{
    public class ArrayMarshalerTests
    {
        static object Cross(ICustomMarshaler marshaler, object value)
        {
            IntPtr native = marshaler.MarshalManagedToNative(value);
            try { return marshaler.MarshalNativeToManaged(native); }
            finally { marshaler.CleanUpNativeData(native); }
        }

        [Fact]
        public void ClassifierRecordsAndCharactersCrossUnchanged()
        {
            DCNGRAM[] ngrams = { new DCNGRAM { Words = new[] { "total", "due 😀" }, Value = "v", Weight = DCNGRAMWEIGHTS.NGW_MANDATORY, left = 1, top = 2, right = 30, bottom = 40, driftCX = -5, driftCY = 6, groupID = 7 },
                new DCNGRAM { Words = new[] { "x" }, Value = null, Weight = DCNGRAMWEIGHTS.NGW_NON } };
            DCNGRAM[] back = Assert.IsType<DCNGRAM[]>(Cross(DCNGRAMArrayMarshaler.GetInstance(""), ngrams));
            Assert.Equal(ngrams[0].Words, back[0].Words);
            Assert.Equal((ngrams[0].Value, ngrams[0].Weight, ngrams[0].right, ngrams[0].driftCX, ngrams[0].groupID), (back[0].Value, back[0].Weight, back[0].right, back[0].driftCX, back[0].groupID));
            Assert.Equal((null, DCNGRAMWEIGHTS.NGW_NON), (back[1].Value, back[1].Weight));

            DCATTRIBUTE[] attributes = { new DCATTRIBUTE { Key = "Vendor", Value = "Galtarix" }, new DCATTRIBUTE { Key = "Year", Value = "2026" } };
            Assert.Equal(attributes, Cross(DCATTRIBUTEArrayMarshaler.GetInstance(""), attributes));
            DCMETAWORD[] metawords = { new DCMETAWORD { Value = "invoice", Pattern = "inv.*" } };
            Assert.Equal(metawords, Cross(DCMETAWORDArrayMarshaler.GetInstance(""), metawords));
            DOCCLASSIFICATIONINFO[] infos = { new DOCCLASSIFICATIONINFO { ClassName = "Invoices", ConfidenceLevel = 87 } };
            Assert.Equal(infos, Cross(DOCCLASSIFICATIONINFOArrayMarshaler.GetInstance(""), infos));
            Assert.Empty(Assert.IsType<DCATTRIBUTE[]>(Cross(DCATTRIBUTEArrayMarshaler.GetInstance(""), new DCATTRIBUTE[0])));

            IPROCHARACTER[] characters = { new IPROCHARACTER { Code = 'A', Confidence = 90, left = 1, top = 2, right = 3, bottom = 4 }, new IPROCHARACTER { Code = 0x1F600 } };
            Assert.Equal(characters, Cross(IPROCHARACTERArrayMarshaler.GetInstance(""), characters));
        }
    }
}
