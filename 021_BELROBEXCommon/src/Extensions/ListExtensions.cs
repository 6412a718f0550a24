using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace BELROBEX.Common.Extensions
{
  public static class ListExtensions
  {
    public static List<T> CopyToList<T>(this List<T> lst)
    {
      return new List<T>(lst);
    }

    /// <summary>
    /// Creates a copy of a list, converting the items.
    /// 
    /// Useful for converting from subclasses to base classes using C#, which
    /// otherwise would require a large loop to manually construct the list.
    /// </summary>
    /// <typeparam name="TypeTo"></typeparam>
    /// <typeparam name="TypeFrom"></typeparam>
    /// <param name="items"></param>
    /// <returns></returns>
    public static List<TypeTo> Convert<TypeTo, TypeFrom>(this List<TypeFrom> items)
      where TypeFrom : TypeTo // This is for straight subclass->base class casts
    {
      List<TypeTo> lstTo = new List<TypeTo>();
      foreach (TypeFrom fromItem in items)
      {
        lstTo.Add((TypeTo)fromItem);
      }
      return lstTo;
    }

    /// <summary>
    /// The first list is the starting set and each later list narrows it. With no lists at all, the
    /// result is empty. Duplicates are removed and the order is not kept.
    /// </summary>
    public static List<T> IntersectAll<T>(this IEnumerable<IEnumerable<T>> lists)
    {
      HashSet<T> hashSet = null;
      foreach (var list in lists)
      {
        if (hashSet == null) hashSet = new HashSet<T>(list);
        else hashSet.IntersectWith(list);
      }
      if (hashSet != null)
        return hashSet.ToList();

      return new List<T>();
    }

    public static IEnumerable<T> NonNulls<T>(this IEnumerable<T> list) where T : class
    {
      return list.Where(item => item != null);
    }

    /// <summary>
    /// Converts all members of a list from a string in Json format to
    /// T instances while preserving the order.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    public static List<T> ToInstanceListFromJson<T>(this List<string> list)
    {
      List<T> returnList = new List<T>();
      foreach (var item in list)
      {
        // Throws on the first malformed entry, and no partial list is returned.
        returnList.Add(JsonConvert.DeserializeObject<T>(item));
      }
      return returnList;
    }
  }
}
