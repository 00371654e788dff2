/*
 * Loads, saves and deletes typed objects as named files in a library, and lists the stored file
 * names.
 */
using System.Collections.Generic;

namespace IxdaVik.lanbeZa.Printer.Contract
{
    public interface IJsonFileService
    {
        T LoadFromLibrary<T>(string fileName);

        bool SaveToLibrary<T>(T instance, string fileName);

        bool DeleteFromLibrary(string fileName);

        IList<string> GetFiles();
    }
}
