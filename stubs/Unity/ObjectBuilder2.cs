// Stand-in for Microsoft.Practices.ObjectBuilder2 (the object builder of the old Unity application
// block): the enumerable helper the code uses.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder2
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item in turn.
        /// </summary>
        public static void ForEach<TItem>(this IEnumerable<TItem> sequence, Action<TItem> action)
        {
            foreach (TItem item in sequence)
            {
                action(item);
            }
        }
    }
}
