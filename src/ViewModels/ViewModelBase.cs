using IxdaVik.lanbeZa.Printer.Helper;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace IxdaVik.lanbeZa.Printer.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Pushes the page named after the view model modally, with the view model as its binding context.
        /// </summary>
        public Task OnModalNavigationRequest<TViewModel>(TViewModel viewModel) where TViewModel : ViewModelBase, new()
        {
            var page = ViewResolver.GetViewFor(viewModel);
            page.BindingContext = viewModel;
            return Application.Current.MainPage.Navigation.PushModalAsync(page);
        }

        /// <summary>
        /// Closes the modal page on top, the one this view model is bound to.
        /// </summary>
        protected Task CloseModal()
        {
            return Application.Current.MainPage.Navigation.PopModalAsync();
        }

        protected Task DisplayAlert(string title, string message)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, "OK");
        }
    }
}
