/*
 * Edits the three printers' IP addresses and ports on copies taken from the shared printer
 * settings. Nothing changes until Save writes the copies back and saves them, and Cancel just
 * closes the page. Test prints a small page at the address currently typed in, saved or not, and
 * shows the outcome as an alert.
 */
using IxdaVik.lanbeZa.Printer.Models;
using IxdaVik.lanbeZa.Printer.Receipt;
using IxdaVik.lanbeZa.Printer.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace IxdaVik.lanbeZa.Printer.ViewModels
{
    public class PrinterSettingViewModel : ViewModelBase
    {
        public PrinterSettingViewModel()
        {
            var printer = ApplicationContext.Instance.Printer;
            ReceiptIp = printer.ReceiptIp;
            KitchenIp = printer.KitchenIp;
            DineinIp = printer.DineinIp;
            ReceiptPort = printer.ReceiptPort;
            KitchenPort = printer.KitchenPort;
            DineinPort = printer.DineinPort;

            SaveCommand = new Command(async () => await Save());
            CancelCommand = new Command(async () => await CloseModal());
            // The command parameter names the printer kind, such as "Receipt" or "Dinein".
            TestCommand = new Command<string>(async parameter => await Test(parameter));
        }

        public string ReceiptIp { get; set; }
        public string KitchenIp { get; set; }
        public string DineinIp { get; set; }
        public int ReceiptPort { get; set; }
        public int KitchenPort { get; set; }
        public int DineinPort { get; set; }

        public ICommand SaveCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand TestCommand { get; }

        private async Task Save()
        {
            var printer = ApplicationContext.Instance.Printer;
            printer.ReceiptIp = ReceiptIp;
            printer.KitchenIp = KitchenIp;
            printer.DineinIp = DineinIp;
            printer.ReceiptPort = ReceiptPort;
            printer.KitchenPort = KitchenPort;
            printer.DineinPort = DineinPort;
            // Called after all six fields are copied, so the stored settings match the shared
            // ones.
            printer.Save();

            await CloseModal();
        }

        /// <summary>
        /// Prints a test page on the IP and port shown on the page, saved or not.
        /// </summary>
        private async Task Test(string parameter)
        {
            // Case is ignored, so "Dinein" gives PrintType.DineIn; a name that is not a PrintType
            // throws.
            var printType = (PrintType)Enum.Parse(typeof(PrintType), parameter, true);
            // Any kind other than Receipt and Kitchen uses the dine-in fields.
            var ip = printType == PrintType.Receipt ? ReceiptIp : printType == PrintType.Kitchen ? KitchenIp : DineinIp;
            var port = printType == PrintType.Receipt ? ReceiptPort : printType == PrintType.Kitchen ? KitchenPort : DineinPort;
            var lines = new[]
            {
                Line.CreateTextSingleLine("Printer Test", ContentAlignment.Center, StringFormat.DoubleWideAndHeight),
                Line.CreateTextSingleLine(printType.ToString(), $"{ip}:{port}"),
                Line.Cut()
            };

            var result = await PrinterService.Print(ip, port, lines);
            // Running and PrintFail both fall through to the last branch, which lists every
            // PrinterStatus property as "Name: value", so an offline printer shows IsOnline:
            // False.
            if (result.State == PrintState.EmptyField)
                await DisplayAlert("Printer Test", $"Enter the {printType} printer's IP address.");
            else if (result.State == PrintState.ConnectionFail)
                await DisplayAlert("Printer Test", $"Could not connect to {ip}:{port}.");
            else
                await DisplayAlert("Printer Test", string.Join("\n", typeof(PrinterStatus).GetProperties().Select(p => $"{p.Name}: {p.GetValue(result.Status)}")));
        }
    }
}
