/*
 * Groups items under a key as an observable collection that is filled once, at construction.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace IxdaVik.lanbeZa.Printer.Helper
{
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public K Key { get; }

        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            // Adding to Items directly skips the change notification for each item.
            foreach (var item in items)
                this.Items.Add(item);
        }
    }
}
