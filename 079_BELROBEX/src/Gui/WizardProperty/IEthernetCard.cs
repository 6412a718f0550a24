namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// Marks the GUI model of an Ethernet board whose SyncE ports support AutoQL: the SyncE wizard
    /// offers the provisioned QL lists with AutoQL for its ports, and the lists without it for others.
    /// </summary>
    public interface IEthernetCard
    {
    }
}
