// Stand-in for the DevExpress.Xpf.Core.Native collection helper the client takes from it (AddRange).
using System.Collections.Generic;

namespace DevExpress.Xpf.Core.Native
{
    public static class CollectionExtensions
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
