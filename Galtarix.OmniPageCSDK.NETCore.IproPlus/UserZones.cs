using System;
using System.Runtime.InteropServices;
using System.Security;
using System.ComponentModel;
using System.Diagnostics;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// Access information about User Zones associated with an image
    /// </summary>
    public class UserZones : CoClass, System.Collections.IEnumerable
    {
        /// <summary>
        /// Bound by the constructor in native slot order, as with every delegate field below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Get_NewEnumDelegate pGet_NewEnum;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetItemDelegate pGetItem;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetCountDelegate pGetCount;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEngineDelegate pGetEngine;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDocumentDelegate pGetDocument;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SaveTemplateDelegate pSaveTemplate;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal RestoreUserZonesDelegate pRestoreUserZones;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AddDelegate pAdd;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal RemoveDelegate pRemove;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal RemoveAllDelegate pRemoveAll;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ShiftZonesDelegate pShiftZones;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ScaleZonesDelegate pScaleZones;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ItemByUniqueIDDelegate pItemByUniqueID;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SelectAllDelegate pSelectAll;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DeselectAllDelegate pDeselectAll;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable
        {
            get { return vtable; }
        }

        /// <summary>
        /// Here too, addref false adopts the caller's reference and true adds one.
        /// </summary>
        [SecuritySafeCritical]
        internal UserZones(IntPtr ptrinterface, bool addref)
        {
            pInterface = ptrinterface;
            var current = vtable.Initialize(pInterface, false);

            // Fifteen slots are read in native table order. Inserting, removing or reordering a
            // line shifts every following delegate onto the wrong native method.
            pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref current);
            pGetItem = vtable.ReadFunction<GetItemDelegate>(ref current);
            pGetCount = vtable.ReadFunction<GetCountDelegate>(ref current);
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref current);
            pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref current);
            pSaveTemplate = vtable.ReadFunction<SaveTemplateDelegate>(ref current);
            pRestoreUserZones = vtable.ReadFunction<RestoreUserZonesDelegate>(ref current);
            pAdd = vtable.ReadFunction<AddDelegate>(ref current);
            pRemove = vtable.ReadFunction<RemoveDelegate>(ref current);
            pRemoveAll = vtable.ReadFunction<RemoveAllDelegate>(ref current);
            pShiftZones = vtable.ReadFunction<ShiftZonesDelegate>(ref current);
            pScaleZones = vtable.ReadFunction<ScaleZonesDelegate>(ref current);
            pItemByUniqueID = vtable.ReadFunction<ItemByUniqueIDDelegate>(ref current);
            pSelectAll = vtable.ReadFunction<SelectAllDelegate>(ref current);
            pDeselectAll = vtable.ReadFunction<DeselectAllDelegate>(ref current);

            if (addref)
            {
                var err = vtable.pAddRef(pInterface);
            }

        }

        // ############## METHODS ##############

        /// <summary>
        /// Returns enumerator object which supports IEnumerator interface.
        /// </summary>
        [SecuritySafeCritical]
        public System.Collections.IEnumerator GetEnumerator()
        {
            IntPtr piOut;
            var err = pGet_NewEnum(pInterface, out piOut);
            Marshal.ThrowExceptionForHR(err);
            // A zero enumerator pointer returns null. Otherwise each item is wrapped as a
            // UserZone.
            return (piOut == IntPtr.Zero) ? null : new Enumerator<UserZone>(piOut);
        }

        /// <summary>
        /// Retrieves a UserZone object corresponding to the user zone at the inputted position in the collection. The returned UserZone object can then be used to control the appearance or behavior of the zone.
        /// </summary>
        [SecuritySafeCritical]
        public void GetItem(int Index, out UserZone UserZone)
        {
            IntPtr piOut;
            var err = pGetItem(pInterface, Index, out piOut);
            Marshal.ThrowExceptionForHR(err);
            // Index is not checked here. A failing HRESULT throws, and a zero pointer yields null
            // instead of a wrapper.
            UserZone = (piOut == IntPtr.Zero) ? null : new UserZone(piOut, false);
        }

        /// <summary>
        /// Returns a Engine object corresponding to the "parent" OmniPage Native Engine.
        /// </summary>
        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            IntPtr piOut;
            var err = pGetEngine(pInterface, out piOut);
            Marshal.ThrowExceptionForHR(err);
            Engine = (piOut == IntPtr.Zero) ? null : new Engine(piOut, false);
        }

        /// <summary>
        /// Returns a Document object corresponding to the image "parent" OmniPage Document.
        /// </summary>
        [SecuritySafeCritical]
        public void GetDocument(out Document Document)
        {
            IntPtr piOut;
            var err = pGetDocument(pInterface, out piOut);
            Marshal.ThrowExceptionForHR(err);
            Document = (piOut == IntPtr.Zero) ? null : new Document(piOut, false);
        }

        /// <summary>
        /// Saves the user zones on the current image to a save set of user zones.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveTemplate(string FileName, [Optional] [DefaultParameterValue(false)] bool ToFile)
        {
            // The flag is sent as a 16-bit boolean where true is -1 (all bits set) and false is 0,
            // not 1 and 0.
            var err = pSaveTemplate(pInterface, FileName, (short)(ToFile ? -1 : 0));
            Marshal.ThrowExceptionForHR(err);
        }

        /// <summary>
        /// Applies one of the highest-matching user zone templates saved with the OmniPageSaveUserZoneTemplate Engine level method to an image. Any existing user zones on the image are replaced by the zones in the template.
        /// </summary>
        [SecuritySafeCritical]
        public bool RestoreUserZones()
        {
            short pOut;
            // ZonesRestored is a 16-bit boolean. Only -1 counts as true, so any other value, even
            // 1, returns false.
            var err = pRestoreUserZones(pInterface, out pOut);
            Marshal.ThrowExceptionForHR(err);
            return (pOut == -1);
        }

        /// <summary>
        /// Adds a new user zone at the inputted position in the UserZone collection and returns the created UserZone object. The returned UserZone object can then be used to control the appearance or behavior of the zone.
        /// </summary>
        [SecuritySafeCritical]
        public void Add([Optional] [DefaultParameterValue(ZONETYPE.WT_FLOW)] ZONETYPE Type, [Optional] [DefaultParameterValue(-1)] int Index, out UserZone UserZone)
        {
            // The defaults are WT_FLOW and -1. Index is passed through unchanged, so whatever -1
            // means, and any range rule, is decided by the native method.
            IntPtr piOut;
            var err = pAdd(pInterface, Type, Index, out piOut);
            Marshal.ThrowExceptionForHR(err);
            UserZone = (piOut == IntPtr.Zero) ? null : new UserZone(piOut, false);
        }

        /// <summary>
        /// Removes a user zone from the image, if the parameter is a UserZone object; otherwise, if the parameter is a valid, non-negative number index, the indexed user zone will be removed from the image, if the parameter is a valid, non-negative number Unique ID, the user zone with the corresponding Unique ID will be removed from the image.
        /// </summary>
        [SecuritySafeCritical]
        public void Remove(object Item)
        {
            // Item may be a UserZone, an index or a unique ID. ToVariant packs it into the variant
            // the native call reads, and the native side tells the cases apart.
            var a = CoClass.ToVariant(Item);
            var err = pRemove(pInterface, a);
            Marshal.ThrowExceptionForHR(err);
            // Releases what the variant holds once the native call has finished with it.
            a.Clear();
        }

        /// <summary>
        /// Removes all user zones from the image.
        /// </summary>
        [SecuritySafeCritical]
        public void RemoveAll()
        {
            var err = pRemoveAll(pInterface);
            Marshal.ThrowExceptionForHR(err);
        }

        /// <summary>
        /// Shifts all user zones by the specified number of points.
        /// </summary>
        [SecuritySafeCritical]
        public void ShiftZones(ref IPROPOINT Shift)
        {
            // Shift is passed by reference, so native code receives a pointer to the caller's
            // struct rather than a copy.
            var err = pShiftZones(pInterface, ref Shift);
            Marshal.ThrowExceptionForHR(err);
        }

        /// <summary>
        /// Scales all user zones by the specified percentage
        /// </summary>
        [SecuritySafeCritical]
        public void ScaleZones(float Percent)
        {
            // Percent is passed to native code as is, with no range check in this wrapper.
            var err = pScaleZones(pInterface, Percent);
            Marshal.ThrowExceptionForHR(err);
        }

        /// <summary>
        /// Returns the UserZone object with the given unique id.
        /// </summary>
        [SecuritySafeCritical]
        public void ItemByUniqueID(int ID, out UserZone UserZone)
        {
            // The native collection does the lookup by ID. The returned reference is adopted with
            // addref false, and a zero pointer gives null.
            IntPtr piOut;
            var err = pItemByUniqueID(pInterface, ID, out piOut);
            Marshal.ThrowExceptionForHR(err);
            UserZone = (piOut == IntPtr.Zero) ? null : new UserZone(piOut, false);
        }

        /// <summary>
        /// Selects all user zones associated with the image.
        /// </summary>
        [SecuritySafeCritical]
        public void SelectAll()
        {
            var err = pSelectAll(pInterface);
            Marshal.ThrowExceptionForHR(err);
        }

        /// <summary>
        /// Deselects all user zones associated with the image.
        /// </summary>
        [SecuritySafeCritical]
        public void DeselectAll()
        {
            var err = pDeselectAll(pInterface);
            Marshal.ThrowExceptionForHR(err);
        }

        /// <summary>
        /// Each signature must match its native slot's parameter types and order, or the call
        /// corrupts arguments. The int return is read as an HRESULT.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int AddDelegate([In]IntPtr pInterface, [In]ZONETYPE Type, [In]int Index, out IntPtr UserZone);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int DeselectAllDelegate([In]IntPtr pInterface);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetCountDelegate([In] IntPtr pInterface, [Out] out int Count);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetDocumentDelegate([In]IntPtr pInterface, out IntPtr Document);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In]IntPtr pInterface, out IntPtr Engine);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetItemDelegate([In]IntPtr pInterface, [In]int Index, out IntPtr UserZone);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int Get_NewEnumDelegate([In]IntPtr pInterface, out IntPtr pEnum);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int ItemByUniqueIDDelegate([In]IntPtr pInterface, [In]int ID, out IntPtr UserZone);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int RemoveAllDelegate([In]IntPtr pInterface);

        /// <summary>
        /// The variant is passed by value, matching how ToVariant builds it in Remove.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int RemoveDelegate([In]IntPtr pInterface, [In]Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant Item);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int RestoreUserZonesDelegate([In]IntPtr pInterface, out short ZonesRestored);

        /// <summary>
        /// FileName goes through NativeBstrMarshaler, so it reaches native code as a BSTR. ToFile
        /// is a short to carry the 16-bit boolean.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SaveTemplateDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler))]string FileName, [In] short ToFile);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int ScaleZonesDelegate([In]IntPtr pInterface, [In]float Percent);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SelectAllDelegate([In]IntPtr pInterface);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int ShiftZonesDelegate([In]IntPtr pInterface, [In]ref IPROPOINT Shift);

        // ############## end ##############


        // ############## PROPERTIES ##############

        public int Count
        {
            [SecuritySafeCritical]
            get
            {
                // Queried fresh each time, so adds, removes and restores are reflected on the next
                // read.
                int p0;
                var err = pGetCount(pInterface, out p0);
                Marshal.ThrowExceptionForHR(err);
                return p0;
            }
        }

        // ############## end ##############
    }
}
