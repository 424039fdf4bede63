/*
 * Wraps a native object reached through a raw interface pointer and exposes its geometry,
 * recognition settings and text-checking flags as .NET methods and properties. The constructor
 * walks the object's vtable once and binds each slot to a typed delegate field. Every public
 * member then calls its delegate with the inherited pInterface as the first argument and passes
 * the returned HRESULT to Marshal.ThrowExceptionForHR, so native failures become exceptions.
 * Boolean settings cross the boundary as 16-bit values, -1 for true and 0 for false. Strings go
 * through a BSTR custom marshaler. Pointers to related objects come back either as new wrapper
 * instances or as null.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus {
/// <summary>
/// UserZone adds no state of its own beyond the bound delegates and its VTable instance; the native
/// pointer lives in the inherited pInterface field. Equality and hashing are both based on the
/// native UniqueID, so two wrappers around the same native object compare equal.
/// </summary>
public class UserZone: CoClass {

    /// <summary>
    /// Each delegate below mirrors one native method. The first argument is the interface pointer
    /// itself, the int result is an HRESULT, and results come back through out parameters.
    /// EditorBrowsable(Never) keeps these plumbing types out of editor completion lists.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);

    /// <summary>
    /// Like GetEngineDelegate, this returns a raw interface pointer, which GetDocument wraps or
    /// maps to null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetDocumentDelegate([In] IntPtr pInterface, out IntPtr Document);

    /// <summary>
    /// The enum crosses the boundary as its underlying integer value. Getter and setter are
    /// separate native slots, as for every other read-write property here.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetTypeDelegate([In] IntPtr pInterface, out ZONETYPE Type);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetTypeDelegate([In] IntPtr pInterface, [In] ZONETYPE value);

    /// <summary>
    /// The rectangle struct is returned by value through the out parameter; the setter below takes
    /// it by value as well.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetBoundingRectDelegate([In] IntPtr pInterface, out IPRORECT BoundingRect);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetBoundingRectDelegate([In] IntPtr pInterface, [In] IPRORECT value);

    /// <summary>
    /// RectCount and PointCount have only getter slots, so the matching properties are read-only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetRectCountDelegate([In] IntPtr pInterface, out int RectCount);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetPointCountDelegate([In] IntPtr pInterface, out int PointCount);

    /// <summary>
    /// Index is passed through unchanged; this wrapper does no bounds checking of its own.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int RectDelegate([In] IntPtr pInterface, [In] int Index, out IPRORECT Rect);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int PointDelegate([In] IntPtr pInterface, [In] int Index, out IPROPOINT Point);

    /// <summary>
    /// Module, filling method and filter are all enum values passed by value in both directions.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetModuleDelegate([In] IntPtr pInterface, out RECOGNITIONMODULE Module);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetModuleDelegate([In] IntPtr pInterface, [In] RECOGNITIONMODULE value);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetZoneFillingMethodDelegate([In] IntPtr pInterface, out FILLINGMETHOD FILLINGMETHOD);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetZoneFillingMethodDelegate([In] IntPtr pInterface, [In] FILLINGMETHOD value);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetFilterDelegate([In] IntPtr pInterface, out CHR_FILTER Filter);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetFilterDelegate([In] IntPtr pInterface, [In] CHR_FILTER value);

    /// <summary>
    /// The out string is produced from a native BSTR by the custom marshaler named here. The
    /// marshaler type is looked up by its assembly-qualified name when the call is marshaled, so
    /// renaming that type or its assembly breaks this call at run time rather than at compile time.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetUserDictSectionDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string UserDictSection);

    /// <summary>
    /// In the inbound direction the same marshaler turns the managed string into a BSTR for the
    /// native setter.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetUserDictSectionDelegate([In] IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string value);

    /// <summary>
    /// Flags travel as Int16 instead of bool; the public properties convert them, with -1 meaning
    /// true and 0 meaning false.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetIgnoreCaseDelegate([In] IntPtr pInterface, out Int16 IgnoreCase);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetIgnoreCaseDelegate([In] IntPtr pInterface, [In] Int16 value);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetDisableUserDictDelegate([In] IntPtr pInterface, out Int16 Disabled);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetDisableUserDictDelegate([In] IntPtr pInterface, [In] Int16 value);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetDisableVerticalDictDelegate([In] IntPtr pInterface, out Int16 Disabled);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetDisableVerticalDictDelegate([In] IntPtr pInterface, [In] Int16 value);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetDisableSpellLangDictDelegate([In] IntPtr pInterface, out Int16 Disabled);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetDisableSpellLangDictDelegate([In] IntPtr pInterface, [In] Int16 value);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetDisableCorrectionDelegate([In] IntPtr pInterface, out Int16 Disabled);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetDisableCorrectionDelegate([In] IntPtr pInterface, [In] Int16 value);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetDisableUserCheckDelegate([In] IntPtr pInterface, out Int16 Disabled);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetDisableUserCheckDelegate([In] IntPtr pInterface, [In] Int16 value);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetIgnoreWhiteSpaceDelegate([In] IntPtr pInterface, out Int16 IgnoreWhiteSpace);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetIgnoreWhiteSpaceDelegate([In] IntPtr pInterface, [In] Int16 value);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetCheckFullLinesDelegate([In] IntPtr pInterface, out Int16 CheckFullLines);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetCheckFullLinesDelegate([In] IntPtr pInterface, [In] Int16 value);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetIncludePunctuationDelegate([In] IntPtr pInterface, out Int16 IncludePunctuation);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetIncludePunctuationDelegate([In] IntPtr pInterface, [In] Int16 value);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetCorrectProperNamesDelegate([In] IntPtr pInterface, out Int16 CorrectProperNames);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetCorrectProperNamesDelegate([In] IntPtr pInterface, [In] Int16 value);

    /// <summary>
    /// The returned pointer is wrapped by GetTableCells, or turned into null when it is zero.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetTableCellsDelegate([In] IntPtr pInterface, out IntPtr TableCells);

    /// <summary>
    /// The rectangle is passed by reference to match a pointer parameter on the native side.
    /// SubRect and Shift use the same shape.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int AddRectDelegate([In] IntPtr pInterface, [In] ref IPRORECT Rect);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SubRectDelegate([In] IntPtr pInterface, [In] ref IPRORECT Rect);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int ShiftDelegate([In] IntPtr pInterface, [In] ref IPROPOINT Shift);

    /// <summary>
    /// Percent is passed as a 32-bit float with no conversion or range check in this wrapper.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int ScaleDelegate([In] IntPtr pInterface, [In] float Percent);

    /// <summary>
    /// This pair uses the same BSTR custom marshaler as the dictionary-section pair.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetFormFieldNameDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string FormFieldName);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetFormFieldNameDelegate([In] IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string value);

    /// <summary>
    /// The integer read through this slot is the only input to Equals and GetHashCode.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetUniqueIDDelegate([In] IntPtr pInterface, out int UniqueID);

    /// <summary>
    /// Unlike the other pairs, the setter comes before the getter here. The constructor reads them
    /// in this same order, so the two must stay in step with the native slot order.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int SetSelectedDelegate([In] IntPtr pInterface, [In] Int16 value);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate int GetSelectedDelegate([In] IntPtr pInterface, out Int16 Selected);

    /// <summary>
    /// Each field holds the function bound to one vtable slot. All of them are assigned once in the
    /// constructor and invoked by the public members below. DebuggerBrowsable(Never) hides them
    /// from debugger variable windows.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetEngineDelegate pGetEngine;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetDocumentDelegate pGetDocument;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetTypeDelegate pGetType;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetTypeDelegate pSetType;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetBoundingRectDelegate pGetBoundingRect;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetBoundingRectDelegate pSetBoundingRect;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetRectCountDelegate pGetRectCount;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetPointCountDelegate pGetPointCount;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal RectDelegate pRect;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal PointDelegate pPoint;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetModuleDelegate pGetModule;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetModuleDelegate pSetModule;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetZoneFillingMethodDelegate pGetZoneFillingMethod;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetZoneFillingMethodDelegate pSetZoneFillingMethod;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetFilterDelegate pGetFilter;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetFilterDelegate pSetFilter;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetUserDictSectionDelegate pGetUserDictSection;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetUserDictSectionDelegate pSetUserDictSection;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetIgnoreCaseDelegate pGetIgnoreCase;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetIgnoreCaseDelegate pSetIgnoreCase;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetDisableUserDictDelegate pGetDisableUserDict;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetDisableUserDictDelegate pSetDisableUserDict;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetDisableVerticalDictDelegate pGetDisableVerticalDict;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetDisableVerticalDictDelegate pSetDisableVerticalDict;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetDisableSpellLangDictDelegate pGetDisableSpellLangDict;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetDisableSpellLangDictDelegate pSetDisableSpellLangDict;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetDisableCorrectionDelegate pGetDisableCorrection;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetDisableCorrectionDelegate pSetDisableCorrection;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetDisableUserCheckDelegate pGetDisableUserCheck;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetDisableUserCheckDelegate pSetDisableUserCheck;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetIgnoreWhiteSpaceDelegate pGetIgnoreWhiteSpace;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetIgnoreWhiteSpaceDelegate pSetIgnoreWhiteSpace;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetCheckFullLinesDelegate pGetCheckFullLines;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetCheckFullLinesDelegate pSetCheckFullLines;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetIncludePunctuationDelegate pGetIncludePunctuation;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetIncludePunctuationDelegate pSetIncludePunctuation;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetCorrectProperNamesDelegate pGetCorrectProperNames;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetCorrectProperNamesDelegate pSetCorrectProperNames;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetTableCellsDelegate pGetTableCells;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal AddRectDelegate pAddRect;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SubRectDelegate pSubRect;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ShiftDelegate pShift;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ScaleDelegate pScale;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetFormFieldNameDelegate pGetFormFieldName;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetFormFieldNameDelegate pSetFormFieldName;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetUniqueIDDelegate pGetUniqueID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SetSelectedDelegate pSetSelected;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal GetSelectedDelegate pGetSelected;

    /// <summary>
    /// Hands the base class this instance's own VTable, the same one used in the constructor to
    /// read the slots and call pAddRef.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal override VTable VTable { get { return vtable; } }

    /// <summary>
    /// The field initializer runs before the constructor body, so vtable already exists when
    /// Initialize is called on it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal VTable vtable = new VTable();

    /// <summary>
    /// addref decides whether this wrapper takes an extra reference on the native object. The
    /// wrappers created in GetEngine, GetDocument and GetTableCells all pass false.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal UserZone(IntPtr ptrinterface, bool addref) {
        // The pointer must be stored first, because the vtable is located through it on the next
        // line.
        pInterface = ptrinterface;
        // Initialize returns a position inside the object's vtable, and the reads below start from
        // that position.
        IntPtr vtbl = vtable.Initialize(pInterface, false);
        // vtbl is passed by reference to every read, so the order of these assignments decides
        // which native slot each delegate is bound to. Reordering, inserting or dropping a line
        // would make a member silently call the wrong native function.
        pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref vtbl);
        pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref vtbl);
        pGetType = vtable.ReadFunction<GetTypeDelegate>(ref vtbl);
        pSetType = vtable.ReadFunction<SetTypeDelegate>(ref vtbl);
        pGetBoundingRect = vtable.ReadFunction<GetBoundingRectDelegate>(ref vtbl);
        pSetBoundingRect = vtable.ReadFunction<SetBoundingRectDelegate>(ref vtbl);
        pGetRectCount = vtable.ReadFunction<GetRectCountDelegate>(ref vtbl);
        pGetPointCount = vtable.ReadFunction<GetPointCountDelegate>(ref vtbl);
        pRect = vtable.ReadFunction<RectDelegate>(ref vtbl);
        pPoint = vtable.ReadFunction<PointDelegate>(ref vtbl);
        pGetModule = vtable.ReadFunction<GetModuleDelegate>(ref vtbl);
        pSetModule = vtable.ReadFunction<SetModuleDelegate>(ref vtbl);
        pGetZoneFillingMethod = vtable.ReadFunction<GetZoneFillingMethodDelegate>(ref vtbl);
        pSetZoneFillingMethod = vtable.ReadFunction<SetZoneFillingMethodDelegate>(ref vtbl);
        pGetFilter = vtable.ReadFunction<GetFilterDelegate>(ref vtbl);
        pSetFilter = vtable.ReadFunction<SetFilterDelegate>(ref vtbl);
        pGetUserDictSection = vtable.ReadFunction<GetUserDictSectionDelegate>(ref vtbl);
        pSetUserDictSection = vtable.ReadFunction<SetUserDictSectionDelegate>(ref vtbl);
        pGetIgnoreCase = vtable.ReadFunction<GetIgnoreCaseDelegate>(ref vtbl);
        pSetIgnoreCase = vtable.ReadFunction<SetIgnoreCaseDelegate>(ref vtbl);
        pGetDisableUserDict = vtable.ReadFunction<GetDisableUserDictDelegate>(ref vtbl);
        pSetDisableUserDict = vtable.ReadFunction<SetDisableUserDictDelegate>(ref vtbl);
        pGetDisableVerticalDict = vtable.ReadFunction<GetDisableVerticalDictDelegate>(ref vtbl);
        pSetDisableVerticalDict = vtable.ReadFunction<SetDisableVerticalDictDelegate>(ref vtbl);
        pGetDisableSpellLangDict = vtable.ReadFunction<GetDisableSpellLangDictDelegate>(ref vtbl);
        pSetDisableSpellLangDict = vtable.ReadFunction<SetDisableSpellLangDictDelegate>(ref vtbl);
        pGetDisableCorrection = vtable.ReadFunction<GetDisableCorrectionDelegate>(ref vtbl);
        pSetDisableCorrection = vtable.ReadFunction<SetDisableCorrectionDelegate>(ref vtbl);
        pGetDisableUserCheck = vtable.ReadFunction<GetDisableUserCheckDelegate>(ref vtbl);
        pSetDisableUserCheck = vtable.ReadFunction<SetDisableUserCheckDelegate>(ref vtbl);
        pGetIgnoreWhiteSpace = vtable.ReadFunction<GetIgnoreWhiteSpaceDelegate>(ref vtbl);
        pSetIgnoreWhiteSpace = vtable.ReadFunction<SetIgnoreWhiteSpaceDelegate>(ref vtbl);
        pGetCheckFullLines = vtable.ReadFunction<GetCheckFullLinesDelegate>(ref vtbl);
        pSetCheckFullLines = vtable.ReadFunction<SetCheckFullLinesDelegate>(ref vtbl);
        pGetIncludePunctuation = vtable.ReadFunction<GetIncludePunctuationDelegate>(ref vtbl);
        pSetIncludePunctuation = vtable.ReadFunction<SetIncludePunctuationDelegate>(ref vtbl);
        pGetCorrectProperNames = vtable.ReadFunction<GetCorrectProperNamesDelegate>(ref vtbl);
        pSetCorrectProperNames = vtable.ReadFunction<SetCorrectProperNamesDelegate>(ref vtbl);
        // From here on the slots are operations rather than property accessors: table cells,
        // rectangle add and subtract, shift, scale, then form-field name, id and selection.
        pGetTableCells = vtable.ReadFunction<GetTableCellsDelegate>(ref vtbl);
        pAddRect = vtable.ReadFunction<AddRectDelegate>(ref vtbl);
        pSubRect = vtable.ReadFunction<SubRectDelegate>(ref vtbl);
        pShift = vtable.ReadFunction<ShiftDelegate>(ref vtbl);
        pScale = vtable.ReadFunction<ScaleDelegate>(ref vtbl);
        pGetFormFieldName = vtable.ReadFunction<GetFormFieldNameDelegate>(ref vtbl);
        pSetFormFieldName = vtable.ReadFunction<SetFormFieldNameDelegate>(ref vtbl);
        pGetUniqueID = vtable.ReadFunction<GetUniqueIDDelegate>(ref vtbl);
        pSetSelected = vtable.ReadFunction<SetSelectedDelegate>(ref vtbl);
        pGetSelected = vtable.ReadFunction<GetSelectedDelegate>(ref vtbl);

        // With addref false, the caller's existing reference is adopted as it is and no extra
        // count is taken.
        if (addref) {
            vtable.pAddRef(pInterface);
        }
    }

    /// <summary>
    /// A zero pointer from native code yields a null Engine rather than a wrapper. A non-zero
    /// pointer is wrapped with addref false, so no additional reference is taken for it.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public void GetEngine(out Galtarix.OmniPageCSDK.IproPlus.Engine Engine) {
        IntPtr pEngine;
        // ThrowExceptionForHR throws for failure HRESULTs and returns for success codes, so Engine
        // is only assigned after a successful call.
        Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out pEngine));
        Engine = (pEngine==IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.Engine(pEngine, false);
    }

    /// <summary>
    /// Follows the same pattern as GetEngine: a zero pointer becomes null, otherwise a new Document
    /// wrapper is built without an extra AddRef.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public void GetDocument(out Galtarix.OmniPageCSDK.IproPlus.Document Document) {
        IntPtr pDocument;
        Marshal.ThrowExceptionForHR(pGetDocument(pInterface, out pDocument));
        Document = (pDocument==IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.Document(pDocument, false);
    }

    /// <summary>
    /// Returns the rectangle at Index, passed straight to native code. An out-of-range index is
    /// checked only by the native side, and any failing HRESULT it returns surfaces as an
    /// exception. RectCount gives the count to iterate against.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public IPRORECT Rect(int Index) {
        IPRORECT Rect;
        Marshal.ThrowExceptionForHR(pRect(pInterface, Index, out Rect));
        return Rect;
    }

    /// <summary>
    /// Works like Rect: Index is forwarded as is, and PointCount gives the count to iterate
    /// against.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public IPROPOINT Point(int Index) {
        IPROPOINT Point;
        Marshal.ThrowExceptionForHR(pPoint(pInterface, Index, out Point));
        return Point;
    }

    /// <summary>
    /// Each call creates a fresh TableCells wrapper around whatever pointer is returned, so
    /// repeated calls do not return the same managed instance.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public void GetTableCells(out Galtarix.OmniPageCSDK.IproPlus.TableCells TableCells) {
        IntPtr pTableCells;
        Marshal.ThrowExceptionForHR(pGetTableCells(pInterface, out pTableCells));
        TableCells = (pTableCells==IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.TableCells(pTableCells, false);
    }

    /// <summary>
    /// Marshals the caller's rectangle by reference into the native add operation; a failure
    /// HRESULT is thrown as an exception.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public void AddRect(ref IPRORECT Rect) {
        Marshal.ThrowExceptionForHR(pAddRect(pInterface, ref Rect));
    }

    /// <summary>
    /// Mirrors AddRect, but calls the native subtract slot with the same by-reference rectangle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public void SubRect(ref IPRORECT Rect) {
        Marshal.ThrowExceptionForHR(pSubRect(pInterface, ref Rect));
    }

    /// <summary>
    /// The offset struct is passed by reference, matching the native pointer parameter.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public void Shift(ref IPROPOINT Shift) {
        Marshal.ThrowExceptionForHR(pShift(pInterface, ref Shift));
    }

    /// <summary>
    /// Percent is forwarded unchanged, so whatever scale convention the native method uses applies
    /// directly.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public void Scale(float Percent) {
        Marshal.ThrowExceptionForHR(pScale(pInterface, Percent));
    }

    /// <summary>
    /// Two wrappers are equal when both are UserZone instances whose UniqueID values match, even if
    /// they wrap different pointers. Each comparison costs two native calls, and either call can
    /// throw if its HRESULT fails.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public override bool Equals(object obj)
    {
        UserZone test = obj as UserZone;
        // Because || short-circuits, a null or non-UserZone argument returns false without
        // touching native code. Only a real UserZone reads UniqueID on both sides.
        if ((test == null) || (test.UniqueID != this.UniqueID))
            return false;

        return true;
    }

    /// <summary>
    /// Hashing on UniqueID stays consistent with Equals: equal ids give equal hashes. The value is
    /// fetched from native code on every call.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public override int GetHashCode()
    {
        return this.UniqueID;
    }


    /// <summary>
    /// Each get and set goes to native code; nothing is cached in the wrapper.
    /// </summary>
    public IPRORECT BoundingRect
    {
        [System.Security.SecuritySafeCritical]
        get {
            IPRORECT BoundingRect;
            Marshal.ThrowExceptionForHR(pGetBoundingRect(pInterface, out BoundingRect));
            return BoundingRect;
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetBoundingRect(pInterface, value));
        }
    }

    /// <summary>
    /// Every Boolean property in this class uses the same mapping. The getter is true only when the
    /// native value is exactly -1, so 0 reads as false and so does any other value such as 1. The
    /// setter writes -1 for true and 0 for false.
    /// </summary>
    public bool CheckFullLines
    {
        [System.Security.SecuritySafeCritical]
        get {
            Int16 CheckFullLines; 
            Marshal.ThrowExceptionForHR(pGetCheckFullLines(pInterface, out CheckFullLines));
            // The comparison is against (Int16)(-1) rather than non-zero. A native value of 1
            // would therefore read back as false here.
            return (CheckFullLines == (Int16)(-1));
        }

        [System.Security.SecuritySafeCritical]
        set {
            // true becomes -1 and false becomes 0 before the value crosses to native code.
            Marshal.ThrowExceptionForHR(pSetCheckFullLines(pInterface, (Int16)(value ? -1 :0)));
        }
    }

    /// <summary>
    /// Same -1/0 conversion as CheckFullLines, through the CorrectProperNames slots.
    /// </summary>
    public bool CorrectProperNames
    {
        [System.Security.SecuritySafeCritical]
        get {
            Int16 CorrectProperNames; 
            Marshal.ThrowExceptionForHR(pGetCorrectProperNames(pInterface, out CorrectProperNames));
            return (CorrectProperNames == (Int16)(-1));
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetCorrectProperNames(pInterface, (Int16)(value ? -1 :0)));
        }
    }

    /// <summary>
    /// A true value here means correction is disabled, since the property mirrors the native
    /// Disabled flag directly and does not invert it.
    /// </summary>
    public bool DisableCorrection
    {
        [System.Security.SecuritySafeCritical]
        get {
            Int16 Disabled; 
            Marshal.ThrowExceptionForHR(pGetDisableCorrection(pInterface, out Disabled));
            return (Disabled == (Int16)(-1));
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetDisableCorrection(pInterface, (Int16)(value ? -1 :0)));
        }
    }

    /// <summary>
    /// Follows the same -1/0 mapping; true means the flag is set on the native side.
    /// </summary>
    public bool DisableSpellLangDict
    {
        [System.Security.SecuritySafeCritical]
        get {
            Int16 Disabled; 
            Marshal.ThrowExceptionForHR(pGetDisableSpellLangDict(pInterface, out Disabled));
            return (Disabled == (Int16)(-1));
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetDisableSpellLangDict(pInterface, (Int16)(value ? -1 :0)));
        }
    }

    /// <summary>
    /// Follows the same -1/0 mapping as the other Disable properties.
    /// </summary>
    public bool DisableUserCheck
    {
        [System.Security.SecuritySafeCritical]
        get {
            Int16 Disabled; 
            Marshal.ThrowExceptionForHR(pGetDisableUserCheck(pInterface, out Disabled));
            return (Disabled == (Int16)(-1));
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetDisableUserCheck(pInterface, (Int16)(value ? -1 :0)));
        }
    }

    /// <summary>
    /// Follows the same -1/0 mapping as the other Disable properties.
    /// </summary>
    public bool DisableUserDict
    {
        [System.Security.SecuritySafeCritical]
        get {
            Int16 Disabled; 
            Marshal.ThrowExceptionForHR(pGetDisableUserDict(pInterface, out Disabled));
            return (Disabled == (Int16)(-1));
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetDisableUserDict(pInterface, (Int16)(value ? -1 :0)));
        }
    }

    /// <summary>
    /// Follows the same -1/0 mapping as the other Disable properties.
    /// </summary>
    public bool DisableVerticalDict
    {
        [System.Security.SecuritySafeCritical]
        get {
            Int16 Disabled; 
            Marshal.ThrowExceptionForHR(pGetDisableVerticalDict(pInterface, out Disabled));
            return (Disabled == (Int16)(-1));
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetDisableVerticalDict(pInterface, (Int16)(value ? -1 :0)));
        }
    }

    /// <summary>
    /// The enum value goes through unchanged in both directions; validation, if any, happens in
    /// native code.
    /// </summary>
    public CHR_FILTER Filter
    {
        [System.Security.SecuritySafeCritical]
        get {
            CHR_FILTER Filter;
            Marshal.ThrowExceptionForHR(pGetFilter(pInterface, out Filter));
            return Filter;
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetFilter(pInterface, value));
        }
    }

    /// <summary>
    /// The string is converted to and from a BSTR by the custom marshaler on the delegate, not by
    /// default string marshaling.
    /// </summary>
    public string FormFieldName
    {
        [System.Security.SecuritySafeCritical]
        get {
            string FormFieldName; 
            Marshal.ThrowExceptionForHR(pGetFormFieldName(pInterface, out FormFieldName));
            return FormFieldName;
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetFormFieldName(pInterface, value));
        }
    }

    /// <summary>
    /// Same -1/0 conversion as the other Boolean properties.
    /// </summary>
    public bool IgnoreCase
    {
        [System.Security.SecuritySafeCritical]
        get {
            Int16 IgnoreCase; 
            Marshal.ThrowExceptionForHR(pGetIgnoreCase(pInterface, out IgnoreCase));
            return (IgnoreCase == (Int16)(-1));
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetIgnoreCase(pInterface, (Int16)(value ? -1 :0)));
        }
    }

    /// <summary>
    /// Same -1/0 conversion as the other Boolean properties.
    /// </summary>
    public bool IgnoreWhiteSpace
    {
        [System.Security.SecuritySafeCritical]
        get {
            Int16 IgnoreWhiteSpace; 
            Marshal.ThrowExceptionForHR(pGetIgnoreWhiteSpace(pInterface, out IgnoreWhiteSpace));
            return (IgnoreWhiteSpace == (Int16)(-1));
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetIgnoreWhiteSpace(pInterface, (Int16)(value ? -1 :0)));
        }
    }

    /// <summary>
    /// Same -1/0 conversion as the other Boolean properties.
    /// </summary>
    public bool IncludePunctuation
    {
        [System.Security.SecuritySafeCritical]
        get {
            Int16 IncludePunctuation; 
            Marshal.ThrowExceptionForHR(pGetIncludePunctuation(pInterface, out IncludePunctuation));
            return (IncludePunctuation == (Int16)(-1));
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetIncludePunctuation(pInterface, (Int16)(value ? -1 :0)));
        }
    }

    /// <summary>
    /// The enum value passes straight through to and from native code.
    /// </summary>
    public RECOGNITIONMODULE Module
    {
        [System.Security.SecuritySafeCritical]
        get {
            RECOGNITIONMODULE Module;
            Marshal.ThrowExceptionForHR(pGetModule(pInterface, out Module));
            return Module;
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetModule(pInterface, value));
        }
    }

    /// <summary>
    /// Read-only, because only a getter slot is bound. This is the count that Point(Index) is used
    /// against.
    /// </summary>
    public int PointCount
    {
        [System.Security.SecuritySafeCritical]
        get {
            int PointCount; 
            Marshal.ThrowExceptionForHR(pGetPointCount(pInterface, out PointCount));
            return PointCount;
        }
    }

    /// <summary>
    /// Read-only, because only a getter slot is bound. This is the count that Rect(Index) is used
    /// against.
    /// </summary>
    public int RectCount
    {
        [System.Security.SecuritySafeCritical]
        get {
            int RectCount; 
            Marshal.ThrowExceptionForHR(pGetRectCount(pInterface, out RectCount));
            return RectCount;
        }
    }

    /// <summary>
    /// Same -1/0 conversion as the other Boolean properties, through the setter and getter slots at
    /// the end of the vtable.
    /// </summary>
    public bool Selected
    {
        [System.Security.SecuritySafeCritical]
        get {
            Int16 Selected; 
            Marshal.ThrowExceptionForHR(pGetSelected(pInterface, out Selected));
            return (Selected == (Int16)(-1));
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetSelected(pInterface, (Int16)(value ? -1 :0)));
        }
    }

    /// <summary>
    /// This property hides object.GetType only by name in its delegate field; the public member
    /// here is a property, so GetType() still resolves to the inherited method.
    /// </summary>
    public ZONETYPE Type
    {
        [System.Security.SecuritySafeCritical]
        get {
            ZONETYPE Type;
            Marshal.ThrowExceptionForHR(pGetType(pInterface, out Type));
            return Type;
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetType(pInterface, value));
        }
    }

    /// <summary>
    /// Read-only. Its value drives Equals and GetHashCode, so every equality check and every hash
    /// lookup re-reads it from native code.
    /// </summary>
    public int UniqueID
    {
        [System.Security.SecuritySafeCritical]
        get {
            int UniqueID; 
            Marshal.ThrowExceptionForHR(pGetUniqueID(pInterface, out UniqueID));
            return UniqueID;
        }
    }

    /// <summary>
    /// Uses the same BSTR custom marshaler as FormFieldName in both directions.
    /// </summary>
    public string UserDictSection
    {
        [System.Security.SecuritySafeCritical]
        get {
            string UserDictSection; 
            Marshal.ThrowExceptionForHR(pGetUserDictSection(pInterface, out UserDictSection));
            return UserDictSection;
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetUserDictSection(pInterface, value));
        }
    }

    /// <summary>
    /// Inside this getter the local named FILLINGMETHOD shadows the enum type name, so later uses
    /// of FILLINGMETHOD in the getter refer to the variable.
    /// </summary>
    public FILLINGMETHOD ZoneFillingMethod
    {
        [System.Security.SecuritySafeCritical]
        get {
            FILLINGMETHOD FILLINGMETHOD;
            Marshal.ThrowExceptionForHR(pGetZoneFillingMethod(pInterface, out FILLINGMETHOD));
            return FILLINGMETHOD;
        }

        [System.Security.SecuritySafeCritical]
        set {
            Marshal.ThrowExceptionForHR(pSetZoneFillingMethod(pInterface, value));
        }
    }
}
}
