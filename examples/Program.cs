/*
 * Builds a workbook with undo history, then prints the hyperlink list after each edit, undo and
 * redo to the console. It finishes by reading an out-of-range hyperlink and fitting a 200x100
 * image into a square twip rectangle, both with and without keeping the image's aspect ratio.
 * Print is the only helper and runs after each change.
 */
using System;
using System.Drawing;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Stubs;

internal static class Program
{
    private static void Main()
    {
        var workbook = new Workbook();
        var owner = new UndoHistoryOwner();
        // Undo and Redo are called on this owner rather than on the workbook, so it is attached
        // before any edit.
        workbook.Owner = owner;
        var worksheet = workbook.Worksheets.Add("Sheet1");

        worksheet.Hyperlinks.Add(new WorksheetHyperlink(worksheet.GetCell(2, 0), "https://example.com/a"));
        worksheet.Hyperlinks.Add(new WorksheetHyperlink(new WorksheetRegion(worksheet, 4, 1, 7, 2), "https://example.com/b"));
        worksheet.Hyperlinks.Add(new WorksheetHyperlink(worksheet.GetCell(10, 3), "https://example.com/c"));
        Print("Added three hyperlinks", worksheet);

        worksheet.DeleteRows(1, 4);
        Print("Deleted rows 1-4 (2 to 5 in Excel)", worksheet);
        owner.Undo();
        Print("Undo", worksheet);
        owner.Redo();
        Print("Redo", worksheet);
        // A second Undo after the Redo takes the sheet back before the deletion, so Clear acts on
        // the original three links.
        owner.Undo();
        Print("Undo", worksheet);

        worksheet.Hyperlinks.Clear();
        Print("Clear", worksheet);
        owner.Undo();
        Print("Undo", worksheet);

        try
        {
            // Only three hyperlinks exist, so index 5 is past the end and the catch prints the
            // exception message.
            Console.WriteLine(worksheet.Hyperlinks[5].Target);
        }
        catch (ArgumentOutOfRangeException ex)
        {
            Console.WriteLine("Hyperlinks[5] refused: " + ex.Message);
        }

        using (var bitmap = new Bitmap(200, 100))
        {
            var image = new WorksheetImage(bitmap);
            var square = new Rectangle(0, 0, 1000, 1000);
            image.SetBoundsInTwips(worksheet, square, true);
            Console.WriteLine("200x100 image in a 1000x1000 twip square, ratio kept: " + image.GetBoundsInTwips() + " on " + image.Worksheet.Name);
            // The last argument switches between keeping the image's aspect ratio and stretching
            // it to the full square.
            image.SetBoundsInTwips(worksheet, square, false);
            Console.WriteLine("200x100 image in a 1000x1000 twip square, stretched: " + image.GetBoundsInTwips());
        }
    }

    private static void Print(string title, Worksheet worksheet)
    {
        Console.WriteLine(title + ": " + worksheet.Hyperlinks.Count + " hyperlink(s)");
        // Each hyperlink prints its first and last row and column.
        foreach (var hyperlink in worksheet.Hyperlinks)
        {
            var region = hyperlink.SourceRegion;
            Console.WriteLine("  {0} from rows {1}-{2}, columns {3}-{4}", hyperlink.Target, region.FirstRow, region.LastRow, region.FirstColumn, region.LastColumn);
        }
    }
}
