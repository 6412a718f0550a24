/*
 * Removes a named column from a DataColumnCollection only when it is present, so unknown names are
 * ignored.
 */
using System.Data;

namespace BELROBEX.Common.Extensions
{
      public static class DataColumnCollectionExtension
  {
    public static void TryRemove(this DataColumnCollection collection, string name)
    {
      if (collection.Contains(name))
      {
        collection.Remove(name);
      }
    }
  }
}
