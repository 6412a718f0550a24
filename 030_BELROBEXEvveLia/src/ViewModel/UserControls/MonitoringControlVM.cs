/*
 * Shared view-model logic for monitoring controls that show several tables of element property
 * rows. A refresh makes sure a table is checked, blanks the visible data in every row, and has the
 * shared property list process all properties again, with the refresh command disabled until it
 * finishes. The GetProperty variants register a property identifier with that list and set the GUI
 * type from the property's first behaviour; the enum variant also loads its display values.
 * Disposal disposes every row and empties Tables. FollowMe keeps a follow-me row and clears its
 * selection whenever that row is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using GalaSoft.MvvmLight.Command;

namespace BELROBEX.EvveLia.ViewModel.UserControls
{
  public class GroupSelectedEventArgs : EventArgs
  {
    public IElement SelectedGroupNode { get; private set; }

    public GroupSelectedEventArgs(IElement selectedGroupNode)
    {
      SelectedGroupNode = selectedGroupNode;
    }
  }

  public abstract class FollowMe
  {
    private ElementPropertyRowTag rowFollowMe;
    public abstract void HandleFollowMe();

    public ElementPropertyRowTag RowFollowMe
    {
      get { return rowFollowMe; }
      set
      {
        // The new row receives the previous one and supplies the row to store; the selection is
        // cleared before HandleFollowMe runs, so the handler starts from an empty
        // SelectedCollection.
        rowFollowMe = value.RowFollowMe(rowFollowMe) as ElementPropertyRowTag;
        SelectedCollection.Clear();
        HandleFollowMe();
      }
    }

    public System.Collections.ObjectModel.ObservableCollection<ElementPropertyRowTag> SelectedCollection { get; set; }

    protected FollowMe()
      : base()
    {
      SelectedCollection = new System.Collections.ObjectModel.ObservableCollection<ElementPropertyRowTag>(); 
    }

    public virtual void Clear()
    {
    }
  }

  /// <summary>
  /// Base class for two monitoring controls that have a lot to share.
  /// </summary>
  public abstract class MonitoringControlVM : BaseControl
  {
    private ICommand refreshCommand;

    private bool canRefresh = true;

    protected readonly ElementPropertyList MonitoringPropertyList;

    public ICommand RefreshCommand
    {
      get
      {
        // Created on first use and reused; its CanExecute reads CanRefresh, which is false while
        // Refresh is running.
        return refreshCommand ?? (refreshCommand = new RelayCommand<object>(x => Refresh(), x => CanRefresh));
      }
    }

    protected bool CanRefresh
    {
      get
      {
        return canRefresh;
      }
      set
      {
        canRefresh = value;
        OnPropertyChanged("CanRefresh");
      }
    }

    protected virtual void Refresh()
    {
      try
      {
        CanRefresh = false;

        // Unlike CheckFirstTable, this ignores visibility: when no table is checked, the first
        // table in the list is checked even if it is hidden.
        if (Tables.Any())
        {
          if (!Tables.Any(table => table.IsChecked))
            Tables.First().IsChecked = true;
        }

        foreach (Monitoring table in Tables)
          this.ClearMonitoringTable(table.Collection);

        MonitoringPropertyList.ProcessAllProperties();
      }
      finally
      {
        // Runs in finally, so the command is enabled again even if clearing or processing throws.
        CanRefresh = true;
      }
    }

    public List<Monitoring> Tables { get; set; }

    protected MonitoringControlVM()
    {
      MonitoringPropertyList = new ElementPropertyList();
      Tables = new List<Monitoring>();
    }

    protected override void OnDispose()
    {
      try
      {
        foreach (var group in Tables)
        {
          if (group.Collection != null)
          {
            // Only tables with a collection are walked; after this every row is disposed and
            // Tables is left empty.
            foreach (ElementPropertyRowTag row in group.Collection)
              row.Dispose();
          }
        }
        
        Tables.Clear();
      }
      catch (Exception exc)
      {
        // Failures during disposal are logged with the concrete type name and not rethrown.
        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, exc.ToString());
      }
    }

    protected void ClearMonitoringTable(IEnumerable<ElementRowTag> tableToClear)
    {
      // Rows of other ElementRowTag types are skipped and keep their data.
      foreach (var row in tableToClear.OfType<ElementPropertyRowTag>())
        row.ClearVisiblePropertyData();
    }

    /// <summary>
    /// Monitoring controls have the option to hide one or more tables, but they should always
    /// display at least one table.
    /// 
    /// If a visible table is already checked, nothing changes. Otherwise the first
    /// visible table is checked.
    /// </summary>
    public void CheckFirstTable()
    {
      foreach (var table in Tables)
      {
        if (table.IsVisible && table.IsChecked)
          return;
      }

      // If no table is visible, nothing gets checked.
      foreach (var table in Tables)
      {
        if (table.IsVisible)
        {
          table.IsChecked = true;
          return;
        }
      }
    }

    #region Adding Monitoring Properties
    private IPropertyGui GetProperty<TKey, TProperty>(Dictionary<TKey, FullPropertyIdentifier> propertySet, TKey key)
    {
      // A null dictionary or a missing key gives null, and nothing is added to the list.
      if (propertySet == null || !propertySet.ContainsKey(key))
        return null;

      MethodResult result;
      var property = MonitoringPropertyList.AddElementProperty(propertySet[key], out result);

      if (property != null)
        property.PropertyImplementationGUI.SetGuiType((property as PropertyGui<TProperty>).PropertyBehaviours[0].GuiType);

      return property;
    }

    public IPropertyGui GetProperty<TProperty>(FullPropertyIdentifier propertySet)
    {
      if (propertySet == null)
        return null;

      MethodResult result;
      var property = MonitoringPropertyList.AddElementProperty(propertySet, out result);

      if (property != null)
        property.PropertyImplementationGUI.SetGuiType(
          (property as PropertyGui<TProperty>).PropertyBehaviours[0].GuiType);

      return property;
    }

    /// <summary>
    /// Add a property to the monitoring list without returning it.
    /// </summary>
    public void AddProperty(FullPropertyIdentifier property)
    {
      if (property == null)
        return;

      MethodResult result;
      // The MethodResult from the add is discarded, so callers cannot tell whether it succeeded.
      MonitoringPropertyList.AddElementProperty(property, out result);
    }

    public IPropertyGui GetIntProperty<TKey>(Dictionary<TKey, FullPropertyIdentifier> propertySet, TKey key)
    {
      return GetProperty<TKey, int>(propertySet, key);
    }

    public IPropertyGui GetIntProperty(FullPropertyIdentifier property)
    {
      return GetProperty<int>(property);
    }

    public IPropertyGui GetStringProperty(FullPropertyIdentifier property)
    {
      return GetProperty<string>(property);
    }

    public IPropertyGui GetUintProperty(FullPropertyIdentifier property)
    {
      return GetProperty<uint>(property);
    }

    public IPropertyGui GetUintProperty<TKey>(Dictionary<TKey, FullPropertyIdentifier> propertySet, TKey key)
    {
      return GetProperty<TKey, uint>(propertySet, key);
    }

    public IPropertyGui GetStringProperty<TKey>(Dictionary<TKey, FullPropertyIdentifier> propertySet, TKey key)
    {
      return GetProperty<TKey, string>(propertySet, key);
    }

    public IPropertyGui GetEnumProperty(FullPropertyIdentifier property, Dictionary<int, string> values)
    {
      IPropertyGui result = GetProperty<int>(property);

      int i = 0;

      // The three lists are cleared first, so calling this again on the same property replaces its
      // values instead of adding to them.
      result.PropertyImplementationGUI.GetExtraInfoValues().Clear();
      result.PropertyImplementationGUI.VisibleInfoValues.Clear();
      result.PropertyImplementationGUI.GetEnumTranslation().Clear();

      foreach (KeyValuePair<int, string> keyValue in values)
      {
        result.PropertyImplementationGUI.GetExtraInfoValues().Add(keyValue.Value);
        result.PropertyImplementationGUI.VisibleInfoValues.Add(keyValue.Value);
        // Positions follow the dictionary's enumeration order: {5: "Off", 9: "On"} shows "Off",
        // "On" and pairs position 0 with key 5 and position 1 with key 9.
        result.PropertyImplementationGUI.AddToEnumTranslation(i, keyValue.Key);
        i++;
      }

      // The behaviour is marked as an enum before the GUI type is set again, so the type applied
      // reflects the enum setting.
      result.PropertyImplementationGUI.PropertyBehaviours[0].EmType = EmType.eenum;
      result.PropertyImplementationGUI.SetGuiType((result as PropertyGui<int>).PropertyBehaviours[0].GuiType);

      return result;
    }
    #endregion
  }
}
