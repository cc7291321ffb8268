/*
 * Tests WorksheetImage: placing it by bounds in twips, either fitted to the picture's shape or
 * taken as given, and refusing a null image.
 */
using System;
using System.Drawing;
using Infragistics.Documents.Excel;
using Xunit;

public class WorksheetImageTests
{
    [Fact]
    public void SetBoundsInTwipsKeepsTheAspectRatioCentredOrTakesTheBoundsAsGiven()
    {
        var worksheet = new Workbook().Worksheets.Add("Sheet1");
        using (var bitmap = new Bitmap(100, 200))
        {
            var image = new WorksheetImage(bitmap);

            image.SetBoundsInTwips(worksheet, new Rectangle(100, 100, 1000, 1000), true);
            // The 100x200 bitmap is half as wide as it is tall, so in a 1000 square it becomes 500
            // wide and is centred: x = 100 + (1000 - 500) / 2 = 350.
            Assert.Equal(new Rectangle(350, 100, 500, 1000), image.GetBoundsInTwips());
            Assert.Same(worksheet, image.Worksheet);

            image.SetBoundsInTwips(worksheet, new Rectangle(100, 100, 100, 1000), true);
            // In a box 100 wide the height is 200, and it is centred down: y = 100 + (1000 - 200)
            // / 2 = 500.
            Assert.Equal(new Rectangle(100, 500, 100, 200), image.GetBoundsInTwips());

            image.SetBoundsInTwips(worksheet, new Rectangle(100, 100, 1000, 1000), false);
            Assert.Equal(new Rectangle(100, 100, 1000, 1000), image.GetBoundsInTwips());
        }
    }

    [Fact]
    public void ANullImageIsRefused()
    {
        var ex = Assert.Throws<ArgumentNullException>(() => new WorksheetImage(null));
        Assert.Equal("image", ex.ParamName);
        Assert.StartsWith("The image cannot be null.", ex.Message);
    }
}
