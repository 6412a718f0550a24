/*
 * States of a version check, from none through validating to outcomes.
 */
namespace BELROBEX.EvveLia.ViewModel.Download
{
    public enum VersionState
    {
        NoVersion,
        Validating,
        Info,
        Compatible,
        Incompatible,
        ErrorWhileValidating
    }
}
