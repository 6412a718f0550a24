/*
 * Describes the state shared between a property view and its group-dependency logic. It uses
 * string-keyed dictionaries for changed properties, enablement, visibility, labels, values, combo
 * lists and active view, plus group headers. Alongside these state dictionaries it has methods to
 * re-check behaviors, query a group's visibility for an element and map a view index to a model
 * index.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
  public interface IPropertyGroupDependency
  {
    Dictionary<string, PropertyControlViewModel> ChangedProperties { get; set; }
    Dictionary<string, bool> PropertiesEnable { get; set; }
    Dictionary<PropertyGroup, string> PropertyGroupsHeaders { get; set;}
    Dictionary<string, bool> PropertiesVisible { get; set; }
    Dictionary<string, string> PropertiesLabel { get; set; }
    Dictionary<string, int> PropertiesInt { get; set; }
    Dictionary<string, string> PropertiesString { get; set; }
    Dictionary<string, List<string>> PropertiesComboBoxList { get; set; }
    Dictionary<string, string> ActiveView { get; set; }
    /// <summary>
    /// Read-only, unlike the other dictionaries, and keyed by int rather than by property name.
    /// </summary>
    Dictionary<int, PropertyGroup> PropertyGroupsGui { get;  }
    List<string> PropertiesToReload { get; set; }
    void CheckBehaviors();
    bool GetGroupVisibility(int groupKey, Address elementAddress);
    int TranslateIndexFromViewToModel(IPropertyGui propertyGui, int selectedIndex);
  }
}
