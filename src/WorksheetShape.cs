using System.Drawing;
using System.Drawing.Imaging;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Abstract base class for a shape placed on a <see cref="Worksheet"/>.
    /// </summary>
    public abstract class WorksheetShape
    {
        #region Member Variables

        /// <summary>
        /// Stays an empty rectangle at 0,0 until SetBoundsInTwips runs.
        /// </summary>
        private Rectangle _bounds;
        private Worksheet _worksheet;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// With only internal constructors, only types in this assembly can derive from the shape.
        /// </summary>
        internal WorksheetShape() { }

        internal WorksheetShape(bool initializeDefaults) { }

        #endregion Constructors

        #region Internal Members

        /// <summary>
        /// Lets callers branch on the concrete shape without type checks; the argument may be left
        /// out, giving default(TArg).
        /// </summary>
        internal abstract TResult Accept<TArg, TResult>(IWorksheetShapeVisitor<TArg, TResult> visitor, TArg argument = default(TArg));

        internal abstract bool HasFillAndOutlineInitially { get; }

        internal abstract ShapeType? Type2003 { get; }

        internal abstract Infragistics.Documents.OfficeOpenXml.Core.ST_ShapeType? Type2007 { get; }

        #endregion Internal Members

        #region Public Members

        /// <summary>
        /// Returns the worksheet to which the shape is anchored, or null if it is not placed yet.
        /// </summary>
        public Worksheet Worksheet
        {
            get { return _worksheet; }
        }

        /// <summary>
        /// Returns the bounds of the shape in twips, relative to the upper left corner of its worksheet.
        /// </summary>
        public Rectangle GetBoundsInTwips()
        {
            // Rectangle is a struct, so callers get a copy and cannot change the shape's bounds
            // through it.
            return _bounds;
        }

        /// <summary>
        /// Sets the shape bounds in twips and anchors the shape to the specified worksheet, moving it off any other.
        /// </summary>
        public void SetBoundsInTwips(Worksheet worksheet, Rectangle bounds, PositioningOptions options)
        {
            _worksheet = worksheet;
            // Stored by value, so later changes to the caller's rectangle do not reach the shape.
            _bounds = bounds;
        }

        #endregion Public Members
    }

    /// <summary>
    /// Options for controlling the interpretation of new shape bounds.
    /// </summary>
    public enum PositioningOptions
    {
        /// <summary>
        /// The bounds are used as given.
        /// </summary>
        None
    }

    internal enum ShapeType
    {
        PictureFrame = 75
    }

    internal interface IWorksheetImage
    {
        Image Image { get; set; }
        ImageFormat PreferredFormat { get; set; }
    }

    internal interface IWorksheetShapeVisitor<TArg, TResult>
    {
        TResult VisitWorksheetImage(WorksheetImage shape, TArg argument);
    }
}

namespace Infragistics.Documents.OfficeOpenXml.Core
{
    internal enum ST_ShapeType
    {
        rect
    }
}
