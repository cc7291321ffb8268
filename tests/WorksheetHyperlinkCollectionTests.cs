/*
 * Tests a worksheet's hyperlink collection. They cover adding, inserting, indexing, removing and
 * clearing links, how row deletes and inserts move or drop their source regions, undo and redo
 * through UndoHistoryOwner, and refusal of bad indexes, null links and links tied to another
 * worksheet.
 */
using System;
using System.Linq;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Stubs;
using Xunit;

public class WorksheetHyperlinkCollectionTests
{
    private readonly Worksheet _worksheet = new Workbook().Worksheets.Add("Sheet1");

    private WorksheetHyperlink AddLink(int firstRow, int lastRow)
    {
        // Each link spans columns 0-1, so its SourceCell is null, and its target names its first
        // row so Describe can tell links apart after a shift.
        var hyperlink = new WorksheetHyperlink(new WorksheetRegion(_worksheet, firstRow, 0, lastRow, 1), "#" + firstRow);
        _worksheet.Hyperlinks.Add(hyperlink);
        return hyperlink;
    }

    private string Describe()
    {
        // Lists the links in collection order as "target:first-last", for example "#5:2-3".
        return string.Join(" ", _worksheet.Hyperlinks.Select(h => h.Target + ":" + h.SourceRegion.FirstRow + "-" + h.SourceRegion.LastRow));
    }

    [Fact]
    public void HyperlinksAreAddedInsertedFoundRemovedAndCleared()
    {
        var a = new WorksheetHyperlink(_worksheet.GetCell(1, 2), "a");
        var b = new WorksheetHyperlink(new WorksheetRegion(_worksheet, 3, 0, 4, 1), "b");
        var c = new WorksheetHyperlink(_worksheet.GetCell(5, 0), "c");

        _worksheet.Hyperlinks.Add(a);
        _worksheet.Hyperlinks.Add(c);
        _worksheet.Hyperlinks.Insert(1, b);
        Assert.Equal(new[] { a, b, c }, _worksheet.Hyperlinks.ToArray());
        Assert.Same(b, _worksheet.Hyperlinks[1]);
        Assert.Same(_worksheet, a.Worksheet);
        Assert.Equal(2, a.SourceCell.ColumnIndex);
        Assert.Null(b.SourceCell);

        Assert.True(_worksheet.Hyperlinks.Remove(a));
        // Removing a link that is already gone returns false instead of throwing.
        Assert.False(_worksheet.Hyperlinks.Remove(a));
        Assert.Null(a.Worksheet);
        // The collection is b, c at this point, so index 1 removes c.
        _worksheet.Hyperlinks.RemoveAt(1);
        Assert.Equal(new[] { b }, _worksheet.Hyperlinks.ToArray());

        _worksheet.Hyperlinks.Add(a);
        // Re-adding a removed link rebuilds its source region, so the cell reads row 1 again.
        Assert.Equal(1, a.SourceCell.RowIndex);
        _worksheet.Hyperlinks.Clear();
        Assert.Empty(_worksheet.Hyperlinks);
        Assert.Null(b.Worksheet);
    }

    [Fact]
    public void DeletingRowsDeletesShrinksAndMovesHyperlinks()
    {
        var above = AddLink(0, 3);
        var inside = AddLink(4, 5);
        AddLink(2, 5);
        AddLink(5, 8);
        AddLink(1, 9);
        AddLink(10, 10);

        _worksheet.DeleteRows(4, 3);

        // Deleting rows 4-6 leaves 0-3 as it is, drops 4-5, trims 2-5 to 2-3 and 5-8 to 4-5,
        // shrinks 1-9 to 1-6 and moves 10 up by 3 to 7.
        Assert.Equal("#0:0-3 #2:2-3 #5:4-5 #1:1-6 #10:7-7", Describe());
        Assert.Null(inside.Worksheet);
        Assert.Null(inside.SourceRegion);
        Assert.Same(_worksheet, above.SourceRegion.Worksheet);
    }

    [Fact]
    public void InsertingRowsMovesAndGrowsHyperlinks()
    {
        AddLink(0, 1);
        AddLink(1, 3);
        AddLink(2, 2);

        _worksheet.InsertRows(2, 3);

        // Only 1-3 contains row 2, so it grows to 1-6; 2-2 starts at the insert row, so it moves
        // to 5-5.
        Assert.Equal("#0:0-1 #1:1-6 #2:5-5", Describe());
    }

    [Fact]
    public void TheOwnerUndoesAndRedoesAddRemoveClearAndRowShifts()
    {
        var owner = new UndoHistoryOwner();
        _worksheet.Workbook.Owner = owner;
        AddLink(1, 1);
        AddLink(3, 3);
        var last = AddLink(5, 6);
        owner.Undo();
        Assert.Equal("#1:1-1 #3:3-3", Describe());
        Assert.Null(last.Worksheet);
        owner.Redo();
        Assert.Equal("#1:1-1 #3:3-3 #5:5-6", Describe());

        _worksheet.Hyperlinks.RemoveAt(1);
        owner.Undo();
        Assert.Equal("#1:1-1 #3:3-3 #5:5-6", Describe());

        _worksheet.Hyperlinks.Clear();
        owner.Undo();
        Assert.Equal("#1:1-1 #3:3-3 #5:5-6", Describe());
        owner.Redo();
        Assert.Equal("", Describe());
        owner.Undo();

        _worksheet.DeleteRows(1, 3);
        // Rows 1-3 cover both 1-1 and 3-3, so only the 5-6 link is left, moved up by 3.
        Assert.Equal("#5:2-3", Describe());
        // One undo restores both dropped links and the moved one, so the whole shift is undone as
        // a single step.
        owner.Undo();
        Assert.Equal("#1:1-1 #3:3-3 #5:5-6", Describe());
        owner.Redo();
        Assert.Equal("#5:2-3", Describe());
        owner.Undo();
        Assert.Equal("#1:1-1 #3:3-3 #5:5-6", Describe());
    }

    [Fact]
    public void TheCollectionRefusesBadIndexesAndHyperlinks()
    {
        var hyperlink = AddLink(1, 1);
        var message = "The index is outside the bounds of the collection.";

        Assert.StartsWith(message, Assert.Throws<ArgumentOutOfRangeException>(() => _worksheet.Hyperlinks[1]).Message);
        Assert.StartsWith(message, Assert.Throws<ArgumentOutOfRangeException>(() => _worksheet.Hyperlinks[-1]).Message);
        // With one link, inserting at index 1 would append, but index 2 is out of range.
        Assert.StartsWith(message, Assert.Throws<ArgumentOutOfRangeException>(() => _worksheet.Hyperlinks.Insert(2, new WorksheetHyperlink(_worksheet.GetCell(0, 0), "x"))).Message);
        Assert.StartsWith(message, Assert.Throws<ArgumentOutOfRangeException>(() => _worksheet.Hyperlinks.RemoveAt(1)).Message);

        Assert.Equal("hyperlink", Assert.Throws<ArgumentNullException>(() => _worksheet.Hyperlinks.Add(null)).ParamName);

        var other = _worksheet.Workbook.Worksheets.Add("Sheet2");
        // A link already held by one worksheet cannot be added to another.
        Assert.Throws<ArgumentException>(() => other.Hyperlinks.Add(hyperlink));
        Assert.Throws<ArgumentException>(() => _worksheet.Hyperlinks.Add(new WorksheetHyperlink(other.GetCell(0, 0), "x")));
        Assert.Throws<ArgumentException>(() => _worksheet.Hyperlinks.Add(new WorksheetHyperlink(new WorksheetRegion(other, 0, 0, 1, 1), "x")));
        // None of the refused calls changed the collection.
        Assert.Single(_worksheet.Hyperlinks);
    }
}
