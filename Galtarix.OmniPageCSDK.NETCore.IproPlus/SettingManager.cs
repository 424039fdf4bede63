/*
 * Wraps a native settings-manager interface that reads, writes, adds, deletes, copies, saves and
 * loads named settings, and that counts or enumerates setting nodes. The constructor binds
 * seventeen delegates in table order from the interface pointer. Each public method converts its
 * managed arguments (strings through NativeBstrMarshaler, objects into Variant, bools into -1/0
 * shorts), calls its delegate and raises an exception for a failing HRESULT. Out pointers are
 * wrapped in new SettingNode, Engine, Document, SettingManager or enumerator objects, and a zero
 * pointer becomes null. Variants built from arguments or returned by the native side are cleared
 * once the call has succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    public class SettingManager : CoClass, IEnumerable
    {
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable => vtable;

        /// <summary>
        /// These are filled by the constructor; their declaration order here mirrors the read order
        /// used there.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Get_NewEnumDelegate pGet_NewEnum;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetCountDelegate pGetCount;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetItemDelegate pGetItem;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetSettingValueDelegate pSetSettingValue;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetSettingValueDelegate pGetSettingValue;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEngineDelegate pGetEngine;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SaveDelegate pSave;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal LoadDelegate pLoad;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetDefaultsDelegate pSetDefaults;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AddBasicSettingDelegate pAddBasicSetting;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AddArraySettingDelegate pAddArraySetting;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AddEnumSettingDelegate pAddEnumSetting;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DeleteSettingDelegate pDeleteSetting;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CloneDelegate pClone;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DefaultSettingValueDelegate pDefaultSettingValue;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CopySettingDelegate pCopySetting;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDocumentDelegate pGetDocument;

        [SecuritySafeCritical]
        internal SettingManager(IntPtr ptrinterface, bool addref)
        {
            pInterface = ptrinterface;
            // pFunction is passed by ref and shared across all seventeen reads, and each read
            // continues from where the previous one left it. The sequence must therefore match the
            // native table: inserting or moving one line would bind every later delegate to the
            // wrong function.
            var pFunction = vtable.Initialize(pInterface, false);
            pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref pFunction);
            pGetCount = vtable.ReadFunction<GetCountDelegate>(ref pFunction);
            pGetItem = vtable.ReadFunction<GetItemDelegate>(ref pFunction);
            pSetSettingValue = vtable.ReadFunction<SetSettingValueDelegate>(ref pFunction);
            pGetSettingValue = vtable.ReadFunction<GetSettingValueDelegate>(ref pFunction);
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pFunction);
            pSave = vtable.ReadFunction<SaveDelegate>(ref pFunction);
            pLoad = vtable.ReadFunction<LoadDelegate>(ref pFunction);
            pSetDefaults = vtable.ReadFunction<SetDefaultsDelegate>(ref pFunction);
            pAddBasicSetting = vtable.ReadFunction<AddBasicSettingDelegate>(ref pFunction);
            pAddArraySetting = vtable.ReadFunction<AddArraySettingDelegate>(ref pFunction);
            pAddEnumSetting = vtable.ReadFunction<AddEnumSettingDelegate>(ref pFunction);
            pDeleteSetting = vtable.ReadFunction<DeleteSettingDelegate>(ref pFunction);
            pClone = vtable.ReadFunction<CloneDelegate>(ref pFunction);
            pDefaultSettingValue = vtable.ReadFunction<DefaultSettingValueDelegate>(ref pFunction);
            pCopySetting = vtable.ReadFunction<CopySettingDelegate>(ref pFunction);
            pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref pFunction);
            // The reference count is raised only when addref is true; every wrapper this class
            // creates from an out pointer passes false.
            if (addref) vtable.pAddRef(pInterface);
        }

        public int Count
        {
            [SecuritySafeCritical] get
            {
                // The count is fetched from the native object on each access; the wrapper keeps no
                // copy.
                int retval;
                Marshal.ThrowExceptionForHR(pGetCount(pInterface, out retval));
                return retval;
            }
        }

        [SecuritySafeCritical]
        public IEnumerator GetEnumerator()
        {
            // A zero enumerator pointer gives null rather than an empty enumerator; otherwise the
            // items are surfaced as SettingNode through Enumerator<SettingNode>.
            Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out var penum));
            return penum != IntPtr.Zero ? new Enumerator<SettingNode>(penum) : null;
        }

        [SecuritySafeCritical]
        public void GetItem(object Item, out SettingNode SettingNode)
        {
            // Item crosses to the native side as a Variant, so the kind of key sent is decided by
            // Variant.ToVariant. The variant is cleared after a successful call, and the returned
            // node is wrapped with addref false.
            var variant_Item = Variant.ToVariant(Item);
            Marshal.ThrowExceptionForHR(pGetItem(pInterface, variant_Item, out var SettingNodePtr));
            variant_Item.Clear();
            SettingNode = SettingNodePtr != IntPtr.Zero ? new SettingNode(SettingNodePtr, false) : null;
        }

        [SecuritySafeCritical]
        public void SetSettingValue(string FullName, int Index, object SettingValue)
        {
            // SettingValue is converted into a Variant for the native call, FullName goes through
            // NativeBstrMarshaler, and Index is passed unchanged.
            var variant_SettingValue = Variant.ToVariant(SettingValue);
            Marshal.ThrowExceptionForHR(pSetSettingValue(pInterface, FullName, Index, variant_SettingValue));
            variant_SettingValue.Clear();
        }

        [SecuritySafeCritical]
        public object GetSettingValue(string FullName, int Index = -1)
        {
            // Index defaults to -1 and is passed as is. ToObject turns the variant into a managed
            // object before Clear, so the returned value does not depend on the variant once it
            // has been cleared.
            Marshal.ThrowExceptionForHR(pGetSettingValue(pInterface, FullName, Index, out var variant_SettingValue));
            var SettingValue = variant_SettingValue.ToObject();
            variant_SettingValue.Clear();
            return SettingValue;
        }

        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            // The Engine wrapper is built with addref false, like every other wrapper in this
            // class, and a zero pointer yields null.
            Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out var EnginePtr));
            Engine = EnginePtr != IntPtr.Zero ? new Engine(EnginePtr, false) : null;
        }

        [SecuritySafeCritical]
        public void Save(string FileName, bool Full = false, bool Append = false)
        {
            // Both flags are sent as 16-bit VARIANT_BOOL values, true as -1 and false as 0. For
            // example, Save(name, true) passes Full = -1 and Append = 0.
            Marshal.ThrowExceptionForHR(pSave(pInterface, FileName, (short)(Full ? -1 : 0), (short)(Append ? -1 : 0)));
        }

        [SecuritySafeCritical]
        public void Load(string FileName)
        {
            // FileName goes through NativeBstrMarshaler. The outcome is reported only through the
            // HRESULT, which is raised as an exception on failure.
            Marshal.ThrowExceptionForHR(pLoad(pInterface, FileName));
        }

        [SecuritySafeCritical]
        public void SetDefaults()
        {
            Marshal.ThrowExceptionForHR(pSetDefaults(pInterface));
        }

        [SecuritySafeCritical]
        public void AddBasicSetting(string FullName, object DefaultValue, [Optional, DefaultParameterValue(STSAPICONSTANTS.STSFLG_DEFAULT)] STSAPICONSTANTS Flags, out SettingNode SettingNode)
        {
            var variant_DefaultValue = Variant.ToVariant(DefaultValue);
            Marshal.ThrowExceptionForHR(pAddBasicSetting(pInterface, FullName, variant_DefaultValue, Flags, out var SettingNodePtr));
            variant_DefaultValue.Clear();
            SettingNode = SettingNodePtr != IntPtr.Zero ? new SettingNode(SettingNodePtr, false) : null;
        }

        [SecuritySafeCritical]
        public void AddArraySetting(string FullName, object DefaultValues, [Optional, DefaultParameterValue(STSAPICONSTANTS.STSFLG_DEFAULT)] STSAPICONSTANTS Flags, out SettingNode SettingNode)
        {
            // DefaultValues is converted as a whole into one Variant; how an array is represented
            // is left to Variant.ToVariant.
            var variant_DefaultValues = Variant.ToVariant(DefaultValues);
            Marshal.ThrowExceptionForHR(pAddArraySetting(pInterface, FullName, variant_DefaultValues, Flags, out var SettingNodePtr));
            variant_DefaultValues.Clear();
            SettingNode = SettingNodePtr != IntPtr.Zero ? new SettingNode(SettingNodePtr, false) : null;
        }

        [SecuritySafeCritical]
        public void AddEnumSetting(string FullName, int DefaultValue, object EnumValues, object EnumNames, [Optional, DefaultParameterValue(STSAPICONSTANTS.STSFLG_DEFAULT)] STSAPICONSTANTS Flags, out SettingNode SettingNode)
        {
            // Two variants are built, one for the values and one for the names, and both are
            // cleared after a successful call, values first. DefaultValue is passed as a plain
            // int, not as a Variant.
            var variant_EnumValues = Variant.ToVariant(EnumValues);
            var variant_EnumNames = Variant.ToVariant(EnumNames);
            Marshal.ThrowExceptionForHR(pAddEnumSetting(pInterface, FullName, DefaultValue, variant_EnumValues, variant_EnumNames, Flags, out var SettingNodePtr));
            variant_EnumValues.Clear();
            variant_EnumNames.Clear();
            SettingNode = SettingNodePtr != IntPtr.Zero ? new SettingNode(SettingNodePtr, false) : null;
        }

        [SecuritySafeCritical]
        public void DeleteSetting(string FullName, bool Recursive = false)
        {
            // Recursive is sent as a VARIANT_BOOL: true as -1, and false, the default, as 0.
            Marshal.ThrowExceptionForHR(pDeleteSetting(pInterface, FullName, (short)(Recursive ? -1 : 0)));
        }

        [SecuritySafeCritical]
        public void Clone(out SettingManager SettingManager)
        {
            // The clone comes back as its own native pointer and is wrapped in a new
            // SettingManager with addref false, so that constructor binds its own seventeen
            // delegates.
            Marshal.ThrowExceptionForHR(pClone(pInterface, out var SettingManagerPtr));
            SettingManager = SettingManagerPtr != IntPtr.Zero ? new SettingManager(SettingManagerPtr, false) : null;
        }

        [SecuritySafeCritical]
        public object DefaultSettingValue(string FullName, int Index = -1)
        {
            // This uses the same conversion as GetSettingValue: Index defaults to -1, and the
            // Variant is read with ToObject before it is cleared.
            Marshal.ThrowExceptionForHR(pDefaultSettingValue(pInterface, FullName, Index, out var variant_DefSettingValue));
            var DefSettingValue = variant_DefSettingValue.ToObject();
            variant_DefSettingValue.Clear();
            return DefSettingValue;
        }

        [SecuritySafeCritical]
        public void CopySetting(string FullName, SettingManager CopyTo, bool Recursive = false)
        {
            // A null CopyTo is not rejected here but passed as IntPtr.Zero, so handling of a
            // missing target is left to the native call. Recursive is sent as -1 or 0.
            Marshal.ThrowExceptionForHR(pCopySetting(pInterface, FullName, CopyTo != null ? CopyTo.pInterface : IntPtr.Zero, (short)(Recursive ? -1 : 0)));
        }

        [SecuritySafeCritical]
        public void GetDocument(out Document Document)
        {
            // A zero pointer gives a null Document.
            Marshal.ThrowExceptionForHR(pGetDocument(pInterface, out var DocumentPtr));
            Document = DocumentPtr != IntPtr.Zero ? new Document(DocumentPtr, false) : null;
        }

        /// <summary>
        /// Each native signature returns an HRESULT as int and takes the interface pointer first.
        /// String arguments go through the NativeBstrMarshaler custom marshaler, bool-like flags
        /// travel as 16-bit shorts, and results come back through out parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int Get_NewEnumDelegate([In] IntPtr pInterface, out IntPtr pEnum);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetCountDelegate([In] IntPtr pInterface, out int Count);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetItemDelegate([In] IntPtr pInterface, [In] Variant Item, out IntPtr SettingNode);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetSettingValueDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string FullName, [In] int Index, [In] Variant SettingValue);

        /// <summary>
        /// The out Variant is filled by the native side; the managed caller copies it with ToObject
        /// and then clears it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetSettingValueDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string FullName, [In] int Index, out Variant SettingValue);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SaveDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string FileName, [In] short Full, [In] short Append);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int LoadDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string FileName);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetDefaultsDelegate([In] IntPtr pInterface);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int AddBasicSettingDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string FullName, [In] Variant DefaultValue, [In] STSAPICONSTANTS Flags, out IntPtr SettingNode);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int AddArraySettingDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string FullName, [In] Variant DefaultValues, [In] STSAPICONSTANTS Flags, out IntPtr SettingNode);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int AddEnumSettingDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string FullName, [In] int DefaultValue, [In] Variant EnumValues, [In] Variant EnumNames, [In] STSAPICONSTANTS Flags, out IntPtr SettingNode);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int DeleteSettingDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string FullName, [In] short Recursive);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int CloneDelegate([In] IntPtr pInterface, out IntPtr SettingManager);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int DefaultSettingValueDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string FullName, [In] int Index, out Variant DefSettingValue);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int CopySettingDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string FullName, [In] IntPtr CopyTo, [In] short Recursive);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetDocumentDelegate([In] IntPtr pInterface, out IntPtr Document);
    }
}
