using System;
using System.Text;
using IxdaVik.lanbeZa.Printer.Receipt;
using Xunit;

namespace IxdaVik.lanbeZa.Printer.Tests
{
    public class LineTests
    {
        static LineTests()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        static Line LineOf(params Cell[] cells)
        {
            var line = new Line();
            foreach (var cell in cells)
                line.Cells.Add(cell);
            return line;
        }

        [Fact]
        public void EveryLineTakesExactlyLineCharsColumns()
        {
            // A cell longer than its width is cut to it.
            Assert.Equal("Bulgo     x2" + Environment.NewLine, LineOf(
                new Cell { SizeType = SizeType.Absolute, Width = 5, Value = "Bulgogi" },
                new Cell { SizeType = SizeType.Absolute, Width = 7, Value = "x2", Alignment = ContentAlignment.Right }).ToPrint(12));

            // An absolute width of 3.2 takes 4 columns.
            Assert.Equal("No  Item    " + Environment.NewLine, LineOf(
                new Cell { SizeType = SizeType.Absolute, Width = 3.2f, Value = "No" },
                new Cell { Value = "Item" }).ToPrint(12));

            // Percent cells share what the absolute cells leave.
            Assert.Equal("Qty A   B   " + Environment.NewLine, LineOf(
                new Cell { SizeType = SizeType.Absolute, Width = 4, Value = "Qty" },
                new Cell { SizeType = SizeType.Percent, Width = 50, Value = "A" },
                new Cell { SizeType = SizeType.Percent, Width = 50, Value = "B" }).ToPrint(12));

            // An odd leftover puts the extra column on the right of a centred cell.
            Assert.Equal("    abc     " + Environment.NewLine, Line.CreateTextSingleLine("abc").ToPrint(12));

            // A centred Hangul text cut to its width keeps to it.
            Assert.Equal("김치x       " + Environment.NewLine, LineOf(
                new Cell { SizeType = SizeType.Absolute, Width = 4, Value = "김치찌개", Alignment = ContentAlignment.Center },
                new Cell { Value = "x" }).ToPrint(12));

            // Three auto cells that fit stay on one line.
            Assert.Equal("Bulgogi     2  9,000" + Environment.NewLine, LineOf(
                new Cell { Value = "Bulgogi" },
                new Cell { Value = "2", Alignment = ContentAlignment.Right },
                new Cell { Value = "9,000", Alignment = ContentAlignment.Right }).ToPrint(20));

            // A Hangul character takes two columns, and a double-wide line has half as many.
            Assert.Equal("김치찌개  " + Environment.NewLine, Line.CreateTextSingleLine("김치찌개", ContentAlignment.Left).ToPrint(10));
            Assert.Equal("Receipt" + Environment.NewLine, Line.CreateTextSingleLine("Receipt #1", ContentAlignment.Left, StringFormat.DoubleWide).ToPrint(14));
        }
    }
}
