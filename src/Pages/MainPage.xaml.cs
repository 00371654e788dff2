/*
 * Main page that, on every appearance while the current user is not valid, asks its view model to
 * open the login view model modally.
 */
using IxdaVik.lanbeZa.Printer.ViewModels;
using Xamarin.Forms.Xaml;

namespace IxdaVik.lanbeZa.Printer.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : PageBase<MainViewModel>
    {
        public MainPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent; the cast yields null when the binding context is not
            // a MainViewModel.
            MainViewModel = BindingContext as MainViewModel;
        }
        public static MainViewModel MainViewModel { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!ApplicationContext.Instance.User.Valid)
            {
                if (BindingContext is MainViewModel viewModel)
                {
                    viewModel.OnModalNavigationRequest(viewModel.LoginViewModel);
                }
            }
        }
    }
}
