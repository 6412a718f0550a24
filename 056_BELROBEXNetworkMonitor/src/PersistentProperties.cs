/*
 * Holds an integer status that is stored to the database as an int property.
 */
namespace BELROBEX.NetworkMonitor
{
    public class PersistentProperties
    {
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int Status { get; set; }
    }
}
