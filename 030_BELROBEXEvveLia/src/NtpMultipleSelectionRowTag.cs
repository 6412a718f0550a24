/*
 * View-model for applying one NTP setting to several elements at once. It holds the candidate
 * elements, the chosen ones, and the shared NtpData that its server strings read and write
 * through. Setting the selection rebuilds SelectedCards and refreshes the translated SelectedCount
 * text.
 */
using System.Collections.Generic;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
  public class NtpMultipleSelectionRowTag : BaseControl
  {
    private List<object> selectedMultipleSelectionElements;
    #region public attributes

    public List<IElement> MultipleSelectionElements { get; private set; }
    public List<object> SelectedMultipleSelectionElements
    {
      get
      {
        return selectedMultipleSelectionElements;
      }
      set
      {
        // The value must not be null because it is enumerated. Items that are not ConfiguredCard
        // stay in the selection but are left out of SelectedCards, so two cards plus one other
        // element count as 2.
        selectedMultipleSelectionElements = value;
        SelectedCards.Clear();
        foreach (object o in selectedMultipleSelectionElements)
        {
          ConfiguredCard cc = o as ConfiguredCard;
          if (cc != null)
          {
            SelectedCards.Add(cc);
          }
        }
        OnPropertyChanged("SelectedCount");
      }
    }
    public List<ConfiguredCard> SelectedCards { get; private set; }
    public NtpData NtpData { get; set; }

    public string SelectedCount
    {
      get
      {
        return GuiTranslation.Translate("NtpMultipleSelectionCount", ModuleType.Wizard) + ": " + this.SelectedCards.Count.ToString();
      }
    }

    public string NtpSelectionString
    {
      get { return this.NtpData.NtpSelectionString; }
      // The setter stores nothing; it only raises the notification so bindings reread the text
      // from NtpData.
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
    #endregion

    #region methods

    public NtpMultipleSelectionRowTag(List<IElement> multipleSelectionElements, NtpData ntpData)
    {
      MultipleSelectionElements = multipleSelectionElements;
      this.NtpData = ntpData;
      selectedMultipleSelectionElements = new List<object>();
      SelectedCards = new List<ConfiguredCard>();
    }

    protected override void OnDispose()
    {

    } // OnDispose
    #endregion
  }
}
