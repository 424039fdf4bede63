namespace Galtarix.OmniPageCSDK.IproPlus
{
    using System;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Security;

    /// <summary>
    /// Public class for the OCRZone coclass.
    /// </summary>
    /// <seealso cref="Galtarix.OmniPageCSDK.IproPlus.CoClass"/>
    public class OCRZone : CoClass
    {
        #region COM methods
        /// <summary>
        /// Delegate for the OCRZone.GetEngine COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetEngineDelegate( [In] IntPtr pInterface, out IntPtr Engine );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetEngineDelegate pGetEngine;

        /// <summary>
        /// Delegate for the OCRZone.GetDocument COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetDocumentDelegate( [In] IntPtr pInterface, out IntPtr Document );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetDocumentDelegate pGetDocument;

        /// <summary>
        /// Delegate for the OCRZone.GetType COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetTypeDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I4)] out ZONETYPE Type );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetTypeDelegate pGetType;

        /// <summary>
        /// Delegate for the OCRZone.GetBoundingRect COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetBoundingRectDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.Struct)] out IPRORECT BoundingRect );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetBoundingRectDelegate pGetBoundingRect;

        /// <summary>
        /// Delegate for the OCRZone.GetRectCount COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetRectCountDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I4)] out Int32 RectCount );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetRectCountDelegate pGetRectCount;

        /// <summary>
        /// Delegate for the OCRZone.GetPointCount COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetPointCountDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I4)] out Int32 PointCount );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetPointCountDelegate pGetPointCount;

        /// <summary>
        /// Delegate for the OCRZone.Rect COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 RectDelegate( [In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.I4)] Int32 Index, [MarshalAs(UnmanagedType.Struct)] out IPRORECT Rect );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal RectDelegate pRect;

        /// <summary>
        /// Delegate for the OCRZone.Point COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 PointDelegate( [In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.I4)] Int32 Index, [MarshalAs(UnmanagedType.Struct)] out IPROPOINT Point );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal PointDelegate pPoint;

        /// <summary>
        /// Delegate for the OCRZone.GetModule COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetModuleDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I4)] out RECOGNITIONMODULE Module );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetModuleDelegate pGetModule;

        /// <summary>
        /// Delegate for the OCRZone.GetZoneFillingMethod COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetZoneFillingMethodDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I4)] out FILLINGMETHOD FILLINGMETHOD );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetZoneFillingMethodDelegate pGetZoneFillingMethod;

        /// <summary>
        /// Delegate for the OCRZone.GetFilter COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetFilterDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I4)] out CHR_FILTER Filter );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetFilterDelegate pGetFilter;

        /// <summary>
        /// Delegate for the OCRZone.GetUserDictSection COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetUserDictSectionDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler))] out string UserDictSection );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetUserDictSectionDelegate pGetUserDictSection;

        /// <summary>
        /// Delegate for the OCRZone.GetIgnoreCase COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetIgnoreCaseDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I2)] out Int16 IgnoreCase );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetIgnoreCaseDelegate pGetIgnoreCase;

        /// <summary>
        /// Delegate for the OCRZone.GetDisableUserDict COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetDisableUserDictDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I2)] out Int16 Disabled );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetDisableUserDictDelegate pGetDisableUserDict;

        /// <summary>
        /// Delegate for the OCRZone.GetDisableVerticalDict COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetDisableVerticalDictDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I2)] out Int16 Disabled );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetDisableVerticalDictDelegate pGetDisableVerticalDict;

        /// <summary>
        /// Delegate for the OCRZone.GetDisableSpellLangDict COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetDisableSpellLangDictDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I2)] out Int16 Disabled );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetDisableSpellLangDictDelegate pGetDisableSpellLangDict;

        /// <summary>
        /// Delegate for the OCRZone.GetDisableCorrection COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetDisableCorrectionDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I2)] out Int16 Disabled );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetDisableCorrectionDelegate pGetDisableCorrection;

        /// <summary>
        /// Delegate for the OCRZone.GetDisableUserCheck COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetDisableUserCheckDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I2)] out Int16 Disabled );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetDisableUserCheckDelegate pGetDisableUserCheck;

        /// <summary>
        /// Delegate for the OCRZone.GetIgnoreWhiteSpace COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetIgnoreWhiteSpaceDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I2)] out Int16 IgnoreWhiteSpace );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetIgnoreWhiteSpaceDelegate pGetIgnoreWhiteSpace;

        /// <summary>
        /// Delegate for the OCRZone.GetCheckFullLines COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetCheckFullLinesDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I2)] out Int16 CheckFullLines );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetCheckFullLinesDelegate pGetCheckFullLines;

        /// <summary>
        /// Delegate for the OCRZone.GetIncludePunctuation COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetIncludePunctuationDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I2)] out Int16 IncludePunctuation );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetIncludePunctuationDelegate pGetIncludePunctuation;

        /// <summary>
        /// Delegate for the OCRZone.GetCorrectProperNames COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetCorrectProperNamesDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I2)] out Int16 CorrectProperNames );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetCorrectProperNamesDelegate pGetCorrectProperNames;

        /// <summary>
        /// Delegate for the OCRZone.GetTableCells COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetTableCellsDelegate( [In] IntPtr pInterface, out IntPtr TableCells );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetTableCellsDelegate pGetTableCells;

        /// <summary>
        /// Delegate for the OCRZone.GetFormFieldName COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetFormFieldNameDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler))] out string FormFieldName );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetFormFieldNameDelegate pGetFormFieldName;

        /// <summary>
        /// Delegate for the OCRZone.GetUniqueID COM method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate Int32 GetUniqueIDDelegate( [In] IntPtr pInterface, [MarshalAs(UnmanagedType.I4)] out Int32 UniqueID );
        /// <summary>
        /// Static method of the associated COM delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal GetUniqueIDDelegate pGetUniqueID;

        #endregion // COM methods

        #region COM VTable
        /// <summary>
        /// VTable for the OCRZone COM object.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal VTable vtable = new VTable();

        /// <summary>
        /// Implements the CoClass.VTable property.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        internal override VTable VTable
        {
            // Returns the same instance the constructor filled, so the base class sees the
            // function pointers read there.
            get { return this.vtable; }
        }
        #endregion // COM VTable

        #region Constructor
        /// <summary>
        /// Constructor for the OCRZone class, based on a memory-address.
        /// </summary>
        [SecuritySafeCritical]
        internal OCRZone( System.IntPtr ptrinterface, bool addref )
        {
            // The interface pointer must be set before Initialize because the vtable is read
            // through it.
            this.pInterface = ptrinterface;
            // Obtain the function pointers for each method in the vtable and store in the typed delegate.
            IntPtr pCurrent = this.vtable.Initialize(this.pInterface, false);
            this.pGetEngine = this.vtable.ReadFunction<GetEngineDelegate>( ref pCurrent );
            this.pGetDocument = this.vtable.ReadFunction<GetDocumentDelegate>( ref pCurrent );
            this.pGetType = this.vtable.ReadFunction<GetTypeDelegate>( ref pCurrent );
            this.pGetBoundingRect = this.vtable.ReadFunction<GetBoundingRectDelegate>( ref pCurrent );
            this.pGetRectCount = this.vtable.ReadFunction<GetRectCountDelegate>( ref pCurrent );
            this.pGetPointCount = this.vtable.ReadFunction<GetPointCountDelegate>( ref pCurrent );
            this.pRect = this.vtable.ReadFunction<RectDelegate>( ref pCurrent );
            this.pPoint = this.vtable.ReadFunction<PointDelegate>( ref pCurrent );
            this.pGetModule = this.vtable.ReadFunction<GetModuleDelegate>( ref pCurrent );
            this.pGetZoneFillingMethod = this.vtable.ReadFunction<GetZoneFillingMethodDelegate>( ref pCurrent );
            this.pGetFilter = this.vtable.ReadFunction<GetFilterDelegate>( ref pCurrent );
            this.pGetUserDictSection = this.vtable.ReadFunction<GetUserDictSectionDelegate>( ref pCurrent );
            this.pGetIgnoreCase = this.vtable.ReadFunction<GetIgnoreCaseDelegate>( ref pCurrent );
            this.pGetDisableUserDict = this.vtable.ReadFunction<GetDisableUserDictDelegate>( ref pCurrent );
            this.pGetDisableVerticalDict = this.vtable.ReadFunction<GetDisableVerticalDictDelegate>( ref pCurrent );
            this.pGetDisableSpellLangDict = this.vtable.ReadFunction<GetDisableSpellLangDictDelegate>( ref pCurrent );
            this.pGetDisableCorrection = this.vtable.ReadFunction<GetDisableCorrectionDelegate>( ref pCurrent );
            this.pGetDisableUserCheck = this.vtable.ReadFunction<GetDisableUserCheckDelegate>( ref pCurrent );
            this.pGetIgnoreWhiteSpace = this.vtable.ReadFunction<GetIgnoreWhiteSpaceDelegate>( ref pCurrent );
            this.pGetCheckFullLines = this.vtable.ReadFunction<GetCheckFullLinesDelegate>( ref pCurrent );
            this.pGetIncludePunctuation = this.vtable.ReadFunction<GetIncludePunctuationDelegate>( ref pCurrent );
            this.pGetCorrectProperNames = this.vtable.ReadFunction<GetCorrectProperNamesDelegate>( ref pCurrent );
            this.pGetTableCells = this.vtable.ReadFunction<GetTableCellsDelegate>( ref pCurrent );
            this.pGetFormFieldName = this.vtable.ReadFunction<GetFormFieldNameDelegate>( ref pCurrent );
            this.pGetUniqueID = this.vtable.ReadFunction<GetUniqueIDDelegate>( ref pCurrent );
            // When addref is false, the wrapper takes over a reference the caller already holds,
            // such as one returned through a COM out parameter. When it is true, it adds a
            // reference of its own.
            if (addref) { this.vtable.pAddRef.Invoke(this.pInterface); }
        }
        #endregion // Constructor

        #region CoClass methods

        /// <summary>
        /// Calls the COM-method to obtain the value of the Engine property.
        /// </summary>
        [SecuritySafeCritical]
        public void GetEngine( out Engine Engine )
        {
            IntPtr ptrEngine;
            Marshal.ThrowExceptionForHR( this.pGetEngine( this.pInterface, out ptrEngine ) );
            // A null pointer yields a null Engine. A non-null one is wrapped without AddRef
            // because a COM out pointer already carries a reference for the caller.
            Engine = (ptrEngine == System.IntPtr.Zero) ? null : new Engine( ptrEngine, false );
        }

        /// <summary>
        /// Calls the COM-method to obtain the value of the Document property.
        /// </summary>
        [SecuritySafeCritical]
        public void GetDocument( out Document Document )
        {
            IntPtr ptrDocument;
            Marshal.ThrowExceptionForHR( this.pGetDocument( this.pInterface, out ptrDocument ) );
            // A null pointer yields a null Document. A non-null one is wrapped without AddRef, so
            // the wrapper owns the reference the out pointer carries.
            Document = (ptrDocument == System.IntPtr.Zero) ? null : new Document( ptrDocument, false );
        }

        /// <summary>
        /// Calls the COM-method to obtain the value of the Rect property.
        /// </summary>
        /// <returns>Value of property Rect.</returns>
        [SecuritySafeCritical]
        public IPRORECT Rect( Int32 Index )
        {
            IPRORECT Rect;
            // The index is not range-checked in this wrapper. Any check happens in the native
            // method, and a failing HRESULT surfaces as an exception rather than a default
            // rectangle.
            Marshal.ThrowExceptionForHR( this.pRect( this.pInterface, Index, out Rect ) );
            return Rect;
        }

        /// <summary>
        /// Calls the COM-method to obtain the value of the Point property.
        /// </summary>
        /// <returns>Value of property Point.</returns>
        [SecuritySafeCritical]
        public IPROPOINT Point( Int32 Index )
        {
            IPROPOINT Point;
            // The index is not range-checked in this wrapper. A failing HRESULT from the native
            // side is thrown, so no default point is ever returned.
            Marshal.ThrowExceptionForHR( this.pPoint( this.pInterface, Index, out Point ) );
            return Point;
        }

        /// <summary>
        /// Calls the COM-method to obtain the value of the TableCells property.
        /// </summary>
        [SecuritySafeCritical]
        public void GetTableCells( out TableCells TableCells )
        {
            IntPtr ptrTableCells;
            Marshal.ThrowExceptionForHR( this.pGetTableCells( this.pInterface, out ptrTableCells ) );
            // A null pointer yields a null TableCells. A non-null one is wrapped without AddRef,
            // so the wrapper owns the out pointer's reference.
            TableCells = (ptrTableCells == System.IntPtr.Zero) ? null : new TableCells( ptrTableCells, false );
        }

        #region Generic methods

        [SecuritySafeCritical]
        public override bool Equals( Object obj )
        {
            // Zones are equal when their native UniqueID values match. Two wrappers around
            // different interface pointers can therefore compare equal, and a non-OCRZone argument
            // always compares unequal.
            OCRZone other = obj as OCRZone;
            if ( other == null )
                return false;

            // This reads UniqueID from both objects, so one comparison makes two native calls and
            // throws if either HRESULT fails.
            if ( other.UniqueID != this.UniqueID )
                return false;

            return true;
        }

        [SecuritySafeCritical]
        public override Int32 GetHashCode()
        {
            // Kept in step with Equals: zones with equal UniqueID values always get equal hash
            // codes. Computing the hash makes a native call and can throw.
            return this.UniqueID;
        }

        #endregion // Generic methods
        #endregion // CoClass methods

        #region CoClass properties

        /// <summary>
        /// Obtains the value of property BoundingRect.
        /// </summary>
        public IPRORECT BoundingRect
        {
            [SecuritySafeCritical]
            get
            {
                IPRORECT pVal;
                // The rectangle is marshaled back by value, so the returned struct is a copy.
                // Changing its fields does not affect the native zone.
                Marshal.ThrowExceptionForHR(this.pGetBoundingRect( this.pInterface, out pVal ));
                return pVal;
            }
        }

        /// <summary>
        /// Obtains the value of property CheckFullLines.
        /// </summary>
        public Boolean CheckFullLines
        {
            [SecuritySafeCritical]
            get
            {
                Int16 pVal;
                Marshal.ThrowExceptionForHR(this.pGetCheckFullLines( this.pInterface, out pVal ));
                // Only -1, the VARIANT_BOOL true value, maps to true. Zero and any other value,
                // including 1, read as false.
                return (pVal == -1) ? true : false;
            }
        }

        /// <summary>
        /// Obtains the value of property CorrectProperNames.
        /// </summary>
        public Boolean CorrectProperNames
        {
            [SecuritySafeCritical]
            get
            {
                Int16 pVal;
                Marshal.ThrowExceptionForHR(this.pGetCorrectProperNames( this.pInterface, out pVal ));
                // Same mapping as the other flags: -1 gives true, and every other value gives
                // false.
                return (pVal == -1) ? true : false;
            }
        }

        /// <summary>
        /// Obtains the value of property DisableCorrection.
        /// </summary>
        public Boolean DisableCorrection
        {
            [SecuritySafeCritical]
            get
            {
                Int16 pVal;
                Marshal.ThrowExceptionForHR(this.pGetDisableCorrection( this.pInterface, out pVal ));
                // Only -1 reads as true here, so a native value of 1 would report correction as
                // not disabled.
                return (pVal == -1) ? true : false;
            }
        }

        /// <summary>
        /// Obtains the value of property DisableSpellLangDict.
        /// </summary>
        public Boolean DisableSpellLangDict
        {
            [SecuritySafeCritical]
            get
            {
                Int16 pVal;
                Marshal.ThrowExceptionForHR(this.pGetDisableSpellLangDict( this.pInterface, out pVal ));
                // Only -1 reads as true here, so a native value of 1 would report the spell
                // language dictionary as not disabled.
                return (pVal == -1) ? true : false;
            }
        }

        /// <summary>
        /// Obtains the value of property DisableUserCheck.
        /// </summary>
        public Boolean DisableUserCheck
        {
            [SecuritySafeCritical]
            get
            {
                Int16 pVal;
                Marshal.ThrowExceptionForHR(this.pGetDisableUserCheck( this.pInterface, out pVal ));
                // Only -1 reads as true here, so a native value of 1 would report the user check
                // as not disabled.
                return (pVal == -1) ? true : false;
            }
        }

        /// <summary>
        /// Obtains the value of property DisableUserDict.
        /// </summary>
        public Boolean DisableUserDict
        {
            [SecuritySafeCritical]
            get
            {
                Int16 pVal;
                Marshal.ThrowExceptionForHR(this.pGetDisableUserDict( this.pInterface, out pVal ));
                // Only -1 reads as true here, so a native value of 1 would report the user
                // dictionary as not disabled.
                return (pVal == -1) ? true : false;
            }
        }

        /// <summary>
        /// Obtains the value of property DisableVerticalDict.
        /// </summary>
        public Boolean DisableVerticalDict
        {
            [SecuritySafeCritical]
            get
            {
                Int16 pVal;
                Marshal.ThrowExceptionForHR(this.pGetDisableVerticalDict( this.pInterface, out pVal ));
                // Only -1 reads as true here, so a native value of 1 would report the vertical
                // dictionary as not disabled.
                return (pVal == -1) ? true : false;
            }
        }

        /// <summary>
        /// Obtains the value of property Filter.
        /// </summary>
        public CHR_FILTER Filter
        {
            [SecuritySafeCritical]
            get
            {
                CHR_FILTER pVal;
                Marshal.ThrowExceptionForHR(this.pGetFilter( this.pInterface, out pVal ));
                // The enum arrives as a 4-byte integer and is returned as-is. Combined or unnamed
                // CHR_FILTER values are not checked here.
                return pVal;
            }
        }

        /// <summary>
        /// Obtains the value of property FormFieldName.
        /// </summary>
        public System.String FormFieldName
        {
            [SecuritySafeCritical]
            get
            {
                System.String pVal;
                Marshal.ThrowExceptionForHR(this.pGetFormFieldName( this.pInterface, out pVal ));
                // The string is produced by NativeBstrMarshaler from the native BSTR. This getter
                // applies no further conversion.
                return pVal;
            }
        }

        /// <summary>
        /// Obtains the value of property IgnoreCase.
        /// </summary>
        public Boolean IgnoreCase
        {
            [SecuritySafeCritical]
            get
            {
                Int16 pVal;
                Marshal.ThrowExceptionForHR(this.pGetIgnoreCase( this.pInterface, out pVal ));
                // Only -1 reads as true here, so a native value of 1 would report case as not
                // ignored.
                return (pVal == -1) ? true : false;
            }
        }

        /// <summary>
        /// Obtains the value of property IgnoreWhiteSpace.
        /// </summary>
        public Boolean IgnoreWhiteSpace
        {
            [SecuritySafeCritical]
            get
            {
                Int16 pVal;
                Marshal.ThrowExceptionForHR(this.pGetIgnoreWhiteSpace( this.pInterface, out pVal ));
                // Only -1 reads as true here, so a native value of 1 would report white space as
                // not ignored.
                return (pVal == -1) ? true : false;
            }
        }

        /// <summary>
        /// Obtains the value of property IncludePunctuation.
        /// </summary>
        public Boolean IncludePunctuation
        {
            [SecuritySafeCritical]
            get
            {
                Int16 pVal;
                Marshal.ThrowExceptionForHR(this.pGetIncludePunctuation( this.pInterface, out pVal ));
                // Only -1 reads as true here, so a native value of 1 would report punctuation as
                // not included.
                return (pVal == -1) ? true : false;
            }
        }

        /// <summary>
        /// Obtains the value of property Module.
        /// </summary>
        public RECOGNITIONMODULE Module
        {
            [SecuritySafeCritical]
            get
            {
                RECOGNITIONMODULE pVal;
                Marshal.ThrowExceptionForHR(this.pGetModule( this.pInterface, out pVal ));
                // The enum arrives as a 4-byte integer and is returned without validation against
                // RECOGNITIONMODULE's named values.
                return pVal;
            }
        }

        /// <summary>
        /// Obtains the value of property PointCount.
        /// </summary>
        public Int32 PointCount
        {
            [SecuritySafeCritical]
            get
            {
                Int32 pVal;
                Marshal.ThrowExceptionForHR(this.pGetPointCount( this.pInterface, out pVal ));
                // Not cached: every read asks the native zone again. A loop that tests PointCount
                // on each pass makes one native call per test.
                return pVal;
            }
        }

        /// <summary>
        /// Obtains the value of property RectCount.
        /// </summary>
        public Int32 RectCount
        {
            [SecuritySafeCritical]
            get
            {
                Int32 pVal;
                Marshal.ThrowExceptionForHR(this.pGetRectCount( this.pInterface, out pVal ));
                // Not cached: every read asks the native zone again. A loop that tests RectCount
                // on each pass makes one native call per test.
                return pVal;
            }
        }

        /// <summary>
        /// Obtains the value of property Type.
        /// </summary>
        public ZONETYPE Type
        {
            [SecuritySafeCritical]
            get
            {
                ZONETYPE pVal;
                // The delegate marshals the enum as a 4-byte integer. The value is passed through
                // unchecked and may be one that ZONETYPE does not name.
                Marshal.ThrowExceptionForHR(this.pGetType( this.pInterface, out pVal ));
                return pVal;
            }
        }

        /// <summary>
        /// Obtains the value of property UniqueID.
        /// </summary>
        public Int32 UniqueID
        {
            [SecuritySafeCritical]
            get
            {
                Int32 pVal;
                // Every read calls the native object, including each call from Equals and
                // GetHashCode.
                Marshal.ThrowExceptionForHR(this.pGetUniqueID( this.pInterface, out pVal ));
                return pVal;
            }
        }

        /// <summary>
        /// Obtains the value of property UserDictSection.
        /// </summary>
        public System.String UserDictSection
        {
            [SecuritySafeCritical]
            get
            {
                System.String pVal;
                Marshal.ThrowExceptionForHR(this.pGetUserDictSection( this.pInterface, out pVal ));
                // The string is produced by NativeBstrMarshaler from the native BSTR and returned
                // unchanged.
                return pVal;
            }
        }

        /// <summary>
        /// Obtains the value of property ZoneFillingMethod.
        /// </summary>
        public FILLINGMETHOD ZoneFillingMethod
        {
            [SecuritySafeCritical]
            get
            {
                FILLINGMETHOD pVal;
                Marshal.ThrowExceptionForHR(this.pGetZoneFillingMethod( this.pInterface, out pVal ));
                // The enum arrives as a 4-byte integer and is returned without validation against
                // FILLINGMETHOD's named values.
                return pVal;
            }
        }

        #endregion // CoClass properties
    }
}
