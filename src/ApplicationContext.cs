/*
 * Holds the one shared user and the printer settings that view models reach through Instance.
 */
using IxdaVik.lanbeZa.Printer.Models;

namespace IxdaVik.lanbeZa.Printer
{
    public class ApplicationContext
    {
        public static ApplicationContext Instance { get; } = new ApplicationContext();

        public User User { get; set; } = new User();

        public Models.Printer Printer { get; } = new Models.Printer();
    }
}
