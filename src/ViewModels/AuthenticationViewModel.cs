/*
 * Checks the entered account with the store service. On success it reports this device's printer
 * info and closes the sign-in page; on failure it marks the user invalid and shows an alert.
 */
using IxdaVik.lanbeZa.Printer.Models;
using IxdaVik.lanbeZa.Printer.Services;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace IxdaVik.lanbeZa.Printer.ViewModels
{
    public class AuthenticationViewModel : ViewModelBase
    {
        public AuthenticationViewModel()
        {
            LoginCommand = new Command(async () => await Login());
        }

        /// <summary>
        /// Read through ApplicationContext on every use, so a User replaced there is the one that
        /// signs in.
        /// </summary>
        public User User => ApplicationContext.Instance.User;

        public ICommand LoginCommand { get; }

        private async Task Login()
        {
            // Cleared in finally, so a call that throws does not leave the page busy.
            IsBusy = true;
            try
            {
                if (await API.LoginCheck())
                {
                    // Valid saves the three fields, so the next start signs in by itself.
                    User.Valid = true;
                    await API.SetPrinterInfo();
                    await CloseModal();
                }
                else
                {
                    User.Valid = false;
                    await DisplayAlert("Sign in", "Sign-in failed. Check the store URL, user id and password.");
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
