// Stand-in for DevExpress.Xpf.CodeView Extensions: the collection helper the client takes from it (AddRange).
using System.Collections.Generic;

namespace DevExpress.Xpf.CodeView
{
    public static class Extensions
    {
        /// <summary>Adds the items to the collection, in order.</summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
