/*
 * Finds and creates the page for a view model by naming convention: the view model's type name,
 * with "ViewModel" removed, names a type in the same assembly.
 */
using IxdaVik.lanbeZa.Printer.ViewModels;
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace IxdaVik.lanbeZa.Printer.Helper
{
    static class ViewResolver
    {
        public static Page GetViewFor<TTargetViewModel>(TTargetViewModel targetViewModel) where TTargetViewModel : ViewModelBase, new()
        {
            // For example, LoginViewModel becomes Login; every occurrence of the text is removed,
            // not only a suffix.
            string targetViewName = targetViewModel.GetType().Name.Replace("ViewModel", string.Empty);
            var allTypes = targetViewModel.GetType().GetTypeInfo().Assembly.DefinedTypes;

            // Matching uses the simple name only, so among same-named types in different
            // namespaces the first one found wins.
            var matchingType = allTypes.FirstOrDefault(t => t.Name == targetViewName);
            if (matchingType != null)
                return Activator.CreateInstance(matchingType.AsType()) as Page;

            throw new NotImplementedException();
        }
    }
}
