/*
 * Gives the MRP wizard its data handler. It reuses the shared ring protection handler, and every
 * wizard data object it creates is an MRPWizardData, whatever type string is passed.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
  using Common;

  public interface IMRPDataHandler : IRingProtectionDataHandler
  {
  }

  public class MRPDataHandler : RingProtectionDataHandler<MRPWizardData>, IMRPDataHandler
  {
    public MRPDataHandler()
      : this("MRPWizard")
    {
    }

    public MRPDataHandler(WCFWizardData data = null)
      : base(data)
    {
    }

    public MRPDataHandler(string wizardType)
      : base(wizardType)
    {
    }

    public override WCFWizardData CreateWizardDataForType(string type)
    {
      return new MRPWizardData();
    }

  }
}
