using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Turns the raw CSM type into a display name.
    /// </summary>
    public class CSMTypeMeasuredValue : MeasuredValueIM<string>
    {
        /// <summary>
        /// Reads the CSM type and maps it to its display name.
        /// </summary>
        /// <param name="result">Output parameter for result of the operation.</param>
        /// <returns>Display name of the CSM type, or an empty string if the read is not successful.</returns>
        public override string Read(ref MethodResult result)
        {
            string value = base.Read(ref result);
            // A failed or null read gives an empty string, not a display name.
            if (!result.Success || value == null) return "";
            // Only an exact "CSM-A" match, case-sensitive, takes this branch.
            if (value.Equals("CSM-A")) return "CSM310-A";
            if (value.Contains("Q501-CSM540")) return "CSM540-A";

            // Any other text, including an empty string, shows as CSM310-A.
            return "CSM310-A";
        }
    }
}
