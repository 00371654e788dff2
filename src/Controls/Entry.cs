/*
 * Extends the Forms entry so that pressing return focuses NextView, if set, and offers the return
 * key as a two-value choice.
 */
namespace IxdaVik.lanbeZa.Printer.Controls
{
    public class Entry : Xamarin.Forms.Entry
    {
        public enum ReturnButtonType
        {
            None,
            Next
        }

        public Entry()
        {
            Completed += (sender, e) => NextView?.Focus();
        }

        public Xamarin.Forms.View NextView { get; set; }

        public ReturnButtonType ReturnButton
        {
            // Any ReturnType but Next, such as Done, reads back as None.
            get { return ReturnType == Xamarin.Forms.ReturnType.Next ? ReturnButtonType.Next : ReturnButtonType.None; }
            set { ReturnType = value == ReturnButtonType.Next ? Xamarin.Forms.ReturnType.Next : Xamarin.Forms.ReturnType.Default; }
        }
    }
}
