using System;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Describes one kind of change. Callers run OnBeforeChange, make the change, call
    /// OnChangeProcessed to record the undo unit, and then call OnAfterChange if OnBeforeChange
    /// returned a token.
    /// </summary>
    internal abstract class ChangeInfo
    {
        #region Member Variables

        private readonly ExcelChangeAction _changeType;
        private readonly bool _isTransactional;
        private readonly bool _isUndoable;
        private readonly string _name;

        #endregion Member Variables

        #region Constructor

        protected ChangeInfo(string name, ExcelChangeAction changeType, bool isUndoable, bool isTransactional)
        {
            _name = name;
            _changeType = changeType;
            _isUndoable = isUndoable;
            _isTransactional = isTransactional;
        }

        #endregion Constructor

        #region Members

        internal bool IsUndoable
        {
            get { return _isUndoable; }
        }

        internal string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Call this only with a non-null token from OnBeforeChange. The workbook must still have
        /// an owner, because the end call goes straight to it.
        /// </summary>
        internal void OnAfterChange(Workbook workbook, object transactionToken)
        {
            workbook.OnTransactionalChangeEnd(transactionToken);
        }

        // Returns the token of the owner's transaction for the change, or null when there is none.
        internal object OnBeforeChange(Workbook workbook, Worksheet worksheet, string name)
        {
            // A non-transactional change, or a workbook with no owner, begins no transaction.
            if (!_isTransactional || workbook == null || !workbook.HasOwner)
                return null;
            return workbook.OnTransactionalChangeBegin(worksheet, _changeType);
        }

        internal abstract void OnChangeProcessed(IChangeInfoContext context, object oldValue, object newValue);

        #endregion Members
    }

    internal class ChangeInfo<TContext, TValue> : ChangeInfo
        where TContext : IChangeInfoContext, IWorkbookProvider
    {
        private readonly Action<TContext, TValue> _setter;

        internal ChangeInfo(string name, ExcelChangeAction changeType, Func<TContext, TValue> getter, Action<TContext, TValue> setter, Action<TContext, TValue> setterCore,
            bool isUndoable, WorksheetPermissions permissionsRequired, bool isTransactional)
            : base(name, changeType, isUndoable, isTransactional)
        {
            _setter = setter;
        }

        // Hands the workbook's owner an undo unit that puts the old value back through the setter.
        internal void OnChange(TContext context, TValue oldValue, TValue newValue)
        {
            var workbook = context.Workbook;
            // No undo unit is made when the change is not undoable, when there is no owner, or
            // while the workbook has undo units turned off.
            if (!this.IsUndoable || workbook == null || !workbook.HasOwner || workbook.PreventUndoUnitCreation)
                return;

            // The closure captures the context and old value as they are now; newValue plays no
            // part in the undo.
            workbook.Owner.AddUndoUnit(() => _setter(context, oldValue));
        }

        internal override void OnChangeProcessed(IChangeInfoContext context, object oldValue, object newValue)
        {
            // The context must be a TContext, or the cast throws InvalidCastException.
            this.OnChange((TContext)context, (TValue)oldValue, (TValue)newValue);
        }
    }

    internal interface IChangeInfoContext
    {
        object Source { get; }
    }

    internal interface IWorkbookProvider
    {
        Workbook Workbook { get; }
    }

    internal interface IWorksheetProvider
    {
        Worksheet Worksheet { get; }
    }

    /// <summary>
    /// The kinds of change to a workbook that its owner is told of.
    /// </summary>
    public enum ExcelChangeAction
    {
        /// <summary>
        /// A hyperlink is added to a worksheet.
        /// </summary>
        InsertHyperlink,

        /// <summary>
        /// A hyperlink is removed from a worksheet.
        /// </summary>
        DeleteHyperlink,

        /// <summary>
        /// All hyperlinks are removed from a worksheet.
        /// </summary>
        ClearHyperlinks
    }

    /// <summary>
    /// The values are distinct bits so they can combine; hyperlink changes require both by default.
    /// </summary>
    [Flags]
    internal enum WorksheetPermissions
    {
        EditObjects = 1,
        EditScenarios = 2
    }
}
