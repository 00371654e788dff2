namespace IxdaVik.lanbeZa.Printer.Pages {
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class PrinterSetting : PageBase<IxdaVik.lanbeZa.Printer.ViewModels.PrinterSettingViewModel> {
		public PrinterSetting ()
		{
			// Hides the navigation bar before the XAML loads; this page supplies its own Cancel
			// and Save buttons.
			Xamarin.Forms.NavigationPage.SetHasNavigationBar (this, false);
			InitializeComponent ();
		}
	}
}
