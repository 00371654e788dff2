/*
 * Every three seconds, while the user is signed in, fetches the waiting print jobs of each kind
 * from the store service. Each job is printed on its kind's printer, its resulting state is
 * reported back, and the state is listed in Results. The timer and the _printing flag keep at most
 * one pass running, and jobs are handled one at a time in the order of PrintTypes.
 */
using IxdaVik.lanbeZa.Printer.Models;
using IxdaVik.lanbeZa.Printer.Services;
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace IxdaVik.lanbeZa.Printer.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        private static readonly PrintType[] PrintTypes = { PrintType.Receipt, PrintType.Kitchen, PrintType.DineIn };

        /// <summary>
        /// Set for a whole pass; the timer skips its tick while set, since PrintWaitingJobs returns
        /// at its first await and would otherwise overlap the next tick.
        /// </summary>
        private bool _printing;

        public MainViewModel()
        {
            SettingCommand = new Command(() => OnModalNavigationRequest(new PrinterSettingViewModel()));

            Device.StartTimer(TimeSpan.FromSeconds(3), () =>
            {
                // Runs while this is the main page's view model.
                if (Pages.MainPage.MainViewModel != this)
                    return false;
                if (ApplicationContext.Instance.User.Valid && !_printing)
                    PrintWaitingJobs();
                return true;
            });
        }

        public AuthenticationViewModel LoginViewModel { get; } = new AuthenticationViewModel();

        public ICommand SettingCommand { get; }

        /// <summary>
        /// Each printed job, newest first: time, kind, id and the state reported.
        /// </summary>
        public ObservableCollection<string> Results { get; } = new ObservableCollection<string>();

        private async void PrintWaitingJobs()
        {
            _printing = true;
            try
            {
                var printer = ApplicationContext.Instance.Printer;

                foreach (var printType in PrintTypes)
                {
                    var ids = await API.GetAll(printType);
                    // A null list skips this kind for this pass only; the next tick asks again.
                    if (ids == null)
                        continue;

                    foreach (var id in ids)
                    {
                        Contents contents;
                        try
                        {
                            contents = await API.GetPrintData(printType, id);
                        }
                        catch (WebException)
                        {
                            // GetPrintData has reported this id as ParseError.
                            continue;
                        }
                        if (contents == null)
                            continue;

                        var lines = PrinterService.ToLines(contents);
                        // Any kind other than Receipt and Kitchen goes to the dine-in printer.
                        var result = printType == PrintType.Receipt ? await PrinterService.Print(printer.ReceiptIp, printer.ReceiptPort, lines)
                            : printType == PrintType.Kitchen ? await PrinterService.Print(printer.KitchenIp, printer.KitchenPort, lines)
                            : await PrinterService.Print(printer.DineinIp, printer.DineinPort, lines);

                        // Every fetched job is reported, whatever its state, before the next job
                        // starts.
                        await API.SetPrintData(id, result.State);
                        // Newest first, for example "14:03:05 Kitchen 12 Running".
                        Results.Insert(0, $"{DateTime.Now:HH:mm:ss} {printType} {id} {result.State}");
                    }
                }
            }
            finally
            {
                _printing = false;
            }
        }
    }
}
