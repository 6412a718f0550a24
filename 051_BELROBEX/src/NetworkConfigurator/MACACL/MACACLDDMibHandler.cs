/*
 * Declares a DDMib factory protocol helper for MACACL, named after the type, with
 * VirtualLanDDMibHelper and XtranServiceLoadHelper as prerequisite helpers.
 */
namespace BELROBEX.NetworkConfigurator.MACACL
{
  using DDMib;

  [N50DDMIBHelper]
  public class MACACLDDMibHandler : DDMibFactoryProtocolHelper<MACACL>
  {
    public MACACLDDMibHandler(NetworkConfigurator nc) : base(nc, typeof(MACACL).Name)
    {
    }

    public override string HelperType => typeof(MACACLDDMibHandler).Name;

    protected override System.Collections.Generic.IEnumerable<string> PrerequisiteHelpers =>
      new[] { "VirtualLanDDMibHelper", "XtranServiceLoadHelper" };
  }
}
