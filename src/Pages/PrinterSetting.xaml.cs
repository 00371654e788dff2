/*
 * Sets up a compiled-XAML printer settings page, typed on its view model through PageBase, which
 * hides the navigation bar.
 */
using IxdaVik.lanbeZa.Printer.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaVik.lanbeZa.Printer.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrinterSetting : PageBase<PrinterSettingViewModel>
    {
        public PrinterSetting()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
