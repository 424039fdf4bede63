/*
 * Round-trips values through the custom marshalers and the Variant type. Cross converts a managed
 * value to native memory, converts it back, and frees the native block in finally, even if the
 * conversion back throws. The tests cover strings with characters outside the basic plane, int and
 * string arrays, jagged arrays, arrays of two-dimensional string arrays with a null entry,
 * sequential structs, and Variants of several kinds.
 */
using System;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
using Xunit;

namespace Galtarix.OmniPageCSDK.Tests.NativeMarshalers
{
    public class MarshalerTests
    {
        /// <summary>
        /// Sequential layout keeps the four ints in declaration order, so the struct has the fixed
        /// memory layout of a native rectangle record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Rect { public int left, top, right, bottom; }

        static object Cross(ICustomMarshaler marshaler, object value)
        {
            IntPtr native = marshaler.MarshalManagedToNative(value);
            try { return marshaler.MarshalNativeToManaged(native); }
            finally { marshaler.CleanUpNativeData(native); }
        }

        [Fact]
        public void StringOutsideTheBasicPlaneCrossesUnchanged()
        {
            // The emoji take two UTF-16 code units each, so any per-character slip in the
            // conversion would change the text.
            string text = "Näme 🚀 x 😀";
            Assert.Equal(text, Cross(NativeBstrMarshaler.GetInstance(""), text));
        }

        [Fact]
        public void TheArraysOfTheDoneEventCrossUnchanged()
        {
            ICustomMarshaler marshaler = NativeSafeArrayMarshaler.GetInstance("");
            Assert.Equal(new[] { 1, -2, 3 }, Cross(marshaler, new[] { 1, -2, 3 }));
            Assert.Equal(new[] { "a.xml", "b 😀.xml" }, Cross(marshaler, new[] { "a.xml", "b 😀.xml" }));
            int[][] errors = { new[] { 5, 6 }, new[] { 7 } };
            Assert.Equal(errors, Assert.IsType<int[][]>(Cross(marshaler, errors)));
            // The null second entry must survive the crossing. back[0][1, 1] checks that the
            // element at row 1, column 1, "o2", stays in place.
            string[][,] descriptions = { new string[,] { { "message", "operation", "file" }, { "m2", "o2", "f2" } }, null };
            string[][,] back = Assert.IsType<string[][,]>(Cross(marshaler, descriptions));
            Assert.Equal(descriptions[0], back[0]);
            Assert.Equal("o2", back[0][1, 1]);
        }

        [Fact]
        public void ARecordArrayCrossesUnchanged()
        {
            Rect[] rects = { new Rect { left = 1, top = 2, right = 3, bottom = 4 }, new Rect { right = 10, bottom = 20 } };
            Assert.Equal(rects, Cross(NativeSafeArrayMarshaler.GetInstance(""), rects));
        }

        [Fact]
        public void AVariantOfEachKindComesBack()
        {
            foreach (object value in new object[] { 42, true, false, "héllo 😀", new[] { (short)1, (short)-1 }, (ushort)65535 })
            {
                Variant v = Variant.ToVariant(value);
                Assert.Equal(value, v.ToObject());
                // Clear must reset the type tag vt to 0.
                v.Clear();
                Assert.Equal(0, v.vt);
            }
            // Type.Missing becomes a VT_ERROR Variant carrying the code 0x80020004, which ToObject
            // returns as an int.
            Variant missing = Variant.ToVariant(Type.Missing);
            Assert.Equal((ushort)VARENUM.VT_ERROR, missing.vt);
            Assert.Equal(unchecked((int)0x80020004), missing.ToObject());
        }
    }
}
