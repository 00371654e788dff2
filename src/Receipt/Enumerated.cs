/*
 * Lists receipt layout options: alignments with distinct single-bit values, line kinds such as
 * image, barcode, cut and cash drawer, size modes and text styles.
 */
namespace IxdaVik.lanbeZa.Printer.Receipt
{
    public enum ContentAlignment
    {
        Left = 0x010,
        Center = 0x020,
        Right = 0x040,
    }

    public enum LineFormat
    {
        Normal,
        Image,
        Barcode,
        Cut,
        CashDraw,
    }

    public enum SizeType
    {
        AutoSize,
        Absolute,
        Percent
    }

    public enum StringFormat
    {
        Normal,
        DoubleWide,
        DoubleHeight,
        DoubleWideAndHeight,
        Bold,
        Italic,
        Strikeout,
    }
}
