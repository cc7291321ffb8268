using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Class wrapping a bitmap image, which can be added to a <see cref="WorksheetShape"/> collection.
    /// </summary>
	public class WorksheetImage : WorksheetShape, IWorksheetImage
	{
		#region Private Members

		private Image image;
        private ImageFormat preferredFormat;

		#endregion //Private Members

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		internal WorksheetImage() { }

        /// <summary>
        /// Creates a new instance with the internal ID property set to default values.
        /// </summary>
        /// <param name="initializeDefaults">true to initialize the internal ID property to default values; otherwise, false to leave the internal ID value unset. A value of false is used when defining the structure in a manner that doesn't exist in Excel, but which needs to be able to be converted into one, which requires the shape ID to be unique.</param>
        internal WorksheetImage(bool initializeDefaults) : base(initializeDefaults) { }

        /// <summary>
        /// Creates a new instance for the specified image.
        /// </summary>
        /// <param name="image">Image to be positioned</param>
        /// <seealso cref="Image"/>
        /// <exception cref="ArgumentNullException">
        /// If the <paramref name="image"/> parameter is null.
        /// </exception>
        public WorksheetImage(Image image)
		{
			// Checked before assignment, so an instance built through this constructor always
			// starts with an image.
			if ( null == image )
				throw new ArgumentNullException("image", Utilities.GetString("LE_ArgumentNullException_Image"));

			this.image = image;
		}		
		#endregion //Constructors

        #region Private Members

        /// <summary>
        /// Routes through the public property, so both access paths share the same field.
        /// </summary>
        Image IWorksheetImage.Image { get { return this.Image; } set { this.Image = value; } }
        /// <summary>
        /// The preferred format is stored only here and is reachable only through the interface.
        /// </summary>
        ImageFormat IWorksheetImage.PreferredFormat { get { return preferredFormat; } set { preferredFormat = value; } }
        #endregion //Private Members

        #region Base class overrides

        /// <summary>
        /// Double dispatch: the visitor receives this object typed as an image.
        /// </summary>
        internal override TResult Accept<TArg, TResult>(IWorksheetShapeVisitor<TArg, TResult> visitor, TArg argument = default(TArg))
        {
            return visitor.VisitWorksheetImage(this, argument);
        }

		/// <summary>
		/// Images start without a default fill or outline, unlike shapes that report true.
		/// </summary>
		internal override bool HasFillAndOutlineInitially
		{
			get { return false; }
		}

        internal override ShapeType? Type2003 { get { return ShapeType.PictureFrame; } }

        /// <summary>
        /// No 2007 shape type is supplied for images.
        /// </summary>
        internal override Infragistics.Documents.OfficeOpenXml.Core.ST_ShapeType? Type2007
        {
            get { return null; }
        }

        /// <summary>
        /// Sets the shape bounds and anchors it appropriately to the specified worksheet.
        /// </summary>
        /// <param name="worksheet">The worksheet to which the shape is anchored.</param>
        /// <param name="bounds">The new bounds for the shape in twips.</param>
        /// <param name="maintainAspectRatio">True to keep the new shape proportional to the current image size.</param>
        /// <remarks>
        /// <para class="body">
        /// The new shape bounds are specified relative to the upper left corner of 
        /// the specified worksheet.
        /// </para>
        /// <para class="body">
        /// Note, if the worksheet is not in the same workbook as the shape is currently anchored, then the shape will be moved to the new worksheet.
        /// </para>
        /// <para class="body">
        /// Since there are 20 twips in a point and the width of the worksheet columns
        /// typically have a default width of 64 pixels expressed in points, then the 
        /// standard 96-DPI resolution when 1 point is equal to 1 screen pixel, the 
        /// conversion is as follows:
        /// </para>
        /// <code>
        /// Rectangle bounds = new Rectangle( x, y, width, height,);
        /// shape.SetBoundsInTwips( worksheet, PointsToTwipsHelper.Convert( bounds ), true );
        /// </code>
        /// </remarks>
        public void SetBoundsInTwips(Worksheet worksheet, Rectangle bounds, bool maintainAspectRatio)
        {
            // Delegates with no positioning options.
            this.SetBoundsInTwips(worksheet, bounds, maintainAspectRatio, PositioningOptions.None);
        }

        /// <summary>
        /// Sets the shape bounds and anchors it appropriately to the specified worksheet.
        /// </summary>
        /// <param name="worksheet">The worksheet to which the shape is anchored.</param>
        /// <param name="bounds">The new bounds for the shape in twips.</param>
        /// <param name="maintainAspectRatio">True to keep the new shape proportional to the current image size.</param>
        /// <param name="options">Options for controlling the interpretation of the new bounds.</param>
        /// <remarks>
        /// <para class="body">
        /// The new shape bounds are specified relative to the upper left corner of 
        /// the specified worksheet.
        /// </para>
        /// <para class="body">
        /// Note, if the worksheet is not in the same workbook as the shape is currently anchored, then the shape will be moved to the new worksheet.
        /// </para>
        /// <para class="body">
        /// Since there are 20 twips in a point and the width of the worksheet columns
        /// typically have a default width of 64 pixels expressed in points, the conversion 
        /// from points to twips would be a factor of 20 * (96 / 72) if the screen DPI was 
        /// 96 dots-per-inch and the PrinterDpi was 72 dots-per-inch.
        /// </para>
        /// <code>
        /// Rectangle bounds = new Rectangle( x, y, width, height,);
        /// shape.SetBoundsInTwips( worksheet, PointsToTwipsHelper.Convert( bounds ), true );
        /// </code>
        /// </remarks>
        public void SetBoundsInTwips(Worksheet worksheet, Rectangle bounds, bool maintainAspectRatio, PositioningOptions options)
        {
            // Without aspect ratio, the bounds go through unchanged and the image size is never
            // read.
            if (!maintainAspectRatio)
            {
                base.SetBoundsInTwips(worksheet, bounds, options);
                return;
            }

            // Ratio is height over width, computed in float so integer image sizes are not
            // truncated. For example, a 200x100 image gives 0.5.
            float imageAspectRatio = (float)image.Height / image.Width; // Determine aspect ratio
            // Candidate that fills the full bounds height. With the 0.5 ratio and 1000x1000
            // bounds, this gives a width of 2000.
            Size newWidth = new Size((int)(bounds.Height / imageAspectRatio), bounds.Height);
            // Candidate that fills the full bounds width. With the same numbers, this gives
            // 1000x500.
            Size newHeight = new Size(bounds.Width, (int)(bounds.Width * imageAspectRatio));

            Size useSize;
            // The full-height candidate is used only if it fits the bounds width, with ties going
            // to it. Otherwise the full-width candidate is used. In the example, 2000 is wider
            // than 1000, so 1000x500 is chosen.
            if (newWidth.Width <= bounds.Width)
                useSize = newWidth;
            else
                useSize = newHeight;

            // Now set the bounds
            Point point = new Point(bounds.X + (bounds.Width - useSize.Width) / 2, bounds.Y + (bounds.Height - useSize.Height) / 2);
            // The chosen size is centered in the requested bounds. Integer division rounds toward
            // zero, so an odd leftover places the shape one twip toward the upper left. In the
            // example, the top edge moves down by 250.
            base.SetBoundsInTwips(worksheet, new Rectangle(point, useSize), options);
        }			
        #endregion //Base class overrides

        #region Public Properties

        /// <summary>
        /// Gets/sets the bitmap image.
        /// </summary>
        public Image Image
        {
            get { return this.image; }
            internal set { this.image = value; }
        }
		#endregion //Public Properties
	}
}
