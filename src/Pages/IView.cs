/*
 * Marks a type as a page and gives a generic form that exposes its view model with that view
 * model's own type.
 */
using IxdaVik.lanbeZa.Printer.ViewModels;

namespace IxdaVik.lanbeZa.Printer.Pages
{
    public interface IView<TViewModel> : IView where TViewModel : ViewModelBase
    {
        TViewModel ViewModel { get; set; }
    }

    public interface IView
    {
    }
}
