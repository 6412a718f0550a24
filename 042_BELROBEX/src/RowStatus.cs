/*
 * Gives display names for row-status codes: the Values enum fixes the codes 1 to 6, and
 * EnumToString keys each name by the code's int value.
 */
namespace BELROBEX
{
    using System.Collections.Generic;

    /// <summary>
    /// Some helper functions for Rowstatus.
    /// </summary>
    public class RowStatus
    {
        /// <summary>
        /// Keys are plain ints, so a raw code such as 4 maps to "CreateAndGo", and the indexer
        /// throws KeyNotFoundException for a code outside 1 to 6, such as 0.
        /// </summary>
        public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
        {
            { (int)Values.active, "Active" },
            { (int)Values.notInService, "NotInService" },
            { (int)Values.notReady, "NotReady" },
            { (int)Values.createAndGo, "CreateAndGo" },
            { (int)Values.createAndWait, "CreateAndWait" },
            { (int)Values.destroy, "Destroy" }
        };

        public enum Values
        {
            active = 1, notInService = 2, notReady = 3, createAndGo = 4, createAndWait = 5, destroy = 6
        }
    }
}
