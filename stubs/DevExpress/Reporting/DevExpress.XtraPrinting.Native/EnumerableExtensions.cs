// Stands in for the sequence helper of DevExpress.XtraPrinting.Native (DevExpress.Printing.Core): ForEach
// over any sequence, which the wizard view models call on LINQ results.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraPrinting.Native
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
