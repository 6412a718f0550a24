/*
 * Extension that converts each item of an untyped sequence to a requested type, keeping only items
 * that convert.
 */
using System.Collections;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public static class Ext
    {
        public static List<TCast> ChangeToType<TCast>(this IEnumerable items)
        {
            List<TCast> ret =  new List<TCast>();
            var type = typeof(TCast);

            foreach (var item in items)
            {
                try
                {
                    // Items that Convert.ChangeType rejects are silently dropped, so {"3", "x", 5}
                    // as int yields [3, 5].
                    TCast number = (TCast)System.Convert.ChangeType(item, type);
                    ret.Add(number);
                }
                catch
                {
                    /* invalid cast */
                }
            }
  
            return ret;
        }
    }
}
