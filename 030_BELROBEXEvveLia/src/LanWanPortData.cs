/*
 * View-model for one LAN/WAN port row: a selection index over Items, mirrored as
 * PortLanWanEnabledString, plus link state that decides whether a combo or an icon is shown.
 * Changing the index to a new value copies the matching item text and then runs ApplyCommand with
 * this object as its parameter. The parameterless constructor builds a placeholder with IsPort
 * false, so neither combo nor icon is visible.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
  public class LanWanPortData : BaseControl
  {
    public ICommand ApplyCommand { get; set; }

    List<string> items = new List<string>();
    public List<string> Items
    {
      get { return this.items; }
      set { this.items = value; }
    }

    public PropertyData PropData { get; set; }

    private string portLanWanEnabledString = string.Empty;
    private int portLanWanEnabledIndex;
    public int PortLanWanEnabledIndex
    {
      get { return portLanWanEnabledIndex; }
      set
      {
        // A value of -1 (no selection) is ignored and the old index is kept; an unchanged index
        // does nothing, so ApplyCommand runs only on a real change.
        if (value == -1)
        {
          return;
        }
        if (value != portLanWanEnabledIndex)
        {
          portLanWanEnabledIndex = value;
          PortLanWanEnabledString = Items[portLanWanEnabledIndex];
          OnPropertyChanged("PortLanWanEnabledIndex");
          if (ApplyCommand != null)
          {
            ApplyCommand.Execute(this);
          }
        }
      }
    }

    public string PortLanWanEnabledString
    {
      get { return this.portLanWanEnabledString; }
      set
      {
        if (value != this.portLanWanEnabledString)
        {
          this.portLanWanEnabledString = value;
          OnPropertyChanged("PortLanWanEnabledString");
        }
      }
    }

    bool portInLink = false;
    public bool PortInLink
    {
      get { return this.portInLink; }
      set
      {
        this.portInLink = value;
        OnPropertyChanged("PortInLink");
      }
    }

    public bool IsPort
    {
      get;
      set;
    }

    /// <summary>
    /// For a port exactly one of ComboVisible and IconVisible is true: the combo while the port is
    /// not in link, the icon while it is.
    /// </summary>
    public bool ComboVisible
    {
      get { return IsPort && !PortInLink; }
    }

    public bool IconVisible
    {
      get { return IsPort && PortInLink; }
    }

    public LanWanPortData(int lanWanindex, bool portInLink, List<string> portItems, PropertyData propertyData, ICommand applyCommand)
    {
      IsPort = true;
      this.PortInLink = portInLink;
      this.items = portItems;
      // The text is set directly because the index field starts at 0: with lanWanindex 0 the index
      // setter sees no change and would not fill it. ApplyCommand is assigned afterwards, so
      // construction never runs it.
      this.portLanWanEnabledString = portItems[lanWanindex];
      this.PortLanWanEnabledIndex = lanWanindex;
      this.ApplyCommand = applyCommand;
      this.PropData = propertyData;
    }

    public LanWanPortData()
    {
      IsPort = false;
      this.PortInLink = false;
      this.ApplyCommand = null;
      this.PropData = null;
    }
  }
}
