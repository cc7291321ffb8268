using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Documents;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// A collection of cell <see cref="WorksheetHyperlink"/> objects.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// A <see cref="WorksheetHyperlinkCollection"/> is returned by the <see cref="Worksheet.Hyperlinks"/> property and can be used to manage hyperlinks in a <see cref="Worksheet"/>.
    /// </para>
    /// </remarks>
    /// <seealso cref="WorksheetHyperlink"/>
    /// <seealso cref="Worksheet.Hyperlinks"/>
    public sealed class WorksheetHyperlinkCollection : ICollection<WorksheetHyperlink>
    {
        #region Member Variables

        /// <summary>
        /// These index _ChangeInfos, and NextID is the array length. A new kind takes NextID's
        /// value, and NextID moves up by one.
        /// </summary>
        private const int AddID = 0;
        private const int RemoveID = 1;
        private const int ShiftID = 2;
        private const int NextID = 3;

        private readonly List<WorksheetHyperlink> _hyperlinks;
        private readonly Worksheet _worksheet;

        /// <summary>
        /// Static and shared by every collection; the context passed with each change names the
        /// collection it applies to.
        /// </summary>
        private static readonly ChangeInfo[] _ChangeInfos = CreateChangeInfos();

        #endregion Member Variables

        #region Constructor

        internal WorksheetHyperlinkCollection(Worksheet worksheet)
        {
            _hyperlinks = new List<WorksheetHyperlink>();
            _worksheet = worksheet;
        }

        #endregion Constructor

        #region Private Members

        /// <summary>
        /// By default a change is undoable and transactional.
        /// </summary>
        private static ChangeInfo CreateChangeInfo<TValue>(string name, ExcelChangeAction changeType,
            Func<CollectionChangeContext, TValue> getter, Action<CollectionChangeContext, TValue> setter, Action<CollectionChangeContext, TValue> setterCore = null,
            bool isUndoable = true, bool isTransactional = true, WorksheetPermissions permissionsRequired = WorksheetPermissions.EditObjects | WorksheetPermissions.EditScenarios)
        {
            return new ChangeInfo<CollectionChangeContext, TValue>(name, changeType, getter, setter, setterCore, isUndoable, permissionsRequired, isTransactional);
        }

        private static ChangeInfo CreateShiftChangeInfo<TValue>(string name, ExcelChangeAction changeType,
            Func<ShiftChangeContext, TValue> getter, Action<ShiftChangeContext, TValue> setter, Action<ShiftChangeContext, TValue> setterCore = null,
            bool isUndoable = true, bool isTransactional = true, WorksheetPermissions permissionsRequired = WorksheetPermissions.EditObjects | WorksheetPermissions.EditScenarios)
        {
            return new ChangeInfo<ShiftChangeContext, TValue>(name, changeType, getter, setter, setterCore, isUndoable, permissionsRequired, isTransactional);
        }

        private static ChangeInfo[] CreateChangeInfos()
        {
            var results = new ChangeInfo[NextID];

            Utilities.PopulateArray(results, AddID, CreateChangeInfo<WorksheetHyperlink>("Add", ExcelChangeAction.InsertHyperlink,
                d => d._hyperlink, (d, v) => UndoAdd(d, v)));
            Utilities.PopulateArray(results, RemoveID, CreateChangeInfo<WorksheetHyperlink>("Remove", ExcelChangeAction.DeleteHyperlink,
                d => d._hyperlink, (d, v) => UndoRemove(d, v)));
            // The shift undo ignores the value and replays the recorded context, and it reports
            // DeleteHyperlink as its action. Its transactional flag has no effect, because
            // PerformShift calls OnChange directly without OnBeforeChange, so no transaction is
            // begun for a shift.
            Utilities.PopulateArray(results, ShiftID, CreateShiftChangeInfo<object>("Shift", ExcelChangeAction.DeleteHyperlink,
                d => null, (d, v) => d.Undo()));

            return results;
        }

        /// <summary>
        /// Returns null when there is no workbook or owner, and OnTransactionalChangeEnd then does
        /// nothing.
        /// </summary>
        private object OnTransactionalChangeBegin(ExcelChangeAction changeType)
        {
            var workbook = _worksheet.Workbook;
            if (workbook == null || !workbook.HasOwner)
                return null;
            return workbook.OnTransactionalChangeBegin(_worksheet, changeType);
        }

        private void OnTransactionalChangeEnd(object beginReturnValue)
        {
            if (beginReturnValue != null)
            {
                var workbook = _worksheet.Workbook;
                if (workbook != null)
                    workbook.OnTransactionalChangeEnd(beginReturnValue);
            }
        }

        private static void UndoAdd(CollectionChangeContext context, WorksheetHyperlink oldHyperlink)
        {
            // The hyperlink is found by reference; if it has since left the collection, nothing
            // happens. Removing it through RemoveAt records a remove, so this undo can itself be
            // undone.
            var index = context._collection._hyperlinks.IndexOf(context._hyperlink);
            if (index >= 0)
                context._collection.RemoveAt(index);
        }

        private static void UndoRemove(CollectionChangeContext context, WorksheetHyperlink oldHyperlink)
        {
            // Reinserts at the index the hyperlink held before removal. isUndo makes Insert
            // restore the region from the snapshot taken in RemoveAtHelper. Throws
            // ArgumentOutOfRangeException if the collection has since become shorter than that
            // index.
            context._collection.Insert(context._index, context._hyperlink, true);
        }

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Returns the number of items in the collection.
        /// </summary>
        /// <returns>Returns an integer value equal to the number of worksheet hyperlinks.</returns>
        /// <seealso cref="Worksheet.Hyperlinks"/>
        public int Count { get { return _hyperlinks.Count; } }

        /// <summary>
        /// Retrieves the specified <see cref="WorksheetHyperlink"/>
        /// </summary>
        /// <remarks>
        /// <p class="body">Determines the <see cref="WorksheetHyperlink"/> at the specified index.</p>
        /// </remarks>
        public WorksheetHyperlink this[int index]
        {
            get
            {
                // The valid range is 0 to Count - 1.
                if (index < 0 || this.Count <= index)
                    throw Utilities.CreateArgumentOutOfRangeException("index", index, Utilities.GetString("LE_ArgumentOutOfRangeException_CollectionIndex"));
                return _hyperlinks[index];
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Adds a <see cref="WorksheetHyperlink"/> to the <see cref="WorksheetHyperlinkCollection"/> instance.
        /// </summary>
        /// <param name="hyperlink">The hyperlink to add to the collection.</param>
        /// <exception cref="ArgumentException">
        /// <para>
        /// If the cell hyperlink is already added to another worksheet.
        /// </para>
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// If the cell hyperlink is null.
        /// </para>
        /// </exception>
        /// <seealso cref="Worksheet.Hyperlinks"/>
        /// <seealso cref="WorksheetHyperlink"/>
        public void Add(WorksheetHyperlink hyperlink)
        {
            // Appending is an insert at Count, so it gets the same checks and undo recording.
            this.Insert(this.Count, hyperlink);
        }

        void ICollection<WorksheetHyperlink>.CopyTo(WorksheetHyperlink[] array, int arrayIndex)
        {
            _hyperlinks.CopyTo(array, arrayIndex);
        }

        bool ICollection<WorksheetHyperlink>.IsReadOnly { get { return false; } }

        /// <summary>
        /// Removes all <see cref="WorksheetHyperlink"/> objects from the <see cref="Worksheet"/>.
        /// </summary>
        public void Clear()
        {
            // An empty collection begins no transaction. Each removal begins its own transaction
            // inside this one and records its own undo unit.
            var transToken = _hyperlinks.Count != 0 ? this.OnTransactionalChangeBegin(ExcelChangeAction.ClearHyperlinks) : null;

            // Removing from the end keeps lower indexes valid, and each recorded index is the
            // hyperlink's position at the time it was removed.
            for (var i = _hyperlinks.Count - 1; i >= 0; --i)
                this.RemoveAtHelper(i, true);

            this.OnTransactionalChangeEnd(transToken);
        }

        /// <summary>
        /// Determines if a specified <see cref="WorksheetHyperlink"/> is contained in this <see cref="WorksheetHyperlinkCollection"/>.
        /// </summary>
        /// <param name="hyperlink">Indicates the cell hyperlink to find in the <see cref="WorksheetHyperlinkCollection"/>.</param>
        /// <returns>True or False depending on whether the <see cref="WorksheetHyperlink"/> is found.</returns>
        public bool Contains(WorksheetHyperlink hyperlink)
        {
            return _hyperlinks.Contains(hyperlink);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a the <see cref="WorksheetHyperlinkCollection"/>.
        /// </summary>
        /// <returns>Returns IEnumerator&lt;<see cref="WorksheetHyperlink"/>&gt;.</returns>
        public IEnumerator<WorksheetHyperlink> GetEnumerator() { return _hyperlinks.GetEnumerator(); }

        /// <summary>
        /// Inserts the specified <see cref="WorksheetHyperlink"/> to the current collection of <see cref="WorksheetHyperlink"/>s at the specified index.
        /// </summary>
        /// <param name="index">Indicates the index at which to insert the <see cref="WorksheetHyperlink"/>.</param>
        /// <param name="hyperlink">Indicates the <see cref="WorksheetHyperlink"/> to add to the collection.</param>
        /// <exception cref="InvalidOperationException">
        /// <para>
        /// If the <see cref="WorksheetHyperlink"/> is already added to another <see cref="Worksheet"/>.
        /// </para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para>
        /// If the <paramref name="index"/> parameter was out of range.
        /// </para>
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// If the <paramref name="hyperlink"/> parameter was null.
        /// </para>
        /// </exception>
        /// <seealso cref="Worksheet.Hyperlinks"/>
        /// <seealso cref="WorksheetHyperlink"/>
        public void Insert(int index, WorksheetHyperlink hyperlink)
        {
            this.Insert(index, hyperlink, false);
        }

        internal void Insert(int index, WorksheetHyperlink hyperlink, bool isUndo)
        {
            // index may equal Count, which appends.
            if (index < 0 || this.Count < index)
                throw Utilities.CreateArgumentOutOfRangeException("index", index, Utilities.GetString("LE_ArgumentOutOfRangeException_CollectionIndex"));

            if (hyperlink == null)
                throw new ArgumentNullException("hyperlink");

            // A hyperlink must be removed before it can be added again, including to this
            // collection, so it is never in the list twice.
            if (hyperlink.Worksheet != null)
                throw new ArgumentException(Utilities.GetString("LE_ArgumentException_HyperlinkAlreadyOwned"), "hyperlink");

            var cell = hyperlink.SourceCell;
            if (cell != null && cell.Worksheet != _worksheet)
                throw new ArgumentException(Utilities.GetString("LE_ArgumentException_HyperlinkAlreadyOwned"), "hyperlink");

            // A removed hyperlink has no region, so it passes this check and takes its snapshot
            // address on this worksheet.
            var region = hyperlink.SourceRegion;
            if (region != null && region.Worksheet != _worksheet)
                throw new ArgumentException(Utilities.GetString("LE_ArgumentException_HyperlinkAlreadyOwned"), "hyperlink");

            if (isUndo)
            {
                // If we are doing an undo of a remove operation then the hyperlink's worksheet
                // reference got nulled during the remove. So we need to restore the source region
                // address here which will obtain a reference to the correct worksheet.
                hyperlink.RestoreSourceRegionAddress(_worksheet, hyperlink.SourceRegionAddressSnapshot);
            }

            // The transaction is begun before the list changes and ended after the undo unit is
            // recorded, so the owner sees both inside it.
            var changeInfo = _ChangeInfos[AddID];
            var undoEntity = changeInfo.OnBeforeChange(_worksheet.Workbook, _worksheet, changeInfo.Name);
            var context = new CollectionChangeContext(this, hyperlink, index);

            _hyperlinks.Insert(index, hyperlink);
            // On an undo the region was just restored, so SetWorksheet leaves it alone. Otherwise
            // a hyperlink without a region gets it back from its snapshot.
            hyperlink.SetWorksheet(_worksheet, true, !isUndo);

            changeInfo.OnChangeProcessed(context, null, hyperlink);

            if (undoEntity != null)
                changeInfo.OnAfterChange(_worksheet.Workbook, undoEntity);
        }

        /// <summary>
        /// Removes the specified <see cref="WorksheetHyperlink"/> from the <see cref="WorksheetHyperlinkCollection"/>.
        /// </summary>
        /// <param name="hyperlink">Indicates the <see cref="WorksheetHyperlink"/> to remove from the <see cref="WorksheetHyperlinkCollection"/>.</param>
        /// <returns>True or False depending on whether the <see cref="WorksheetHyperlink"/> was successfully removed.</returns>
        public bool Remove(WorksheetHyperlink hyperlink)
        {
            // The hyperlink is found by reference. One not in the collection returns false and
            // records nothing.
            var index = _hyperlinks.IndexOf(hyperlink);
            if (index < 0)
                return false;

            this.RemoveAtHelper(index);
            return true;
        }

        /// <summary>
        /// Removes the <see cref="WorksheetHyperlink"/> instance at the specified index.
        /// </summary>
        /// <param name="index">Indicates the index of the hyperlink to remove.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para>
        /// If the <paramref name="index"/> parameter is less than 0 or greater than or equal to the number of hyperlinks in the collection.
        /// </para>
        /// </exception>
        public void RemoveAt(int index)
        {
            if (index < 0 || this.Count <= index)
                throw Utilities.CreateArgumentOutOfRangeException("index", index,
                    Utilities.GetString("LE_ArgumentOutOfRangeException_CollectionIndex"));
            this.RemoveAtHelper(index);
        }

        internal void OnAfterShiftOperationEnded()
        {
            // Replaces each region object with one built from the snapshot. This relies on
            // PerformShift having left every snapshot equal to the current address.
            foreach (var hyperlink in this)
                hyperlink.RestoreSourceRegionAddress(_worksheet, hyperlink.SourceRegionAddressSnapshot);
        }

        internal void PerformShift(CellShiftOperation shiftOperation, ICellShiftOperationOverride operationOverride)
        {
            List<Tuple<WorksheetHyperlink, int, WorksheetRegionAddress>> deleted = null;
            List<Tuple<WorksheetHyperlink, WorksheetRegionAddress>> modified = null;

            WorksheetRegionAddress address;
            for (var i = 0; i < _hyperlinks.Count; i++)
            {
                var hyperlink = _hyperlinks[i];
                // Taken for every hyperlink, even in an undo shift, so OnAfterShiftOperationEnded
                // has an address for each.
                hyperlink.SnapshotSourceRegionAddress();

                if (operationOverride == null || !operationOverride.IsUndoOperation)
                {
                    address = hyperlink.SourceRegionAddressSnapshot;
                    // The address is a copy, so the snapshot keeps the pre-shift address until
                    // SetNewSourceRegionAddress.
                    var result = shiftOperation.ShiftRegionAddress(ref address, false);
                    if (result.DidShift)
                    {
                        // The list is evaluated before deleted.Count, so the count excludes this
                        // entry. Added to i, which has dropped once for each earlier removal, it
                        // gives the hyperlink's index before the shift. E.g. with four hyperlinks,
                        // removing those at 1 and 2 records 1 and then 2, so reinserting them in
                        // list order restores both places.
                        if (result.IsDeleted)
                        {
                            (deleted        ?? (deleted        = new List<Tuple<WorksheetHyperlink, int, WorksheetRegionAddress>>())).Add(Tuple.Create(hyperlink, i + deleted.Count, hyperlink.SourceRegionAddressSnapshot));
                            // Removed directly rather than through RemoveAtHelper, so no
                            // per-hyperlink undo unit is made; the single shift unit below covers
                            // it. SetWorksheet drops the region, while the snapshot keeps the
                            // pre-shift address.
                            _hyperlinks.RemoveAt(i);
                            hyperlink.SetWorksheet(null, true, true);

                            // decrement our index so we don't skip over a hyperlink
                            --i;
                        }
                        else
                        {
                            (modified       ?? (modified       = new List<Tuple<WorksheetHyperlink, WorksheetRegionAddress>>())).Add(Tuple.Create(hyperlink, hyperlink.SourceRegionAddressSnapshot));
                            // The tuple above took the pre-shift address; this sets both the
                            // region and the snapshot to the shifted one.
                            hyperlink.SetNewSourceRegionAddress(address);
                        }
                    }
                }
            }

            // An undo shift operation is handled by the direct shift of the cells/regions.
            if (operationOverride != null && operationOverride.IsUndoOperation)
                return;

            // Undo units are forced on so the workbook's setting cannot suppress the shift's unit,
            // and the caller's setting is put back afterwards. A unit is recorded even when
            // nothing moved, and its undo then changes nothing.
            var preventUndoUnitCreation = _worksheet.Workbook.PreventUndoUnitCreation;
            _worksheet.Workbook.PreventUndoUnitCreation = false;
            var typedChangeInfo = (ChangeInfo<ShiftChangeContext, object>)_ChangeInfos[ShiftID];
            // A forward shift re-adds no hyperlink, so added is null.
            var context = new ShiftChangeContext(this, deleted, modified, null);

            typedChangeInfo.OnChange(context, null, null);
            _worksheet.Workbook.PreventUndoUnitCreation = preventUndoUnitCreation;
        }

        #endregion Public Methods

        #region Internal Methods

        internal void RemoveAtHelper(int index, bool removeHyperlinkStyle = true)
        {
            // Throws ArgumentOutOfRangeException for a bad index; RemoveAt checks first so it can
            // give its own message.
            var item = _hyperlinks[index];

            var changeInfo = _ChangeInfos[RemoveID];
            // The index is the position before removal, which UndoRemove inserts at.
            var context = new CollectionChangeContext(this, item, index);

            var undoEntity = changeInfo.OnBeforeChange(_worksheet.Workbook, _worksheet, changeInfo.Name);

            _hyperlinks.RemoveAt(index);
            // Must come before SetWorksheet, which clears the region this snapshot reads.
            item.SnapshotSourceRegionAddress();
            item.SetWorksheet(null, removeHyperlinkStyle, true);

            changeInfo.OnChangeProcessed(context, item, null);

            if (undoEntity != null)
                changeInfo.OnAfterChange(_worksheet.Workbook, undoEntity);
        }

        #endregion Internal Methods

        #region CollectionChangeContext

        /// <summary>
        /// A struct captured by value in the undo closure, so its index and hyperlink are fixed at
        /// the time of the change.
        /// </summary>
        private struct CollectionChangeContext : IChangeInfoContext, IWorkbookProvider, IWorksheetProvider
        {
            internal readonly int _index;
            internal readonly WorksheetHyperlinkCollection _collection;
            internal readonly WorksheetHyperlink _hyperlink;

            internal CollectionChangeContext(WorksheetHyperlinkCollection collection, WorksheetHyperlink hyperlink, int index)
            {
                _collection = collection;
                _hyperlink = hyperlink;
                _index = index;
            }

            #region IChangeInfoContext Members

            public Workbook Workbook
            {
                get { return _collection._worksheet.Workbook; }
            }

            public Worksheet Worksheet
            {
                get { return _collection._worksheet; }
            }

            public object Source
            {
                get { return _collection._worksheet; }
            }

            #endregion IChangeInfoContext Members
        }

        #endregion CollectionChangeContext

        #region ShiftChangeContext

        /// <summary>
        /// Undoing a shift records another shift unit with the roles swapped, so undo and redo
        /// alternate. Reinserted hyperlinks become ones to remove, removed ones become ones to
        /// reinsert, and each modified address swaps with the current one.
        /// </summary>
        private struct ShiftChangeContext : IChangeInfoContext, IWorkbookProvider, IWorksheetProvider
        {
            internal readonly WorksheetHyperlinkCollection _collection;
            // the tuple indicates the hyperlink, its index and its old address
            internal readonly Tuple<WorksheetHyperlink, int, WorksheetRegionAddress>[] _deleted;

            // the tuple indicates the hyperlink and its previous address
            internal readonly Tuple<WorksheetHyperlink, WorksheetRegionAddress>[] _modified;

            // the hyperlinks that were re-added and are removed again on undo
            internal readonly WorksheetHyperlink[] _added;

            internal ShiftChangeContext(
                WorksheetHyperlinkCollection collection, 
                List<Tuple<WorksheetHyperlink, int, WorksheetRegionAddress>> deleted, 
                List<Tuple<WorksheetHyperlink, WorksheetRegionAddress>> modified,
                List<WorksheetHyperlink> added)
            {
                _collection = collection;
                // Copied to arrays so later changes to the caller's lists do not reach the undo.
                _deleted = deleted != null ? deleted.ToArray() : null;
                _modified = modified != null ? modified.ToArray() : null;
                _added = added != null ? added.ToArray() : null;
            }

            internal void Undo()
            {
                var worksheet = this.Worksheet;
                if (worksheet == null)
                    return;

                var preventUndoUnitCreation = this.Workbook.PreventUndoUnitCreation;
                // Forced off as in PerformShift, so that this undo records its own redo unit.
                this.Workbook.PreventUndoUnitCreation = false;
                var deleted = _deleted != null ? new List<WorksheetHyperlink>(_deleted.Length) : null;
                var added = _added != null ? new List<Tuple<WorksheetHyperlink,int, WorksheetRegionAddress>>(_added.Length) : null;
                var modified = _modified != null ? new List<Tuple<WorksheetHyperlink, WorksheetRegionAddress>>(_modified.Length) : null;

                if (_added != null)
                {
                    foreach (var hyperlink in _added)
                    {
                        // Looked up by reference; a hyperlink no longer in the collection is
                        // skipped.
                        var index = _collection._hyperlinks.IndexOf(hyperlink);

                        if (index >= 0)
                        {
                            _collection._hyperlinks.RemoveAt(index);
                            hyperlink.SnapshotSourceRegionAddress();
                            hyperlink.SetWorksheet(null, true, true);
                            // As in PerformShift, adding the number already removed turns the
                            // current index back into the position before this undo. This holds
                            // for entries in ascending position order, which is the order the
                            // previous undo reinserted them in.
                            added.Add(Tuple.Create(hyperlink, index + added.Count, hyperlink.SourceRegionAddressSnapshot));
                        }
                    }
                }

                if (_deleted != null)
                {
                    foreach (var removed in _deleted)
                    {
                        var hyperlink = removed.Item1;

                        // Entries are in ascending original index, so each insert lands where the
                        // hyperlink was. Throws ArgumentOutOfRangeException if the index is past
                        // the end.
                        _collection._hyperlinks.Insert(removed.Item2, hyperlink);
                        hyperlink.RestoreSourceRegionAddress(this.Worksheet, removed.Item3);
                        // The region was just restored, so SetWorksheet is told not to touch it.
                        hyperlink.SetWorksheet(_collection._worksheet, true, false);
                        deleted.Add(hyperlink);
                    }
                }

                if (_modified != null)
                {
                    foreach (var modification in _modified)
                    {
                        var hyperlink = modification.Item1;
                        // The current snapshot equals the shifted address, so it is kept for the
                        // redo before the old address is put back.
                        var result = hyperlink.SourceRegionAddressSnapshot;
                        hyperlink.RestoreSourceRegionAddress(this.Worksheet, modification.Item2);
                        modified.Add(Tuple.Create(hyperlink, result));
                    }
                }

                var changeInfo = (ChangeInfo<ShiftChangeContext, object>)WorksheetHyperlinkCollection._ChangeInfos[ShiftID];
                // added goes in the deleted slot and deleted in the added slot, so the recorded
                // unit reverses this undo.
                var context = new ShiftChangeContext(_collection, added, modified, deleted);

                changeInfo.OnChange(context, null, null);
                this.Workbook.PreventUndoUnitCreation = preventUndoUnitCreation;
            }

            #region IChangeInfoContext Members

            public Workbook Workbook
            {
                get { return _collection._worksheet.Workbook; }
            }

            public Worksheet Worksheet
            {
                get { return _collection._worksheet; }
            }

            public object Source
            {
                get { return _collection._worksheet; }
            }

            #endregion IChangeInfoContext Members
        }

        #endregion ShiftChangeContext
    }
}
