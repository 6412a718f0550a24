namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// The entries of the egress conversion mode combo box of the VLAN tag/untag page, by index, in the order
    /// WizardVlanTagUntagSelectionViewModel.BuildEgressConversionModeItems lists them when every mode is offered:
    /// keep, untag, priority tag, double tag (merge into an outer tag), other tag (translate) and add tag.
    /// </summary>
    public enum WizardEgressMode
    {
        Keep = 0,
        Untag = 1,
        PriorityTag = 2,
        Merge = 3,
        Translate = 4,
        Add = 5
    }
}
