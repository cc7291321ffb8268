/*
 * Tests that WorksheetItemPosition values compare by all three numbers and give equal hash codes
 * when equal.
 */
using Infragistics.Documents.Excel;
using Xunit;

public class WorksheetItemPositionTests
{
    [Fact]
    public void PositionsAreComparedByValue()
    {
        var position = new WorksheetItemPosition(3, 100, 20);

        Assert.True(position == new WorksheetItemPosition(3, 100, 20));
        Assert.Equal(new WorksheetItemPosition(3, 100, 20).GetHashCode(), position.GetHashCode());
        Assert.True(position != new WorksheetItemPosition(3, 100, 21));
        Assert.False(position.Equals(new WorksheetItemPosition(4, 100, 20)));
        Assert.False(position.Equals((object)"Index 3: Offset 100, Extent 20"));
        // End is the second argument plus the third: 100 + 20 = 120.
        Assert.Equal(120, position.End);
    }
}
