/*
 * Builds one printable text row from cells and lays it out to a fixed number of columns. Factory
 * methods create common rows: cell-less cash-drawer and cut markers, left/right pairs, and single
 * aligned cells. ToPrint first sizes the cells, taking absolute widths as given and then sharing
 * the rest by percent or by auto-size padding, and SetAlignment then cuts or pads each text.
 * Widths are counted in KS C 5601 bytes, where a Hangul character takes two bytes and so two
 * columns, and GetTotalWidth turns such a column budget back into a character count for padding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IxdaVik.lanbeZa.Printer.Receipt
{
    public class Line
    {
        public Line()
        {
            // Cells has no setter, so rows are built by adding to this list; its order is the
            // print order from left to right.
            Cells = new List<Cell>();
        }

        /// <summary>
        /// 셀
        /// </summary>
        public IList<Cell> Cells { get; }
        /// <summary>
        /// 라인포멧
        /// </summary>
        public LineFormat LineFormat { get; set; }
        /// <summary>
        /// 문자 포멧
        /// </summary>
        public StringFormat StringFormat { get; set; }
        /// <summary>
        /// 캐쉬 드로저 열기
        /// </summary>
        public static Line CashDraw()
        {
            // With no cells, ToPrint returns only a newline for this row; only LineFormat sets it
            // apart from an empty row.
            return new Line()
            {
                LineFormat = LineFormat.CashDraw
            };
        }
        /// <summary>
        /// 단일라인 생성
        /// </summary>
        public static Line CreateTextSingleLine(string leftText, string rightText)
        {
            Line line = new Line();
            // Both cells keep the AutoSize default, so ToPrint splits the free columns between
            // them. For 42 columns with "Total" and "1,000", each gets 16 + 5 = 21 columns, and
            // the right-aligned text ends at the last column.
            line.Cells.Add(new Cell
            {
                Alignment = ContentAlignment.Left,
                Value = leftText
            });
            line.Cells.Add(new Cell
            {
                Alignment = ContentAlignment.Right,
                Value = rightText
            });
            return line;
        }
        /// <summary>
        /// 단일라인 생성
        /// </summary>
        public static Line CreateTextSingleLine(string text, char charactor = ' ')
        {
            Line line = new Line();
            line.Cells.Add(new Cell
            {
                Alignment = ContentAlignment.Center,
                BlankChar = charactor,
                Value = text
            });
            return line;

        }
        /// <summary>
        /// 단일라인 생성
        /// </summary>
        public static Line CreateTextSingleLine(object value, ContentAlignment contentAlignment, string format = "{0}", char charactor = ' ')
        {
            Line line = new Line();
            line.Cells.Add(new Cell
            {
                Alignment = contentAlignment,
                BlankChar = charactor,
                Value = value,
                Format = format
            });

            return line;
        }
        /// <summary>
        /// 단일라인 생성
        /// </summary>
        public static Line CreateTextSingleLine(object value, ContentAlignment contentAlignment, StringFormat stringFormat = StringFormat.Normal, string format = "{0}", char charactor = ' ')
        {
            // This is the only overload that sets StringFormat; a double-wide format halves the
            // columns the cell gets in SetAlignment.
            Line line = new Line
            {
                StringFormat = stringFormat
            };
            line.Cells.Add(new Cell
            {
                Alignment = contentAlignment,
                BlankChar = charactor,
                Value = value,
                Format = format
            });

            return line;
        }
        /// <summary>
        /// 단일라인 생성
        /// </summary>
        public static Line CreateTextSingleLine(string text, ContentAlignment contentAlignment, char charactor = ' ')
        {
            Line line = new Line();
            line.Cells.Add(new Cell
            {
                Alignment = contentAlignment,
                BlankChar = charactor,
                Format = "{0}",
                Value = text
            });
            return line;
        }
        /// <summary>
        /// 용지 자르기
        /// </summary>
        public static Line Cut()
        {
            return new Line()
            {
                LineFormat = LineFormat.Cut
            };
        }
        /// <summary>
        /// 출력 라인 
        /// </summary>
        /// <returns>메세지</returns>
        public string ToPrint(int lineChars)
        {
            var percentResizeable = Cells.Any(el => el.SizeType == SizeType.Percent);
            var autoResizable = Cells.Any(el => el.SizeType == SizeType.AutoSize);
            // Absolute widths are rounded up, so 7.2 counts as 8, the same Math.Ceiling used when
            // those cells are rendered.
            var absoluteTotal = Convert.ToInt32(Cells.Where(el => el.SizeType == SizeType.Absolute).Sum(el => Math.Ceiling(el.Width)));
            // These are the columns left for percent or auto-size cells; the value is negative
            // when absolute cells exceed the line.
            var remainder = lineChars - absoluteTotal;
            var autoSizeCells = Cells.Where(el => el.SizeType == SizeType.AutoSize).ToList();
            var percentSizeCells = Cells.Where(el => el.SizeType == SizeType.Percent).ToList();
            int[] autoSizes = new int[autoSizeCells.Count];
            int[] percentSizes = new int[percentSizeCells.Count];

            // The two modes cannot coexist, because each takes the whole remainder and the
            // rendering loop walks both size arrays with one index.
            if (percentResizeable && autoResizable)
                throw new InvalidOperationException("SizeType의 Percent와 AutoSize는 함께 사용할 수 없습니다.");

            #region 백분율 가짐 or 자동 사이즈를 가짐

            if (percentResizeable)
            {
                // Widths act as relative weights and need not sum to 100: on 42 columns, weights
                // 30 and 70 give 12.6 and 29.4, which are truncated to 12 and 29.
                var scale = percentSizeCells.Sum(el => el.Width);

                for (int i = 0; i < percentSizeCells.Count; i++)
                    percentSizes[i] = (int)(remainder / scale * percentSizeCells[i].Width);

                // Columns lost to truncation go to the first percent cell, so 12 and 29 become 13
                // and 29.
                while (percentSizes.Sum() != remainder)
                    percentSizes[0]++;
            }
            else if (autoResizable)
            {
                var calcOccupiedSpace = Encoding.GetEncoding("ks_c_5601-1987").GetBytes(autoSizeCells.Aggregate(string.Empty, (current, cell) => current + cell.Text)).Length;
                // Free columns, floored at zero, are split evenly with integer division, so 32
                // free columns across 3 cells give 10 each.
                var autoSized = (remainder - calcOccupiedSpace > 0 ? remainder - calcOccupiedSpace : 0) / autoSizeCells.Count;

                for (int i = 0; i < autoSizeCells.Count; i++)
                    autoSizes[i] = autoSized;

                // When there is free space and at most three cells, the first cell takes what the
                // division left over, so 10, 10, 10 becomes 12, 10, 10.
                if (remainder - calcOccupiedSpace > 0 && autoSizeCells.Count <= 3)
                    while ((autoSizes.Sum() + calcOccupiedSpace + absoluteTotal) < lineChars)
                        autoSizes[0]++;
                else
                    for (int i = 0; i < autoSizeCells.Count; i++)
                    {
                        // In the other case, each cell is grown until it fills the line together
                        // with the absolute cells: a 6-byte text with no absolute cells on 42
                        // columns gets 36 padding columns.
                        autoSizeCells[i].Alignment = ContentAlignment.Left;

                        //우측 공간이 부족헤지는 경우 줄바꿈이 일어난다, 이때 자동으로 왼쪽으로 정렬한다.
                        while ((autoSizes[i] + Encoding.GetEncoding("ks_c_5601-1987").GetBytes(autoSizeCells[i].Text).Length + absoluteTotal) < lineChars)
                            autoSizes[i]++;
                    }
            }

            #endregion

            string converted = string.Empty;
            // One counter indexes whichever of percentSizes or autoSizes is in use, and it
            // advances only on non-absolute cells.
            int ct = 0;

            foreach (var cell in Cells)
            {
                switch (cell.SizeType)
                {
                    case SizeType.Absolute:
                        converted += SetAlignment(cell.Text, cell.Alignment, (int)Math.Ceiling(cell.Width), cell.BlankChar);
                        break;
                    case SizeType.Percent:
                        converted += SetAlignment(cell.Text, cell.Alignment, percentSizes[ct], cell.BlankChar);
                        ct++;
                        break;
                    case SizeType.AutoSize:
                        // An auto-size width is the padding plus the text's own byte length, for
                        // example 16 + 5 = 21.
                        converted += SetAlignment(cell.Text, cell.Alignment, autoSizes[ct] + Encoding.GetEncoding("ks_c_5601-1987").GetBytes(cell.Text).Length, cell.BlankChar);
                        ct++;
                        break;
                }
            }

            return converted + Environment.NewLine;
        }
        /// <summary>
        /// 자리 정렬
        /// </summary>
        /// <param name="text">문자</param>
        /// <param name="contentAlignment">정렬</param>
        /// <param name="width">너비</param>
        /// <param name="blankChar">문자처리</param>
        private string SetAlignment(string text, ContentAlignment contentAlignment, int width, char blankChar = '*')
        {
            // Returns the text cut or padded with blankChar to fill the given column width.
            var result = string.Empty;
            var length = Encoding.GetEncoding("ks_c_5601-1987").GetBytes(text).Length;
            // Text wider than the cell's columns (halved for double-wide formats) is cut to them.
            var columns = GetTotalWidth(width, string.Empty, StringFormat);
            if (length > columns)
                text = Truncate(text, columns);
            // Turns the column budget into a character count for PadLeft and PadRight: 10 columns
            // holding two Hangul letters become 8 characters, and the result still spans 10
            // columns.
            width = GetTotalWidth(width, text, StringFormat);

            switch (contentAlignment)
            {
                case ContentAlignment.Left:
                    result = text.PadRight(width, blankChar);
                    break;

                case ContentAlignment.Center:
                    // Equal padding goes on each side, counted in characters as width is. When the
                    // leftover is odd, the extra column goes on the right.
                    var diff = (width - text.Length) / 2;
                    // With width 9 and a two-character text, diff is 3, so 3 blanks go on the left
                    // and 4 on the right.
                    var criteria = diff + text.Length;
                    result = text.PadLeft(criteria, blankChar).PadRight(width, blankChar);
                    break;

                case ContentAlignment.Right:
                    result = text.PadLeft(width, blankChar);
                    break;
            }

            return result;
        }

        /// <summary>
        /// 문자열을 자르기
        /// </summary>
        /// <param name="src">문자열</param>
        /// <param name="byteCount">몇자까지</param>
        private static string Truncate(string src, int byteCount)
        {
            // Keeps the first byteCount encoded bytes and decodes them back; SetAlignment calls it
            // only when the text has more bytes than that.
            var ksc5601 = Encoding.GetEncoding("ks_c_5601-1987");
            var source = ksc5601.GetBytes(src);
            return ksc5601.GetString(source, 0, byteCount);
        }
        /// <summary>
        /// 문자길이포멧에 따른 길이 구하기
        /// </summary>
        /// <param name="width"> 길이</param>
        /// <param name="text">문자</param>
        /// <param name="stringFormat">문자길이포멧</param>
        private static int GetTotalWidth(int width, string text, StringFormat stringFormat)
        {
            // Double-wide formats halve the width with integer division, so 9 becomes 4.
            if (stringFormat == StringFormat.DoubleWide || stringFormat == StringFormat.DoubleWideAndHeight)
                width = width / 2;

            // Each letter in the OtherLetter category, which includes Hangul syllables, takes one
            // column more than its single character.
            var doubleWideCount = text.Count(el => char.GetUnicodeCategory(el) == System.Globalization.UnicodeCategory.OtherLetter);

            return width - doubleWideCount;
        }
    }
}
