/*
 * Describes one cell of a printed line: a value shown through a composite format string, plus its
 * width, sizing mode, alignment and padding character.
 */
namespace IxdaVik.lanbeZa.Printer.Receipt
{
    public class Cell 
    {
        public virtual string Format { get; set; } = "{0}";
        public virtual string Text => string.Format(Format, Value);
        public object Value { get; set; }
        public float Width { get; set; }
        public SizeType SizeType { get; set; } = SizeType.AutoSize;
        public ContentAlignment Alignment { get; set; } = ContentAlignment.Left;
        public char BlankChar { get; set; } = ' ';
    }
}
