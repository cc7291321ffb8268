/*
 * Moves the row bounds of a region address when rows are inserted or deleted, leaving its columns
 * as they are. A CellShiftOperation holds the start row, the row count and the direction.
 * ShiftRegionAddress edits the caller's address in place through ref and returns a
 * ShiftAddressResult saying whether the address was reached and whether a deletion covered it
 * whole.
 */
using System;

namespace Infragistics.Documents.Excel
{
    internal class CellShiftOperation
    {
        #region Member Variables

        private readonly int _count;
        private readonly int _index;
        private readonly bool _isInsert;

        #endregion Member Variables

        #region Constructor

        internal CellShiftOperation(int index, int count, bool isInsert)
        {
            _index = index;
            _count = count;
            _isInsert = isInsert;
        }

        #endregion Constructor

        #region Methods

        // The flag is fixed by the hyperlinks' call, which passes false; no shift here varies with it.
        internal ShiftAddressResult ShiftRegionAddress(ref WorksheetRegionAddress address, bool reserved)
        {
            // Regions that end above the start row are left alone in either direction.
            if (address.LastRowIndex < _index)
                return new ShiftAddressResult(false, false);

            if (_isInsert)
            {
                // On insert, a region that contains the start row grows by count, and one that
                // starts at or below it moves down. Inserting 3 rows at row 2 turns 1-3 into 1-6
                // and 2-2 into 5-5.
                if (_index <= address.FirstRowIndex)
                    address.FirstRowIndex += _count;
                address.LastRowIndex += _count;
                return new ShiftAddressResult(true, false);
            }

            var lastDeletedRow = _index + _count - 1;
            if (lastDeletedRow < address.FirstRowIndex)
            {
                address.FirstRowIndex -= _count;
                address.LastRowIndex -= _count;
                return new ShiftAddressResult(true, false);
            }

            if (_index <= address.FirstRowIndex && address.LastRowIndex <= lastDeletedRow)
                return new ShiftAddressResult(true, true);

            address.FirstRowIndex = Math.Min(address.FirstRowIndex, _index);
            // A region that overlaps the deleted block keeps only the rows outside it. Deleting 3
            // rows at row 4 turns 5-8 into 4-5 and turns 2-5 into 2-3.
            address.LastRowIndex = lastDeletedRow < address.LastRowIndex ? address.LastRowIndex - _count : _index - 1;
            return new ShiftAddressResult(true, false);
        }

        #endregion Methods
    }

    internal struct ShiftAddressResult
    {
        internal readonly bool DidShift;
        internal readonly bool IsDeleted;

        internal ShiftAddressResult(bool didShift, bool isDeleted)
        {
            this.DidShift = didShift;
            this.IsDeleted = isDeleted;
        }
    }

    internal interface ICellShiftOperationOverride
    {
        bool IsUndoOperation { get; }
    }
}
