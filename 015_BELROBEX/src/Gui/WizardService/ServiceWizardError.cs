namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// The errors of the VLAN name check the L3 VLAN selection page reads (WizardL3VlanSelectionViewModel): a name
    /// refused as a C2 name, as a name, or once renamed after a keyword. The configurator's service wizard in the
    /// sources raises none of them, so their codes follow the configurator's own (NCErrorCode ends at 728).
    /// </summary>
    public static class ServiceWizardError
    {
        public const Common.ErrorCode.ErrorDomain ErrorDomain = Common.ErrorCode.ErrorDomain.NetworkConfiguration;

        public enum ErrorCode
        {
            InvalidC2Name = 729,
            InvalidName = 730,
            InvalidNameAfterKeywordRename = 731
        }
    }
}
