/*
 * Declares a sealed attribute that may be applied several times to a field, parameter or property,
 * each use carrying one name string fixed by its constructor.
 */
using System;
using JetBrains.Annotations;

namespace IxdaVik.lanbeZa.Printer.Annotations
{
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Parameter | System.AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ValueProviderAttribute : System.Attribute
    {
        public ValueProviderAttribute([NotNull] string name)
        {
            Name = name;
        }

        [NotNull]
        public string Name
        {
            get;
            private set;
        }
    }
}
