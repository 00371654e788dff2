using IxdaVik.lanbeZa.Printer.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaVik.lanbeZa.Printer.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Authentication : PageBase<AuthenticationViewModel>
    {
        #region Constructors
        public Authentication()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            this.StoreUrl.NextView = this.UserId;
            this.StoreUrl.ReturnButton = Controls.Entry.ReturnButtonType.Next;

            this.UserId.NextView = this.Password;
            this.UserId.ReturnButton = Controls.Entry.ReturnButtonType.Next;

            // Password wraps focus back to StoreUrl but shows no Next key.
            this.Password.NextView = this.StoreUrl;
            this.Password.ReturnButton = Controls.Entry.ReturnButtonType.None;
        }
        #endregion      

        #region Event handlers            
        /// <summary>
        /// Returning true consumes the back press, so back navigation is blocked while nobody is
        /// signed in and allowed otherwise.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return !ApplicationContext.Instance.User.Valid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Auto-login runs only when all three saved fields are non-empty, the password saved as
            // its hash; the login command is invoked as if the button were tapped.
            if (ApplicationContext.Instance.User.StoreUrl.Length > 0 &&
               ApplicationContext.Instance.User.UserId.Length > 0 &&
               (ApplicationContext.Instance.User.Password.Length > 0 || ApplicationContext.Instance.User.SavedSecuredPassword.Length > 0))
            {
                ViewModel.LoginCommand.Execute(null);
            }
        }
        #endregion
    }
}
