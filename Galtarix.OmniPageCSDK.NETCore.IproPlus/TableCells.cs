/*
 * Wraps a native table-cells collection interface, exposing enumeration, indexed access, grid
 * layout, sizing, merge and split, and border settings as managed members. The constructor reads
 * twenty-one function pointers from the interface's vtable through one shared cursor. Each public
 * member passes pInterface and its arguments to one delegate, lets Marshal.ThrowExceptionForHR
 * throw for a failing HRESULT, and returns the out value. Cells come back as TableCell wrappers,
 * one at a time from GetItem or through GetEnumerator, and zero pointers become null.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	public class TableCells : CoClass, IEnumerable
	{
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
		internal LocateCellsDelegate pLocateCells;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetGridDelegate pSetGrid;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetColumnWidthDelegate pGetColumnWidth;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetColumnWidthDelegate pSetColumnWidth;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetRowHeightDelegate pGetRowHeight;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetRowHeightDelegate pSetRowHeight;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal MergeColumnsDelegate pMergeColumns;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal MergeRowsDelegate pMergeRows;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SplitColumnDelegate pSplitColumn;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SplitRowDelegate pSplitRow;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetTableBorderDelegate pGetTableBorder;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetTableBorderDelegate pSetTableBorder;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetCellBorderDelegate pGetCellBorder;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetCellBorderDelegate pSetCellBorder;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetColumnCountDelegate pGetColumnCount;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetRowCountDelegate pGetRowCount;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable
		{
			get
			{
				return vtable;
			}
		}

		/// <summary>
		/// Field initializers run before the constructor body, so this table exists when the
		/// constructor calls Initialize on it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		[SecuritySafeCritical]
		internal TableCells(System.IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			// Every ReadFunction call below advances this cursor by ref, so the twenty-one reads
			// must match the native method order exactly; inserting, dropping or swapping one
			// shifts every later delegate onto the wrong function.
			var pCurrent = vtable.Initialize(pInterface, false);

			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref pCurrent);
			pGetItem = vtable.ReadFunction<GetItemDelegate>(ref pCurrent);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref pCurrent);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pCurrent);
			pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref pCurrent);
			pLocateCells = vtable.ReadFunction<LocateCellsDelegate>(ref pCurrent);
			pSetGrid = vtable.ReadFunction<SetGridDelegate>(ref pCurrent);
			pGetColumnWidth = vtable.ReadFunction<GetColumnWidthDelegate>(ref pCurrent);
			pSetColumnWidth = vtable.ReadFunction<SetColumnWidthDelegate>(ref pCurrent);
			pGetRowHeight = vtable.ReadFunction<GetRowHeightDelegate>(ref pCurrent);
			pSetRowHeight = vtable.ReadFunction<SetRowHeightDelegate>(ref pCurrent);
			pMergeColumns = vtable.ReadFunction<MergeColumnsDelegate>(ref pCurrent);
			pMergeRows = vtable.ReadFunction<MergeRowsDelegate>(ref pCurrent);
			pSplitColumn = vtable.ReadFunction<SplitColumnDelegate>(ref pCurrent);
			pSplitRow = vtable.ReadFunction<SplitRowDelegate>(ref pCurrent);
			pGetTableBorder = vtable.ReadFunction<GetTableBorderDelegate>(ref pCurrent);
			pSetTableBorder = vtable.ReadFunction<SetTableBorderDelegate>(ref pCurrent);
			pGetCellBorder = vtable.ReadFunction<GetCellBorderDelegate>(ref pCurrent);
			pSetCellBorder = vtable.ReadFunction<SetCellBorderDelegate>(ref pCurrent);
			pGetColumnCount = vtable.ReadFunction<GetColumnCountDelegate>(ref pCurrent);
			pGetRowCount = vtable.ReadFunction<GetRowCountDelegate>(ref pCurrent);

			// AddRef only when the caller is not handing over a reference it already holds;
			// GetItem builds its TableCell with false because the out pointer is taken over as is.
			if (addref) vtable.pAddRef(pInterface);
		}

		[SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			// The native enumerator pointer is wrapped in an enumerator typed on TableCell for
			// both type arguments; a zero pointer makes this method return null instead of an
			// enumerator.
			int nResult = pGet_NewEnum(pInterface, out IntPtr ptr);
			Marshal.ThrowExceptionForHR(nResult);
			return (ptr == IntPtr.Zero) ? null : new Enumerators.MicrosoftTypeCoClassEnumerator<TableCell, TableCell>(ptr);
		}

		[SecuritySafeCritical]
		public void GetItem(int Index, out TableCell TableCell)
		{
			// Index is forwarded unchanged with no managed range check; any rejection shows up
			// only as a failing HRESULT, which the next line turns into an exception.
			int nResult = pGetItem(pInterface, Index, out IntPtr ptr);
			Marshal.ThrowExceptionForHR(nResult);
			// A zero pointer returned with a success code yields a null cell rather than an
			// exception.
			TableCell = (ptr == IntPtr.Zero) ? null : new TableCell(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			int nResult = pGetEngine(pInterface, out IntPtr ptr);
			Marshal.ThrowExceptionForHR(nResult);
			Engine = (ptr == IntPtr.Zero) ? null : new Engine(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetDocument(out Document Document)
		{
			int nResult = pGetDocument(pInterface, out IntPtr ptr);
			Marshal.ThrowExceptionForHR(nResult);
			Document = (ptr == IntPtr.Zero) ? null : new Document(ptr, false);
		}

		[SecuritySafeCritical]
		public void LocateCells()
		{
			// Takes no arguments and returns nothing, so its effect can only be observed through
			// later reads on this object.
			int nResult = pLocateCells(pInterface);
			Marshal.ThrowExceptionForHR(nResult);
		}

		[SecuritySafeCritical]
		public void SetGrid(int Columns, int Rows)
		{
			// Columns comes before Rows here and in the native call; SetGrid(3, 2) sends Columns =
			// 3, Rows = 2.
			int nResult = pSetGrid(pInterface, Columns, Rows);
			Marshal.ThrowExceptionForHR(nResult);
		}

		[SecuritySafeCritical]
		public int GetColumnWidth(int Column)
		{
			// A failing HRESULT throws before Width is returned; success codes other than zero do
			// not throw, so Width is returned as written.
			int nResult = pGetColumnWidth(pInterface, Column, out int Width);
			Marshal.ThrowExceptionForHR(nResult);
			return Width;
		}

		[SecuritySafeCritical]
		public void SetColumnWidth(int Column, int Width)
		{
			// Column and Width go to the native side unchanged; negative or out-of-range values
			// are not checked here.
			int nResult = pSetColumnWidth(pInterface, Column, Width);
			Marshal.ThrowExceptionForHR(nResult);
		}

		[SecuritySafeCritical]
		public int GetRowHeight(int Row)
		{
			int nResult = pGetRowHeight(pInterface, Row, out int Height);
			Marshal.ThrowExceptionForHR(nResult);
			return Height;
		}

		[SecuritySafeCritical]
		public void SetRowHeight(int Row, int Height)
		{
			int nResult = pSetRowHeight(pInterface, Row, Height);
			Marshal.ThrowExceptionForHR(nResult);
		}

		[SecuritySafeCritical]
		public void MergeColumns(int Start, int End, int Row = -1)
		{
			// Row defaults to -1 and is forwarded as is: MergeColumns(1, 3) sends Start = 1, End =
			// 3, Row = -1, while MergeColumns(1, 3, 0) sends Row = 0.
			int nResult = pMergeColumns(pInterface, Start, End, Row);
			Marshal.ThrowExceptionForHR(nResult);
		}

		[SecuritySafeCritical]
		public void MergeRows(int Start, int End, int Column = -1)
		{
			// Same shape as MergeColumns, with the optional fourth argument named Column and also
			// defaulting to -1.
			int nResult = pMergeRows(pInterface, Start, End, Column);
			Marshal.ThrowExceptionForHR(nResult);
		}

		[SecuritySafeCritical]
		public void SplitColumn(int Column, int Position = -1, int Row = -1)
		{
			// Both optional arguments default to -1 and are forwarded unchanged; SplitColumn(2)
			// sends Column = 2, Position = -1, Row = -1, and SplitColumn(2, 50) sends Position =
			// 50 with Row still -1.
			int nResult = pSplitColumn(pInterface, Column, Position, Row);
			Marshal.ThrowExceptionForHR(nResult);
		}

		[SecuritySafeCritical]
		public void SplitRow(int Row, int Position = -1, int Column = -1)
		{
			// Argument order mirrors SplitColumn with Row first and Column last; SplitRow(4) sends
			// 4, -1, -1.
			int nResult = pSplitRow(pInterface, Row, Position, Column);
			Marshal.ThrowExceptionForHR(nResult);
		}

		/// <summary>
		/// Uses its own native getter and setter, separate from those behind TableBorder, though
		/// both carry CELLBORDERSTYLE values; neither property calls the other.
		/// </summary>
		public CELLBORDERSTYLE CellBorder
		{
			[SecuritySafeCritical]
			get
			{
				int nResult = pGetCellBorder(pInterface, out CELLBORDERSTYLE Border);
				Marshal.ThrowExceptionForHR(nResult);
				return Border;
			}
			[SecuritySafeCritical]
			set
			{
				int nResult = pSetCellBorder(pInterface, value);
				Marshal.ThrowExceptionForHR(nResult);
			}
		}

		public int ColumnCount
		{
			[SecuritySafeCritical]
			get
			{
				int nResult = pGetColumnCount(pInterface, out int Count);
				Marshal.ThrowExceptionForHR(nResult);
				return Count;
			}
		}

		/// <summary>
		/// Count, ColumnCount and RowCount are three independent native reads; nothing here ties
		/// Count to ColumnCount times RowCount, so each is read rather than derived.
		/// </summary>
		public int Count
		{
			[SecuritySafeCritical]
			get
			{
				int nResult = pGetCount(pInterface, out int Count);
				Marshal.ThrowExceptionForHR(nResult);
				return Count;
			}
		}

		public int RowCount
		{
			[SecuritySafeCritical]
			get
			{
				int nResult = pGetRowCount(pInterface, out int Count);
				Marshal.ThrowExceptionForHR(nResult);
				return Count;
			}
		}

		public CELLBORDERSTYLE TableBorder
		{
			[SecuritySafeCritical]
			get
			{
				int nResult = pGetTableBorder(pInterface, out CELLBORDERSTYLE Border);
				Marshal.ThrowExceptionForHR(nResult);
				return Border;
			}
			[SecuritySafeCritical]
			set
			{
				int nResult = pSetTableBorder(pInterface, value);
				Marshal.ThrowExceptionForHR(nResult);
			}
		}

		/// <summary>
		/// Each delegate takes the raw interface pointer first, then inputs, then out results, and
		/// returns the HRESULT; these declarations are listed by name, and only the constructor's
		/// read sequence fixes which vtable slot each one binds to.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetCellBorderDelegate([In] IntPtr pInterface, out CELLBORDERSTYLE Border);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetColumnCountDelegate([In] IntPtr pInterface, out int Count);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetColumnWidthDelegate([In] IntPtr pInterface, [In] int Column, out int Width);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetCountDelegate([In] IntPtr pInterface, out int Count);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDocumentDelegate([In] IntPtr pInterface, out IntPtr Document);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetItemDelegate([In] IntPtr pInterface, [In] int Index, out IntPtr TableCell);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetRowCountDelegate([In] IntPtr pInterface, out int Count);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetRowHeightDelegate([In] IntPtr pInterface, [In] int Row, out int Height);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetTableBorderDelegate([In] IntPtr pInterface, out CELLBORDERSTYLE Border);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int Get_NewEnumDelegate([In] IntPtr pInterface, out IntPtr pEnum);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int LocateCellsDelegate([In] IntPtr pInterface);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int MergeColumnsDelegate([In] IntPtr pInterface, [In] int Start, [In] int End, [In] int Row);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int MergeRowsDelegate([In] IntPtr pInterface, [In] int Start, [In] int End, [In] int Column);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetCellBorderDelegate([In] IntPtr pInterface, [In] CELLBORDERSTYLE value);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetColumnWidthDelegate([In] IntPtr pInterface, [In] int Column, [In] int Width);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetGridDelegate([In] IntPtr pInterface, [In] int Columns, [In] int Rows);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetRowHeightDelegate([In] IntPtr pInterface, [In] int Row, [In] int Height);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetTableBorderDelegate([In] IntPtr pInterface, [In] CELLBORDERSTYLE value);

		/// <summary>
		/// Position and Row are plain ints in this signature; the -1 defaults exist only on the
		/// managed SplitColumn method, so a direct call through this delegate must pass both.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SplitColumnDelegate([In] IntPtr pInterface, [In] int Column, [In] int Position, [In] int Row);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SplitRowDelegate([In] IntPtr pInterface, [In] int Row, [In] int Position, [In] int Column);
	}
}
