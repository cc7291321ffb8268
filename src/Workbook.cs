using System;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// An Excel workbook, the top level of a spreadsheet document.
    /// </summary>
    public class Workbook
    {
        #region Member Variables

        private IWorkbookOwner _owner;
        private readonly WorksheetCollection _worksheets;

        #endregion Member Variables

        #region Constructor

        /// <summary>
        /// Creates a new, empty workbook.
        /// </summary>
        public Workbook()
        {
            _worksheets = new WorksheetCollection(this);
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets the program that edits the workbook and keeps its undo history, or null if there is none.
        /// </summary>
        public IWorkbookOwner Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Returns the collection of worksheets in the workbook.
        /// </summary>
        public WorksheetCollection Worksheets
        {
            get { return _worksheets; }
        }

        #endregion Public Properties

        #region Internal Members

        /// <summary>
        /// Check this before every call to OnTransactionalChangeBegin or OnTransactionalChangeEnd,
        /// since both call the owner directly.
        /// </summary>
        internal bool HasOwner
        {
            get { return _owner != null; }
        }

        /// <summary>
        /// While true, ChangeInfo.OnChange gives the owner no undo unit. The hyperlink shift code
        /// clears it for the length of a shift and then puts the old value back.
        /// </summary>
        internal bool PreventUndoUnitCreation { get; set; }

        internal object OnTransactionalChangeBegin(Worksheet worksheet, ExcelChangeAction changeType)
        {
            // Throws NullReferenceException when there is no owner, so callers check HasOwner
            // first.
            return _owner.BeginTransaction(worksheet, changeType);
        }

        internal void OnTransactionalChangeEnd(object token)
        {
            _owner.EndTransaction(token);
        }

        #endregion Internal Members
    }

    /// <summary>
    /// The collection of worksheets in a <see cref="Workbook"/>.
    /// </summary>
    public sealed class WorksheetCollection
    {
        private readonly Workbook _workbook;

        internal WorksheetCollection(Workbook workbook)
        {
            _workbook = workbook;
        }

        /// <summary>
        /// Creates a new worksheet with the specified name in the workbook and returns it.
        /// </summary>
        public Worksheet Add(string name)
        {
            // Each call makes a new worksheet. The collection keeps no list of them, and names are
            // not checked for duplicates.
            return new Worksheet(_workbook, name);
        }
    }

    /// <summary>
    /// The program that edits a <see cref="Workbook"/> and keeps its undo history.
    /// </summary>
    public interface IWorkbookOwner
    {
        /// <summary>
        /// Begins a change that is undone as one step with the changes made before it ends; returns its token.
        /// </summary>
        object BeginTransaction(Worksheet worksheet, ExcelChangeAction changeType);

        /// <summary>
        /// Ends the change begun with the specified token.
        /// </summary>
        void EndTransaction(object token);

        /// <summary>
        /// Takes a unit that undoes one change when it is invoked.
        /// </summary>
        void AddUndoUnit(Action undoUnit);
    }
}
