/*
 * View-model for a time-source setting: a selection from Items, checked for "NTP", and two server
 * address strings. Selecting a new index updates NtpSelectionString, runs ApplyNtpTypeCommand, and
 * then enables or clears the server fields. Editing a server string runs ApplyNtpServerCommand.
 * Both commands receive this object. The parameterless constructor builds a hidden, empty instance
 * with no commands.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
  public class NtpData : BaseControl
  {
    public IElement CsmElement { get; set; }
    public ICommand ApplyNtpTypeCommand { get; set; }
    public PropertyData PropDataNtpServeripAddress { get; set; }
    public PropertyData PropDataNtpServeripAddress2 { get; set; }
    public ICommand ApplyNtpServerCommand { get; set; }

    private string ntpSelectionString = string.Empty;
    private int ntpSelectionIndex;
    private string ntpServerString = string.Empty;
    private string ntpServerString2 = string.Empty;

    List<string> items = new List<string>();
    public List<string> Items
    {
      get { return this.items; }
      set { this.items = value; }
    }

    Boolean visible;
    public Boolean Visible
    {
      get { return visible; }
      set
      {
        visible = value;
      }
    }


    bool ntpServerEditEnabled = false;
    private string ntpDefaultServerString = string.Empty;
    public string NtpDefaultServerString
    {
      get { return ntpDefaultServerString; }
      set
      {
        ntpDefaultServerString = value;
      }
    }
    public bool NtpServerEditEnabled
    {
      get { return ntpServerEditEnabled; }
      set
      {
        ntpServerEditEnabled = value;
        OnPropertyChanged("NtpServerEditEnabled");
      }
    }

    public string NtpServerString
    {
      get { return ntpServerString; }
      set
      {
        if (value != ntpServerString)
        {
          ntpServerString = value;
          OnPropertyChanged("NtpServerString");
          if (ApplyNtpServerCommand != null)
          {
            ApplyNtpServerCommand.Execute(this);
          }
        }
      }
    }
    public string NtpServerString2
    {
      get { return ntpServerString2; }
      set
      {
        if (value != ntpServerString2)
        {
          ntpServerString2 = value;
          OnPropertyChanged("NtpServerString2");
          if (ApplyNtpServerCommand != null)
          {
            ApplyNtpServerCommand.Execute(this);
          }
        }
      }
    }
    public int NtpSelectionIndex
    {
      get { return ntpSelectionIndex; }
      set
      {
        // A value of -1 (no selection) is ignored and the old index is kept.
        if (value == -1)
        {
          return;
        }
        if (value != ntpSelectionIndex)
        {
          ntpSelectionIndex = value;
          NtpSelectionString = Items[ntpSelectionIndex];
          OnPropertyChanged("NtpSelectionString");
          // The type command runs before the server strings are reset below; each reset that
          // changes a value then runs ApplyNtpServerCommand afterwards, once per field.
          if (ApplyNtpTypeCommand != null)
          {
            ApplyNtpTypeCommand.Execute(this);
          }

          // Set the visibility of server IP address field and set to  0.0.0.0 when change to LocalTime
          if (ntpSelectionString.ToUpper() == "NTP")
          {
            NtpServerEditEnabled = true;
            if (NtpServerString == "0.0.0.0")
            {
              NtpServerString = NtpDefaultServerString;
            }
          }
          else
          {
            NtpServerEditEnabled = false;
            NtpServerString = "0.0.0.0";
            NtpServerString2 = "0.0.0.0";
          }
        }
      }
    }

    public string NtpSelectionString
    {
      get { return ntpSelectionString; }
      set
      {
        if (value != ntpSelectionString)
        {
          ntpSelectionString = value;
          OnPropertyChanged("NtpSelectionString");
        }
      }
    }

    public NtpData(int ntpSelectionindex, List<string> ntpItems, string ntpServerString,
                   string ntpServerString2, string ntpDefaultServerString, PropertyData propNtpServeripAddressData, PropertyData propNtpServeripAddressData2,
                   ICommand applyNtpTypeCommand, ICommand applyNtpServerCommand)
    {
      // Commands are assigned last, so the setters below run no command while the object is built.
      items = ntpItems;
      NtpServerString = ntpServerString;
      NtpServerString2 = ntpServerString2;
      NtpDefaultServerString = ntpDefaultServerString;
      // The text is set before the index because the index field starts at 0: with
      // ntpSelectionindex 0 the index setter sees no change and skips its NTP handling. That is
      // why NtpServerEditEnabled is also set here.
      NtpSelectionString = ntpSelectionindex == -1 ? "" : ntpItems[ntpSelectionindex];
      NtpSelectionIndex = ntpSelectionindex;
      if (ntpSelectionString.ToUpper() == "NTP")
      {
        NtpServerEditEnabled = true;
      }
      else
      {
        NtpServerEditEnabled = false;
      }
      ApplyNtpTypeCommand = applyNtpTypeCommand;
      ApplyNtpServerCommand = applyNtpServerCommand;
      Visible = true;
      PropDataNtpServeripAddress = propNtpServeripAddressData;
      PropDataNtpServeripAddress2 = propNtpServeripAddressData2;
    }

    public NtpData()
    {
      items = new List<string>();
      NtpSelectionString = string.Empty;
      // The setter ignores -1, so the index stays 0 while the text stays empty.
      NtpSelectionIndex = -1;
      ntpServerString = string.Empty;
      ApplyNtpTypeCommand = null;
      ApplyNtpServerCommand = null;
      Visible = false;
      NtpDefaultServerString = string.Empty;
      PropDataNtpServeripAddress = null;
      PropDataNtpServeripAddress2 = null;
    }

  }
}
