/*
 * Holds the models used for printing. Contents holds the three text parts of a printout. Printer
 * holds an IP address and a port for the kitchen, dine-in and receipt printers; it loads them from
 * app settings when constructed and writes them back in Save. PrinterStatus groups status flags,
 * each with its own wrapper type that converts implicitly to and from bool.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxdaVik.lanbeZa.Printer.Models
{
    public class Contents
    {
        public string Header { get; set; }
        public string Body { get; set; }
        public string Footer { get; set; }
    }

    /// <summary>
    /// Settings are keyed by property name through nameof, so renaming a property changes its key,
    /// and values saved under the old name are no longer read.
    /// </summary>
    public class Printer
    {
        public Printer()
        {
            // Addresses that were never saved load as empty strings.
            KitchenIp = Plugin.Settings.CrossSettings.Current.GetValueOrDefault(nameof(KitchenIp), string.Empty);
            DineinIp = Plugin.Settings.CrossSettings.Current.GetValueOrDefault(nameof(DineinIp), string.Empty);
            ReceiptIp = Plugin.Settings.CrossSettings.Current.GetValueOrDefault(nameof(ReceiptIp), string.Empty);
            // Ports that were never saved default to 6001 for all three printers.
            KitchenPort = Plugin.Settings.CrossSettings.Current.GetValueOrDefault(nameof(KitchenPort), 6001);
            DineinPort = Plugin.Settings.CrossSettings.Current.GetValueOrDefault(nameof(DineinPort), 6001);
            ReceiptPort = Plugin.Settings.CrossSettings.Current.GetValueOrDefault(nameof(ReceiptPort), 6001);
        }

        /// <summary>
        /// Setting properties persists nothing on its own; Save must be called, and it writes all
        /// six values, not only the changed ones.
        /// </summary>
        public void Save()
        {
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(nameof(KitchenIp), KitchenIp);
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(nameof(DineinIp), DineinIp);
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(nameof(ReceiptIp), ReceiptIp);
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(nameof(KitchenPort), KitchenPort);
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(nameof(DineinPort), DineinPort);
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(nameof(ReceiptPort), ReceiptPort);
        }

        public string KitchenIp { set; get; }
        public string DineinIp { set; get; }
        public string ReceiptIp { set; get; }
        public int KitchenPort { set; get; }
        public int DineinPort { set; get; }
        public int ReceiptPort { set; get; }
    }

    /// <summary>
    /// Every flag starts as null, and each wrapper's bool conversion reads null as false.
    /// </summary>
    public class PrinterStatus
    {
        public IsOnlineVal IsOnline { get; set; }
        public IsPaperPresentVal IsPaperPresent { get; set; }
        public IsPaperLevelOkayVal IsPaperLevelOkay { get; set; }
        public IsCoverClosedVal IsCoverClosed { get; set; }
        public IsCutterOkayVal IsCutterOkay { get; set; }
        public IsNormalFeedVal IsNormalFeed { get; set; }
        public HasErrorVal HasNoError { get; set; }
        public HasFatalErrorVal HasNoFatalError { get; set; }
        public HasRecoverableErrorVal HasNoRecoverableError { get; set; }
    }

    /// <summary>
    /// Holds the bool that each wrapper carries, false by default; ToString prints it, so a flag
    /// shows as True or False in text.
    /// </summary>
    public class BaseVal
    {
        protected bool Value = false;

        public override string ToString()
        {
            return Value.ToString();
        }
    }
    /// <summary>
    /// Each wrapper below follows the same pattern: converting from bool makes a new instance, and
    /// converting to bool reads Value. C# applies only one user-defined conversion, so one flag
    /// type can't be assigned directly to another flag's property.
    /// </summary>
    public class IsOnlineVal : BaseVal
    {
        public static implicit operator bool(IsOnlineVal o)
        {
            // A null wrapper gives false, so an unset status flag reads as false.
            return o != null ? o.Value : false;
        }

        public static implicit operator IsOnlineVal(bool val)
        {
            // Each conversion makes a fresh instance, so assigning never changes a wrapper that
            // another property holds.
            return new IsOnlineVal { Value = val };
        }
    }
    public class IsCoverClosedVal : BaseVal
    {
        public static implicit operator bool(IsCoverClosedVal o)
        {
            return o != null ? o.Value : false;
        }

        public static implicit operator IsCoverClosedVal(bool val)
        {
            return new IsCoverClosedVal { Value = val };
        }
    }
    public class IsNormalFeedVal : BaseVal
    {
        public static implicit operator bool(IsNormalFeedVal o)
        {
            return o != null ? o.Value : false;
        }

        public static implicit operator IsNormalFeedVal(bool val)
        {
            return new IsNormalFeedVal { Value = val };
        }
    }

    /// <summary>
    /// Used by PrinterStatus.IsPaperLevelOkay, with the same null-as-false rule.
    /// </summary>
    public class IsPaperLevelOkayVal : BaseVal
    {
        public static implicit operator bool(IsPaperLevelOkayVal o)
        {
            return o != null ? o.Value : false;
        }

        public static implicit operator IsPaperLevelOkayVal(bool val)
        {
            return new IsPaperLevelOkayVal { Value = val };
        }
    }

    public class IsPaperPresentVal : BaseVal
    {
        public static implicit operator bool(IsPaperPresentVal o)
        {
            return o != null ? o.Value : false;
        }

        public static implicit operator IsPaperPresentVal(bool val)
        {
            return new IsPaperPresentVal { Value = val };
        }
    }

    /// <summary>
    /// Used by PrinterStatus.HasNoError; the bool it holds is whatever the code assigning it
    /// supplies.
    /// </summary>
    public class HasErrorVal : BaseVal
    {
        public static implicit operator bool(HasErrorVal o)
        {
            return o != null ? o.Value : false;
        }

        public static implicit operator HasErrorVal(bool val)
        {
            return new HasErrorVal { Value = val };
        }
    }

    public class IsCutterOkayVal : BaseVal
    {
        public static implicit operator bool(IsCutterOkayVal o)
        {
            return o != null ? o.Value : false;
        }

        public static implicit operator IsCutterOkayVal(bool val)
        {
            return new IsCutterOkayVal { Value = val };
        }
    }

    /// <summary>
    /// Used by PrinterStatus.HasNoFatalError.
    /// </summary>
    public class HasFatalErrorVal : BaseVal
    {
        public static implicit operator bool(HasFatalErrorVal o)
        {
            return o != null ? o.Value : false;
        }

        public static implicit operator HasFatalErrorVal(bool val)
        {
            return new HasFatalErrorVal { Value = val };
        }
    }

    /// <summary>
    /// Used by PrinterStatus.HasNoRecoverableError, with the same null-as-false rule as the others.
    /// </summary>
    public class HasRecoverableErrorVal : BaseVal
    {
        public static implicit operator bool(HasRecoverableErrorVal o)
        {
            return o != null ? o.Value : false;
        }

        public static implicit operator HasRecoverableErrorVal(bool val)
        {
            return new HasRecoverableErrorVal { Value = val };
        }
    }
}
