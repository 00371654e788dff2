/*
 * Gives each page its view model as a typed view of BindingContext; any other context reads as
 * null.
 */
using IxdaVik.lanbeZa.Printer.ViewModels;
using Xamarin.Forms;

namespace IxdaVik.lanbeZa.Printer.Pages
{
    public class PageBase<TViewModel> : ContentPage, IView<TViewModel> where TViewModel : ViewModelBase
    {
        public TViewModel ViewModel
        {
            get { return BindingContext as TViewModel; }
            set { BindingContext = value; }
        }
    }
}
