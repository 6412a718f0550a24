/*
 * Encodes True as 1 and False as 2, so a default value of 0 matches neither member.
 */
namespace BELROBEX.NetworkConfigurator
{
    public enum TruthValueEnum
    {
        True = 1,
        False = 2
    }
}
