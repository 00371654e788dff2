/*
 * Lets shared code ask the platform for its device name and version text.
 */
namespace IxdaVik.lanbeZa.Printer.Contract
{
    public interface IDevice
    {
        string DeviceName();

        string GetVersion();
    }
}
