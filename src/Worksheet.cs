namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// A worksheet in a <see cref="Workbook"/>.
    /// </summary>
    public class Worksheet
    {
        #region Member Variables

        private readonly WorksheetHyperlinkCollection _hyperlinks;
        private readonly string _name;
        private readonly Workbook _workbook;

        #endregion Member Variables

        #region Constructor

        internal Worksheet(Workbook workbook, string name)
        {
            _workbook = workbook;
            _name = name;
            _hyperlinks = new WorksheetHyperlinkCollection(this);
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Returns the collection of hyperlinks on the worksheet.
        /// </summary>
        public WorksheetHyperlinkCollection Hyperlinks
        {
            get { return _hyperlinks; }
        }

        /// <summary>
        /// Returns the name of the worksheet.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Returns the workbook that owns the worksheet.
        /// </summary>
        public Workbook Workbook
        {
            get { return _workbook; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Deletes rows starting at the specified index; the rows below move up.
        /// </summary>
        public void DeleteRows(int index, int count)
        {
            // Only hyperlink regions are shifted; CellShiftOperation decides how each region
            // changes.
            this.ShiftRows(new CellShiftOperation(index, count, false));
        }

        /// <summary>
        /// Returns the cell at the specified row and column indexes.
        /// </summary>
        public WorksheetCell GetCell(int rowIndex, int columnIndex)
        {
            // Each call makes a new cell object, so two cells for one position match by their
            // indexes, not by reference. The indexes are not checked.
            return new WorksheetCell(this, rowIndex, columnIndex);
        }

        /// <summary>
        /// Inserts rows at the specified index; the rows at and below it move down.
        /// </summary>
        public void InsertRows(int index, int count)
        {
            this.ShiftRows(new CellShiftOperation(index, count, true));
        }

        #endregion Public Methods

        #region Private Methods

        private void ShiftRows(CellShiftOperation shiftOperation)
        {
            // The order matters. PerformShift leaves each remaining hyperlink's snapshot equal to
            // its current address, and OnAfterShiftOperationEnded then rebuilds every remaining
            // region from that snapshot. Passing null makes this a normal shift that records an
            // undo unit.
            _hyperlinks.PerformShift(shiftOperation, null);
            _hyperlinks.OnAfterShiftOperationEnded();
        }

        #endregion Private Methods
    }

    /// <summary>
    /// A cell of a <see cref="Worksheet"/>.
    /// </summary>
    public class WorksheetCell
    {
        private readonly int _columnIndex;
        private readonly int _rowIndex;
        private readonly Worksheet _worksheet;

        internal WorksheetCell(Worksheet worksheet, int rowIndex, int columnIndex)
        {
            _worksheet = worksheet;
            _rowIndex = rowIndex;
            _columnIndex = columnIndex;
        }

        /// <summary>
        /// Returns the zero-based index of the cell's column.
        /// </summary>
        public int ColumnIndex
        {
            get { return _columnIndex; }
        }

        /// <summary>
        /// Returns the zero-based index of the cell's row.
        /// </summary>
        public int RowIndex
        {
            get { return _rowIndex; }
        }

        /// <summary>
        /// Returns the worksheet of the cell.
        /// </summary>
        public Worksheet Worksheet
        {
            get { return _worksheet; }
        }
    }

    /// <summary>
    /// A rectangular block of cells on a <see cref="Worksheet"/>.
    /// </summary>
    public class WorksheetRegion
    {
        private readonly WorksheetRegionAddress _address;
        private readonly Worksheet _worksheet;

        /// <summary>
        /// Creates a region of the specified worksheet from its first and last row and column indexes.
        /// </summary>
        public WorksheetRegion(Worksheet worksheet, int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            _worksheet = worksheet;
            // First and last are not checked for order. The address constructor takes its
            // arguments in the same order as this one.
            _address = new WorksheetRegionAddress(firstRow, firstColumn, lastRow, lastColumn);
        }

        /// <summary>
        /// The address is a struct, so this returns a copy. Changing the copy leaves the region as
        /// it was; a moved address takes effect only through a new region.
        /// </summary>
        internal WorksheetRegionAddress Address
        {
            get { return _address; }
        }

        /// <summary>
        /// Returns the index of the region's first column.
        /// </summary>
        public int FirstColumn
        {
            get { return _address.FirstColumnIndex; }
        }

        /// <summary>
        /// Returns the index of the region's first row.
        /// </summary>
        public int FirstRow
        {
            get { return _address.FirstRowIndex; }
        }

        /// <summary>
        /// Returns the index of the region's last column.
        /// </summary>
        public int LastColumn
        {
            get { return _address.LastColumnIndex; }
        }

        /// <summary>
        /// Returns the index of the region's last row.
        /// </summary>
        public int LastRow
        {
            get { return _address.LastRowIndex; }
        }

        /// <summary>
        /// Returns the worksheet of the region.
        /// </summary>
        public Worksheet Worksheet
        {
            get { return _worksheet; }
        }
    }

    /// <summary>
    /// The fields are mutable so that ShiftRegionAddress can change them in place through a ref.
    /// </summary>
    internal struct WorksheetRegionAddress
    {
        internal int FirstRowIndex;
        internal int LastRowIndex;
        internal int FirstColumnIndex;
        internal int LastColumnIndex;

        internal WorksheetRegionAddress(int firstRowIndex, int firstColumnIndex, int lastRowIndex, int lastColumnIndex)
        {
            this.FirstRowIndex = firstRowIndex;
            this.LastRowIndex = lastRowIndex;
            this.FirstColumnIndex = firstColumnIndex;
            this.LastColumnIndex = lastColumnIndex;
        }
    }
}
