#pragma warning disable 1591

namespace IxdaVik.lanbeZa.Printer.Pages {
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute(@"Pages\MainPage.xaml")]
	public partial class MainPage : global::IxdaVik.lanbeZa.Printer.Pages.PageBase<IxdaVik.lanbeZa.Printer.ViewModels.MainViewModel> {
		private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(MainPage));
		}
	}
}
