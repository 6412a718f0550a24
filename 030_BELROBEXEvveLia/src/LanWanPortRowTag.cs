/*
 * Row tag pairing an element row with a LanWanPortData; PortLanWanEnabledString reads and writes
 * straight through to that data, so a LanWanPortData must be given before the property is used.
 * Port addresses display the card-port name, and other addresses use the base naming.
 */
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
  public class LanWanPortRowTag : ElementRowTag
  {
    public string PortLanWanEnabledString
    {
      get { return this.LanWanPortData.PortLanWanEnabledString; }
      set { this.LanWanPortData.PortLanWanEnabledString = value; }
    }
    public LanWanPortData LanWanPortData { get; set; }


    public LanWanPortRowTag(IElement element, IElement parent,LanWanPortData lanWanPortData) :
      base(element, parent, false, false, "", "")
    {
      this.LanWanPortData = lanWanPortData;
    }

    protected override void OnDispose()
    {
    }

    public override void UpdateElementDisplayName()
    {
      if (this.ItsElement.ElementAddress.AddressType == AddressType.PortAddress)
      {
        ElementDisplayName = this.ItsElement.GetCardPortName();
      }
      else
      {
        base.UpdateElementDisplayName();
      }
    }
  }
}
