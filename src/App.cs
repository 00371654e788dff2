using System.Text;
using Xamarin.Forms;

namespace IxdaVik.lanbeZa.Printer
{
    public class App : Application
    {
        public App()
        {
            // ks_c_5601-1987, which the receipt layout and the printers use, is a code-page encoding.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            MainPage = new NavigationPage(new Pages.MainPage());
        }
    }
}
