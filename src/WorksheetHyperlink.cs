namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// A hyperlink from a cell or region of a <see cref="Worksheet"/> to a target.
    /// </summary>
    public class WorksheetHyperlink
    {
        #region Member Variables

        private WorksheetRegion _sourceRegion;
        /// <summary>
        /// The last address taken from the region. Once the hyperlink is removed and its region is
        /// null, this is what brings the region back.
        /// </summary>
        private WorksheetRegionAddress _sourceRegionAddressSnapshot;
        private readonly string _target;
        private Worksheet _worksheet;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Creates a hyperlink from the specified cell to the specified target.
        /// </summary>
        public WorksheetHyperlink(WorksheetCell sourceCell, string target)
            : this(new WorksheetRegion(sourceCell.Worksheet, sourceCell.RowIndex, sourceCell.ColumnIndex, sourceCell.RowIndex, sourceCell.ColumnIndex), target) { }

        /// <summary>
        /// Creates a hyperlink from the specified region to the specified target.
        /// </summary>
        public WorksheetHyperlink(WorksheetRegion sourceRegion, string target)
        {
            _sourceRegion = sourceRegion;
            _target = target;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Returns the source cell when the source region is a single cell; otherwise null.
        /// </summary>
        public WorksheetCell SourceCell
        {
            get
            {
                var region = _sourceRegion;
                // Null while the hyperlink is on no worksheet or spans more than one cell. Each
                // call makes a new cell object.
                if (region == null || region.FirstRow != region.LastRow || region.FirstColumn != region.LastColumn)
                    return null;
                return region.Worksheet.GetCell(region.FirstRow, region.FirstColumn);
            }
        }

        /// <summary>
        /// Returns the region from which the hyperlink leads, or null while it is on no worksheet after a removal.
        /// </summary>
        public WorksheetRegion SourceRegion
        {
            get { return _sourceRegion; }
        }

        /// <summary>
        /// Returns the target of the hyperlink.
        /// </summary>
        public string Target
        {
            get { return _target; }
        }

        /// <summary>
        /// Returns the worksheet whose hyperlinks hold this one, or null if it has not been added.
        /// </summary>
        public Worksheet Worksheet
        {
            get { return _worksheet; }
        }

        #endregion Public Properties

        #region Internal Members

        internal WorksheetRegionAddress SourceRegionAddressSnapshot
        {
            get { return _sourceRegionAddressSnapshot; }
        }

        internal void RestoreSourceRegionAddress(Worksheet worksheet, WorksheetRegionAddress address)
        {
            // Replaces the region object and the snapshot together, so afterwards both hold the
            // same address.
            _sourceRegion = new WorksheetRegion(worksheet, address.FirstRowIndex, address.FirstColumnIndex, address.LastRowIndex, address.LastColumnIndex);
            _sourceRegionAddressSnapshot = address;
        }

        internal void SetNewSourceRegionAddress(WorksheetRegionAddress address)
        {
            // Keeps the region's worksheet, and throws NullReferenceException while the region is
            // null.
            this.RestoreSourceRegionAddress(_sourceRegion.Worksheet, address);
        }

        internal void SetWorksheet(Worksheet worksheet, bool removeHyperlinkStyle, bool updateSourceRegion)
        {
            _worksheet = worksheet;

            // With updateSourceRegion, leaving a worksheet drops the region. Joining a worksheet
            // rebuilds the region from the snapshot only if it had been dropped; an existing
            // region is kept. Without the flag, the region is not touched.
            if (updateSourceRegion)
            {
                if (worksheet == null)
                    _sourceRegion = null;
                else if (_sourceRegion == null)
                    this.RestoreSourceRegionAddress(worksheet, _sourceRegionAddressSnapshot);
            }
        }

        internal void SnapshotSourceRegionAddress()
        {
            // Needs a region, so call this before SetWorksheet(null, ..., true) clears it, or the
            // address is lost.
            _sourceRegionAddressSnapshot = _sourceRegion.Address;
        }

        #endregion Internal Members
    }
}
