/*
 * Holds a fixed position of a worksheet item as an index, a 64-bit offset and an extent, with
 * value equality over all three fields and a derived End.
 */
using System;

namespace Infragistics.Documents.Excel
{
	internal struct WorksheetItemPosition : IEquatable<WorksheetItemPosition>
    {
        private readonly int _extent;
        private readonly int _index;
        private readonly long _offset;

        public WorksheetItemPosition(int index, long offset, int extent)
        {
            _index = index;
            _extent = extent;
            _offset = offset;
        }

        #region Object overrides

        public override bool Equals(object obj)
        {
            return obj is WorksheetItemPosition && Equals((WorksheetItemPosition)obj);
        }

        public override int GetHashCode()
        {
            // Addition binds tighter than XOR, so this is (index + extent) XOR the offset's hash;
            // index 2, extent 3, offset 10 gives 5 ^ 10 = 15.
            return _index + _extent.GetHashCode() ^ _offset.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Index {0}: Offset {1}, Extent {2}",
                Index, Offset, Extent);
        }

        public static bool operator ==(WorksheetItemPosition d1, WorksheetItemPosition d2)
        {
            return d1.Equals(d2);
        }

        public static bool operator !=(WorksheetItemPosition d1, WorksheetItemPosition d2)
        {
            // Parsed as (d1 == d2) == false, so it is the plain negation of equality.
            return d1 == d2 == false;
        }
        #endregion //Object overrides

        #region Properties

        internal long End
        {
            // The extent is widened to long before adding, so offset 100 with extent 20 yields
            // 120.
            get { return _offset + _extent; }
        }

		public int Extent
		{
			get { return _extent; }
		}

		public int Index
		{
			get { return _index; }
		}

		public long Offset
		{
			get { return _offset; }
		}
        #endregion //Properties

        #region IEquatable Members
        public bool Equals(WorksheetItemPosition other)
        {
            return other._index == _index && other._offset == _offset && other._extent == _extent;
        }
        #endregion //IEquatable Members
    }
}
