/*
 * Element row tag bound to an NtpData: the server strings read and write through to it, so edits
 * reach its server command, and the constructor records this row's element as CsmElement. Port
 * addresses display the card-port name, and other addresses use the base naming.
 */
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
  public class NtpRowTag : ElementRowTag
  {
    public NtpData NtpData { get; set; }

    public string NtpSelectionString
    {
      get { return this.NtpData.NtpSelectionString; }
      set
      {
        OnPropertyChanged("NtpSelectionString");
      }
    }

    public string NtpServerString
    {
      get { return this.NtpData.NtpServerString; }
      set
      {
        this.NtpData.NtpServerString = value;
      }
    }
    public string NtpServerString2
    {
      get { return this.NtpData.NtpServerString2; }
      set
      {
        this.NtpData.NtpServerString2 = value;
      }
    }
    public NtpRowTag(IElement element, IElement parent, NtpData ntpData)
      : base(element, parent, false, false, "", "")
    {
      this.NtpData = ntpData;
      // If several row tags share one NtpData, the last one built sets CsmElement.
      this.NtpData.CsmElement = element;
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
