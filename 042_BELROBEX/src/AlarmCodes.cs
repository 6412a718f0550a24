/*
 * Enumerates alarm codes; only WCF communication is defined.
 */
namespace BELROBEX
{
    public enum AlarmCodes
    {
        WCFCommunication = 0
    }
}
