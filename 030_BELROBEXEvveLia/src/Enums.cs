/*
 * Declares the nested EGraphOptions enumeration with its three graph option values.
 */
namespace BELROBEX.EvveLia
{
    public class Enums
    {
        public enum EGraphOptions
        {
            NodeLabels,
            LinkLabels,
            LinkOnTop
        }
    }
}
