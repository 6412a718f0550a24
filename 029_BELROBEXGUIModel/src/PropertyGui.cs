/*
 * Wraps a typed property so the GUI can show and edit it. Each constructor fills a GuiBaseContent
 * and a GUI implementation object with a translated label, range limits, a step value and a table
 * that maps combo-box indexes to enum values, then calls virtual setup hooks. Incoming
 * PropertyData enters through UpdatePropertyValue. ProcessIncomingPropertyValue turns the payload
 * into a string, the configured or measured cached value is stored, and an Update method writes
 * the display fields by the active behaviour's property type. Dependant, state and alarm handling
 * follow, and OnPropertyChanged runs last. Edits go the other way: GetEmImPropData and
 * GetNcPropData parse GUI strings back into typed PropertyData, turning combo indexes into enum
 * values. Most methods read PropertyBehaviours[ActiveBehaviour], so ActiveBehaviour must stay a
 * valid index into that list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.ElementManager;
using IElement = BELROBEX.GuiRD.IElement;
using ConnectionState = BELROBEX.ElementManager.ConnectionState;
using DevExpress.Xpf.Core;

namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Generic base for GUI properties whose payload type is T. T decides which
  /// GenericPropertyData&lt;X&gt; cast is taken in the enum branches, through the propertyValueType
  /// checks. The per-behaviour EmType decides how strings and payloads are converted in both
  /// directions.
  /// </summary>
  public abstract class PropertyGui<T> : Property<T>, IPropertyGui
  {
    #region member vars
    /// <summary>
    /// Set only by UpdatePropertyValue from the incoming alarm severity and read by GetAlarmStatus.
    /// Until the first update it holds the enum's default value.
    /// </summary>
    private EnumAlarmStatus alarmStatus;
    /// <summary>
    /// Created first in each constructor because later constructor steps write the label, limits
    /// and enum table into it. Its ParentProperty is set back to this instance.
    /// </summary>
    private readonly GuiBaseContent guiBaseContent;
    /// <summary>
    /// Comes from the model's expander-group lookup for the owning element's type. The stub-only
    /// constructor does not assign it, so it stays 0 unless a chaining constructor sets it.
    /// </summary>
    private readonly int groupExpander;
    /// <summary>
    /// Behaviour list indexed by ActiveBehaviour. Every lookup of the form
    /// PropertyBehaviours[ActiveBehaviour] throws ArgumentOutOfRangeException when the list is
    /// shorter than ActiveBehaviour + 1.
    /// </summary>
    private List<GuiPropertyBehaviour> propertyBehaviours;
    /// <summary>
    /// Always typeof(T). It is compared against int, uint and bool to choose which
    /// GenericPropertyData cast to read, so a T outside those three skips the enum-specific
    /// branches.
    /// </summary>
    private Type propertyValueType;
    /// <summary>
    /// Raised for a dependant property by another property's ProcessDependantProperties.
    /// RaiseBehaviourChangedEvent invokes it without a null check, so callers first ask
    /// HasBehaviourChangedHandler.
    /// </summary>
    public event EventHandler BehaviourChanged;
    #endregion member vars

    #region Properties
    /// <summary>
    /// Behaviours depending on another property value 
    /// </summary>
    public EnumGuiDependantBehaviour DependantBehaviour { get; set; }

    /// <summary>
    /// indicating that the property is a participant in a dependancy relationship
    /// </summary>
    public bool DependantParent { get; set; }

    /// <summary>
    /// holds the value of a behaviour dependency relation
    /// </summary>
    public int ActiveBehaviour { get; set; }

    /// <summary>
    /// Property type
    /// </summary>
    public PropertyType EmPropertyType
    {
      // Not stored here: both accessors go straight to PropertyImplementationGUI, so that object
      // must be assigned before this property is read or written.
      get
      {
        return PropertyImplementationGUI.EmPropertyType;
      }
      set
      {
        PropertyImplementationGUI.EmPropertyType = value;
      }
    }

    /// <summary>
    /// Text list used by the Reading and Setting extra-info paths, where an enum index picks the
    /// entry to show. The server-type constructor fills it from the nested Values enum, one entry
    /// per enum member, in index order.
    /// </summary>
    public List<string> ExtraInfoValues { get; set; }
    /// <summary>
    /// Holds the validity flag of the last configured update; it starts false in every constructor.
    /// </summary>
    public bool ValidProperty { get; set; }

    /// <summary>
    /// Defaults to eEm in the stub constructor and is overwritten by the server-type constructors
    /// with the supplied owner.
    /// </summary>
    public EPropertyOwner PropertyOwner { get; set; }
    /// <summary>
    /// Serves as the outgoing PropertyName (through GetNetworkDefinition) and as the translation
    /// key of the label. It is also compared in upper case against fixed names such as
    /// EXPECTEDSTATE to route state changes.
    /// </summary>
    public string NetworkDefinition { get; set; }
    /// <summary>
    /// Owning element. The first constructor uses parent as IElement, so it is null when the parent
    /// is not an IElement, and the many log calls that read Element.ElementAddress would then
    /// throw.
    /// </summary>
    public IElement Element { get; set; }
    /// <summary>
    /// Text shown in the extra field; set to empty when an invalid value arrives.
    /// </summary>
    public string ExtraInfoValue { get; set; }
    /// <summary>
    /// Selected entry in the extra list. -1 is written when the incoming value is invalid and marks
    /// no selection.
    /// </summary>
    public int SelectedExtraItemsIndex { get; set; }

    // Properties in a propertyTable have the following properties
    public bool TableProperty { get; set; }
    /// <summary>
    /// Empty for ordinary properties. When set, it feeds GetHashCode and the PropertyIdentifier
    /// used to refetch dependant properties.
    /// </summary>
    public string TableName { get; set; }
    /// <summary>
    /// Row key paired with TableName; it is passed unchanged into the PropertyIdentifier for a
    /// dependant refetch.
    /// </summary>
    public string TableRow { get; set; }

    /// <summary>
    /// Read-only view of the behaviour list; the reference is fixed at construction, so loaders add
    /// to this same list rather than replace it.
    /// </summary>
    public List<GuiPropertyBehaviour> PropertyBehaviours { get { return propertyBehaviours; } }
    // Can be overridden in several of the derived Gui property classes. 
    public bool InvalidValueSetsDefault { get; set; }
    #endregion Properties

    #region Creation
    /// <summary>
    /// Create GuiProperty from a Common Property (This is a property which is defined on the Element side and send TO the server, but has no Property image on the server)
    /// </summary>
    protected PropertyGui(BELROBEX.Common.Model.IPropertyContainer parent, IPropertyImplementationCommon<T> propertyImplementationCommon,
      IPropertyImplementationGUI propertyImplementationGui, string expanderDefinition)
      : base(parent, propertyImplementationCommon)
    {
      // Must exist before anything below, since the label, limits and enum texts are written into
      // it during this constructor.
      guiBaseContent = new GuiBaseContent();
      propertyBehaviours = new List<GuiPropertyBehaviour>();
      // The supplied GUI implementation must be a PropertyImplementationGUI<T>. Otherwise the
      // as-cast on the next line yields null and setting OwningProperty throws.
      PropertyImplementationGUI = propertyImplementationGui;
      (PropertyImplementationGUI as PropertyImplementationGUI<T>).OwningProperty = this;
      ValidProperty = false;
      TableProperty = false;
      TableName = string.Empty;
      TableRow = string.Empty;
      // Null when the parent container is not an IElement; the later logging and element lookups
      // assume a non-null element.
      Element = parent as IElement;
      ConfiguredValue = new CachedValue<T>();
      MeasuredValue = new CachedValue<T>();
      // The group is looked up by the parent's runtime type, not by T, so two properties of one
      // type on different element classes can land in different groups.
      groupExpander = Statics.ItsIModel.GetExpanderGroup(parent.GetType(), expanderDefinition);
      ExtraInfoValues = new List<string>();
      // The network name is the class name of the common implementation object; the label and all
      // outgoing PropertyName values derive from it.
      NetworkDefinition = PropertyImplementationCommon.GetType().Name;
      guiBaseContent.ParentProperty = this;
      guiBaseContent.GuiLabel = GuiTranslation.Translate(NetworkDefinition);
      // -1 from GetMinimum, GetMaximum or GetStepSize means not supplied, and GuiBaseContent then
      // keeps its own default. For example a minimum of 0 is copied, while -1 leaves the field
      // untouched.
      int min = PropertyImplementationCommon.GetMinimum();
      if (min != -1)
      {
        guiBaseContent.MinIntValue = min;
      }
      int max = PropertyImplementationCommon.GetMaximum();
      if (max != -1)
      {
        guiBaseContent.MaxIntValue = max;
      }
      int step = PropertyImplementationCommon.GetStepSize();
      if (step != -1)
      {
        guiBaseContent.StepValue = step;
      }
      // The same translated label is also handed to the GUI implementation, so both display
      // objects show identical text.
      PropertyImplementationGUI.SetGuiLabel(GuiTranslation.Translate(NetworkDefinition));
      // Written through the GUI implementation, since EmPropertyType has no backing field of its
      // own.
      PropertyImplementationGUI.EmPropertyType = PropertyImplementationCommon.GetPropertyType();
      propertyValueType = typeof(T);

      // validStringValues is indexed with the same i as validEnumValues, so it must have at least
      // as many entries, or the loop throws.
      List<int> validEnumValues = propertyImplementationCommon.GetValidEnumValues();
      List<string> validStringValues = propertyImplementationCommon.GetValidStringValues();
      T defaultValue = PropertyImplementationCommon.GetDefaultValue();
      
      // Builds the combo table position by position. For enum values [3, 7] with names ["Off",
      // "On"], index 0 maps to 3 and index 1 to 7, and the translated names fill both the extra
      // and the visible lists.
      if (validEnumValues.Count > 0)
      {
        for (int i = 0; i < validEnumValues.Count; i++)
        {
          string guitext = GuiTranslation.Translate(validStringValues[i]);
          if (string.IsNullOrEmpty(guitext))
          {
            // When no translation exists, the numeric value is shown, formatted with N0 so it
            // carries group separators in the current culture.
            guitext = string.Format("{0:N0}", validEnumValues[i]);
          }
          PropertyImplementationGUI.GetExtraInfoValues().Add(guitext);
          PropertyImplementationGUI.VisibleInfoValues.Add(guitext);
          PropertyImplementationGUI.AddToEnumTranslation(i, validEnumValues[i]);
        }
      }
      // The setup calls below are virtual and run inside the base constructor, so a derived
      // override executes before the derived constructor's own body.
      InvalidValueSetsDefault = false;
      LoadPropertyBehaviours();
      SetGuiPropertyWizard();
      AddClearExpectedValueEntry();
      // group dependancy is configured later.
      IsInGroupDependency = false;
    }

    /// <summary>
    /// Create GuiProperty from another GuiProperty (usefull for dynamic created properties)
    /// </summary>
    protected PropertyGui(BELROBEX.Common.Model.IPropertyContainer parent, PropertyType propertyType, string networkDefinition)
      : base(parent, new PropertyImplementationCommonStub<T>())
    {
      // Builds a property around stub implementations for properties created at runtime. No
      // behaviours are loaded and no expander group is assigned here; the chaining server-type
      // constructors add both.
      guiBaseContent = new GuiBaseContent();
      propertyBehaviours = new List<GuiPropertyBehaviour>();
      SelectedExtraItemsIndex = 0;
      ExtraInfoValue = string.Empty;
      PropertyOwner = EPropertyOwner.eEm;
      ExtraInfoValues = new List<string>();
      ActiveBehaviour = 0;
      ValidProperty = false;
      TableProperty = false;
      TableName = string.Empty;
      TableRow = string.Empty;
      DependantParent = false;
      DependantBehaviour = EnumGuiDependantBehaviour.eGetValues;
      // Name comes from the networkDefinition argument, while NetworkDefinition itself is left
      // unset here; the chaining constructors assign it afterwards.
      Name = networkDefinition;
      ConfiguredValue = new CachedValue<T>();
      MeasuredValue = new CachedValue<T>();
      propertyValueType = typeof(T);
      (PropertyImplementationCommon as PropertyImplementationCommonStub<T>).OwningProperty = this;
      (PropertyImplementationCommon as PropertyImplementationCommonStub<T>).SetPropertyType(propertyType);
      // A fresh GUI stub owned by this property; the chaining server-type constructor by name
      // replaces it with another stub.
      PropertyImplementationGUI = new PropertyImplementationGUIStub<T>();
      (PropertyImplementationGUI as PropertyImplementationGUIStub<T>).OwningProperty = this;
      // has to be set True only by specific property implementations;
      PropertyImplementationGUI.StateChangeProperty = false;
      InvalidValueSetsDefault = false;
      IsInGroupDependency = false;
    }

    /// <summary>
    /// Create GuiProperty from a Server Property type class
    /// </summary>
    protected PropertyGui(IModelElement parent, Type type, string expanderDefinition, string networkDefinition,
      EPropertyOwner propOwner, PropertyType propType)
      : this(parent as BELROBEX.Common.Model.IPropertyContainer, propType, networkDefinition)
    {
      // Runs after the stub constructor has finished, so the GUI stub created there is replaced by
      // this new one. OwningProperty must be set again on the replacement.
      PropertyImplementationGUI = new PropertyImplementationGUIStub<T>();
      (PropertyImplementationGUI as PropertyImplementationGUIStub<T>).OwningProperty = this;
      Element = parent;
      ValidProperty = false;
      TableProperty = false;
      TableName = string.Empty;
      TableRow = string.Empty;
      propertyValueType = typeof(T);
      ConfiguredValue = new CachedValue<T>();
      MeasuredValue = new CachedValue<T>();
      // Unlike the first constructor, the expander group comes from the explicit type argument
      // rather than from the parent's runtime type.
      groupExpander = Statics.ItsIModel.GetExpanderGroup(type, expanderDefinition);
      NetworkDefinition = networkDefinition;
      guiBaseContent.GuiLabel = GuiTranslation.Translate(NetworkDefinition);
      PropertyOwner = propOwner;
      // Goes through the EmPropertyType setter into the new GUI stub, so it has to follow the stub
      // assignment above.
      EmPropertyType = propType;
      guiBaseContent.ParentProperty = this;
      InvalidValueSetsDefault = false;
      propertyValueType = typeof(T);
      // Setup hooks run after all fields are filled; here the clear-expected entry is added before
      // the wizard is set, which is the reverse of the first constructor's order.
      LoadPropertyBehaviours();
      AddClearExpectedValueEntry();
      SetGuiPropertyWizard();
      IsInGroupDependency = false;
    }

    /// <summary>
    /// Create GuiProperty from a Server Property type class
    /// </summary>
    protected PropertyGui(IModelElement parent, Type type, string expanderDefinition, Type serverPropType,
      EPropertyOwner propOwner, PropertyType propType)
      : this(parent as BELROBEX.Common.Model.IPropertyContainer, propType, serverPropType.Name)
    {
      // Same as the name-based server constructor, but the network name is the server property
      // class name and the limits and enum texts are read by reflection from that class.
      Element = parent;
      groupExpander = Statics.ItsIModel.GetExpanderGroup(type, expanderDefinition);
      NetworkDefinition = serverPropType.Name;
      guiBaseContent.GuiLabel = GuiTranslation.Translate(NetworkDefinition);
      PropertyOwner = propOwner;
      EmPropertyType = propType;
      guiBaseContent.ParentProperty = this;
      ValidProperty = false;
      TableProperty = false;
      TableName = string.Empty;
      TableRow = string.Empty;
      propertyValueType = typeof(T);
      ConfiguredValue = new CachedValue<T>();
      MeasuredValue = new CachedValue<T>();

      // configure min and max
      try
      {
        // Looks for public fields named Maximum, Minimum and Step on the server property class. A
        // field that is absent gives null and is simply skipped.
        FieldInfo maxfi = serverPropType.GetField("Maximum");
        FieldInfo minfi = serverPropType.GetField("Minimum");
        FieldInfo stepfi = serverPropType.GetField("Step");
        if (minfi != null)
        {
          // For a static field FieldInfo.GetValue ignores its object argument. The (int) unboxing
          // throws when the field is not an int, and the catch below then logs it; any limit
          // assigned before the failing one stays set.
          object minvalue = minfi.GetValue(serverPropType);
          guiBaseContent.MinIntValue = (int)minvalue;
        }
        if (maxfi != null)
        {
          object maxvalue = maxfi.GetValue(serverPropType);
          guiBaseContent.MaxIntValue = (int)maxvalue;
        }
        if (stepfi != null)
        {
          object stepvalue = stepfi.GetValue(serverPropType);
          guiBaseContent.StepValue = (int)stepvalue;
        }
      }
      catch (Exception ex)
      {
        // A failure here is only logged and construction continues, so the property may have none,
        // some or all of its limits configured.
        Logging.Write(KnownTracer.WCF, TracingLevel.Error, "GuiProperty constructor: Determine Min max failed for property {0},  Error: {1}", GetNetworkDefinition(), ex.ToString());
      }

      // setup enum translation
      try
      {
        // A nested enum named Values supplies the choice list; Enum.GetValues returns members
        // ordered by their underlying values, and that order defines the combo indexes.
        Type valuesEnum = serverPropType.GetNestedType("Values");
        if (valuesEnum != null)
        {
          int i = 0;
          foreach (object enumValue in Enum.GetValues(valuesEnum))
          {
            // Each member adds its translated name to ExtraInfoValues and VisibleInfoValues and a
            // table entry. For Values {Off = 0, On = 5}, index 0 maps to 0 and index 1 maps to 5.
            ExtraInfoValues.Add(GuiTranslation.Translate(enumValue.ToString()));
            guiBaseContent.VisibleInfoValues.Add(GuiTranslation.Translate(enumValue.ToString()));
            // Unboxing with (int) requires an int-based enum; any other underlying type throws,
            // and the catch logs the error, leaving the entries added so far.
            guiBaseContent.AddToEnumTranslation(i, (int)enumValue);
            i++;
          }
        }
      }
      catch (Exception ex)
      {
        Logging.Write(KnownTracer.WCF, TracingLevel.Error, "GuiProperty constructor: Determine enum values failed for property {0},  Error: {1}", GetNetworkDefinition(), ex.ToString());
      }
      InvalidValueSetsDefault = false;
      // Setup hooks run only after the limits and enum table are in place, so overrides can rely
      // on them.
      LoadPropertyBehaviours();
      AddClearExpectedValueEntry();
      SetGuiPropertyWizard();
      IsInGroupDependency = false;
    } 
    #endregion Creation

    /// <summary>
    /// Converts an incoming payload into the display string for the active behaviour's EmType and
    /// reports validity as the negation of ValueNotValid. Each branch casts propdata to one
    /// GenericPropertyData&lt;X&gt;; the payload's runtime type must match that X, or the null from
    /// the as-cast throws when read.
    /// </summary>
    public string ProcessIncomingPropertyValue(PropertyData propdata, out bool valueValid, ChangedPropertyType changedPropertyType = ChangedPropertyType.eMeasuredProperty)
    {
      string valueString = string.Empty;
      valueValid = false;

        // Only the active behaviour is consulted, so changing ActiveBehaviour changes how the same
        // payload is rendered.
        EmType emType = PropertyBehaviours[ActiveBehaviour].EmType;
        switch (emType)
        {
          case EmType.eenum:
            // Enum payloads become a combo index rather than the raw value. With the table 0→3,
            // 1→7, an incoming 7 yields "1". For a T other than int or bool, valueValid stays
            // false and the string stays empty.
            if (propertyValueType == typeof(int))
            {
              valueValid = !(propdata as GenericPropertyData<int>).ValueNotValid;
              if (valueValid)
              {
                int translateIndex = TranslateEnumValueToIndex((propdata as GenericPropertyData<int>).Value);
                valueString = translateIndex.ToString();
              }
            }
            else if (propertyValueType == typeof(bool))
            {
              valueValid = !(propdata as GenericPropertyData<bool>).ValueNotValid;
              if (valueValid)
              {
                // Bool enums bypass the table: false becomes "0" and true becomes "1" through
                // Convert.ToInt32.
                int translateIndex = Convert.ToInt32((propdata as GenericPropertyData<bool>).Value);
                valueString = translateIndex.ToString();
              }
            }
            break;
          case EmType.euintReadEnumWrite:
            // Configured values of this type are shown as combo indexes, while measured values are
            // shown as the raw unsigned number. The configured branch computes the string even
            // when the value is flagged invalid.
            if (changedPropertyType == ChangedPropertyType.eConfiguredProperty)
            {
              valueValid = !(propdata as GenericPropertyData<uint>).ValueNotValid;
              //Convert enum-value to Index-value:
              uint propertyValue = (propdata as GenericPropertyData<uint>).Value;
              valueString = TranslateEnumValueToIndex((int)propertyValue).ToString();
            }
            else
            {
              valueValid = !(propdata as GenericPropertyData<uint>).ValueNotValid;
              valueString = (propdata as GenericPropertyData<uint>).Value.ToString();
            }
            break;
          case EmType.eint:
            valueValid = !(propdata as GenericPropertyData<int>).ValueNotValid;
            valueString = (propdata as GenericPropertyData<int>).Value.ToString();
            break;
          case EmType.euint:
            valueValid = !(propdata as GenericPropertyData<uint>).ValueNotValid;
            valueString = (propdata as GenericPropertyData<uint>).Value.ToString();
            break;
          case EmType.eulong:
            valueValid = !(propdata as GenericPropertyData<ulong>).ValueNotValid;
            valueString = (propdata as GenericPropertyData<ulong>).Value.ToString();
            break;
          case EmType.estring:
            valueValid = !(propdata as GenericPropertyData<string>).ValueNotValid;
            valueString = (propdata as GenericPropertyData<string>).Value;
            break;
          case EmType.eboolean:
            valueValid = !(propdata as GenericPropertyData<bool>).ValueNotValid;
            valueString = (propdata as GenericPropertyData<bool>).Value.ToString();
            break;
          case EmType.eunknown:
            // The payload type is read from the first generic argument of propdata's runtime type,
            // so the branch follows whatever GenericPropertyData<X> actually arrived.
            Type uniontype = propdata.GetType().GetGenericArguments()[0];
            if (uniontype == typeof(int))
            {
              valueValid = !(propdata as GenericPropertyData<int>).ValueNotValid;
              valueString = (propdata as GenericPropertyData<int>).Value.ToString();
            }
            if (uniontype == typeof(uint))
            {
              valueValid = !(propdata as GenericPropertyData<uint>).ValueNotValid;
              valueString = (propdata as GenericPropertyData<uint>).Value.ToString();
            }
            else if (uniontype == typeof(string))
            {
              valueValid = !(propdata as GenericPropertyData<string>).ValueNotValid;
              valueString = (propdata as GenericPropertyData<string>).Value;
            }
            else if (uniontype == typeof(bool))
            {
              valueValid = !(propdata as GenericPropertyData<bool>).ValueNotValid;
              valueString = (propdata as GenericPropertyData<bool>).Value.ToString();
            }

            break;
          default:
            // Unknown EmType values report invalid with an empty string, so callers clear their
            // display.
            valueValid = false;
            valueString = string.Empty;
            break;
        }
      return valueString;
    }

    /// <summary>
    /// Call when a valid value of the property has been received
    /// </summary>
    public virtual void UpdateConfiguredPropertyValue(string value, PropertyData propdata, bool valueValid)
    {
      // Shows a configured value. The derived-class hooks run before the update and after it; the
      // value is translated first when the behaviour asks for it, and the behaviour's property
      // type chooses which display fields are written.
      Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "VIRTUAL UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Type: {4}",
        Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());

      // Runs before ValidProperty is updated, so an override still sees the previous validity.
      CheckPropertyCondition();
      ValidProperty = valueValid;
      value = GetTranslatedValue(value);

      switch (PropertyBehaviours[ActiveBehaviour].EmPropertyType)
      {
        // WriteThrough writes into GuiBaseContent. Enum values pick the selected index from the
        // table, and the visible text is the entry at that index in the GUI implementation's
        // VisibleInfoValues list.
        case PropertyType.WriteThrough:
          if (valueValid)
          {
            if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum)
            {
              if (propertyValueType == typeof(int))
              {
                // The incoming value must map to an index inside VisibleInfoValues, or the list
                // indexer throws.
                GuiBaseContent.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value)));
                GuiBaseContent.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value))];
              }
              if (propertyValueType == typeof(uint))
              {
                GuiBaseContent.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<uint>).Value)));
                GuiBaseContent.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<uint>).Value))];
              }
              else if (propertyValueType == typeof(bool))
              {
                GuiBaseContent.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value)));
                GuiBaseContent.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value))];
              }
            }
            else
            {
              GuiBaseContent.VisibleInfoValue = value;
            }
          }
          else
          {
            // An invalid value blanks the text and sets the index to -1, which marks no selection.
            GuiBaseContent.VisibleInfoValue = string.Empty;
            GuiBaseContent.SetSelectedVisibleItemsIndex(-1);
          }
          break;
        // DatabaseProperty writes through PropertyImplementationGUI instead of GuiBaseContent. The
        // text comes from the table only for an enum shown in a combo box; any other case shows
        // the translated value string.
        case PropertyType.DatabaseProperty:
          if (valueValid)
          {
            if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum && (PropertyBehaviours[ActiveBehaviour].GuiType == IPropertyImplementationGUI.EGuiType.ComboBox))
            {
              PropertyImplementationGUI.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value))];
            }
            else if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum && (PropertyBehaviours[ActiveBehaviour].GuiType == IPropertyImplementationGUI.EGuiType.ComboBox))
            {
              PropertyImplementationGUI.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value))];
            }
            else
            {
              PropertyImplementationGUI.VisibleInfoValue = value;
            }

            // For combo boxes the selection is set separately. Enum payloads go through the table,
            // while a non-enum combo uses the int payload directly as the index; that path assumes
            // an int payload.
            if (PropertyBehaviours[ActiveBehaviour].GuiType == IPropertyImplementationGUI.EGuiType.ComboBox)
            {
              if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum)
              {
                if (propertyValueType == typeof(int))
                {
                  PropertyImplementationGUI.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value)));
                }
                else if (propertyValueType == typeof(uint))
                {
                  PropertyImplementationGUI.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<uint>).Value)));
                }
                else if (propertyValueType == typeof(bool))
                {
                  PropertyImplementationGUI.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value)));
                }
              }
              else
              {
                PropertyImplementationGUI.SetSelectedVisibleItemsIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value));
              }
            }
          }
          else
          {
            PropertyImplementationGUI.VisibleInfoValue = "";
            PropertyImplementationGUI.SetSelectedVisibleItemsIndex(-1);
          }
          break;
        // Setting follows the DatabaseProperty path but already sets the selected index together
        // with the text in the enum combo case.
        case PropertyType.Setting:
          if (valueValid)
          {
            if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum && (PropertyBehaviours[ActiveBehaviour].GuiType == IPropertyImplementationGUI.EGuiType.ComboBox))
            {
              PropertyImplementationGUI.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value)));
              PropertyImplementationGUI.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value))];
            }
            else if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum && (PropertyBehaviours[ActiveBehaviour].GuiType == IPropertyImplementationGUI.EGuiType.ComboBox))
            {
              PropertyImplementationGUI.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value)));
              PropertyImplementationGUI.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value))];
            }
            else
            {
              PropertyImplementationGUI.VisibleInfoValue = value;
            }

            if (PropertyBehaviours[ActiveBehaviour].GuiType == IPropertyImplementationGUI.EGuiType.ComboBox)
            {
              if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum)
              {
                if (propertyValueType == typeof(int))
                {
                  PropertyImplementationGUI.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value)));
                }
                else if (propertyValueType == typeof(uint))
                {
                  PropertyImplementationGUI.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<uint>).Value)));
                }
                else if (propertyValueType == typeof(bool))
                {
                  PropertyImplementationGUI.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value)));
                }
              }
              else
              {
                PropertyImplementationGUI.SetSelectedVisibleItemsIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value));
              }
            }
          }
          else
          {
            PropertyImplementationGUI.VisibleInfoValue = "";
            PropertyImplementationGUI.SetSelectedVisibleItemsIndex(-1);
          }
          break;
        // Reading sends configured values to this class's extra fields. Enum values replace the
        // raw string with the ExtraInfoValues entry at the translated index.
        case PropertyType.Reading:
          if (valueValid)
          {
            ExtraInfoValue = value;
            if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum)
            {
              if (propertyValueType == typeof(int))
              {
                SelectedExtraItemsIndex = TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value));
                ExtraInfoValue = ExtraInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value))];
              }
              else if (propertyValueType == typeof(uint))
              {
                SelectedExtraItemsIndex = TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<uint>).Value));
                ExtraInfoValue = ExtraInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<uint>).Value))];
              }
              else if (propertyValueType == typeof(bool))
              {
                SelectedExtraItemsIndex = TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value));
                ExtraInfoValue = ExtraInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value))];
              }
            }
          }
          else
          {
            ExtraInfoValue = string.Empty;
            SelectedExtraItemsIndex = -1;
          }
          break;
        default:
          break;
      }
      // Receives the translated value, not the raw one.
      CheckPostPropertyCondition(value);
    }

    /// <summary>
    /// Translates with the Properties module only when the active behaviour sets TranslateValue;
    /// otherwise the string passes through unchanged.
    /// </summary>
    protected string GetTranslatedValue(string value)
    {
      if (PropertyBehaviours[ActiveBehaviour].TranslateValue)
      {
        value = GuiTranslation.Translate(value, ModuleType.Properties);
      }
      return value;
    }

    /// <summary>
    /// Call when a valid value of the property has been received
    /// </summary>
    public virtual void UpdateMeasuredPropertyValue(string value, PropertyData propdata, bool valueValid, bool isDirty = false)
    {
      //Remove buggy char at end of value string:
      if (valueValid && value != null)
      {
        // String.Replace removes every null character, not only a trailing one; for example
        // "abc\0" becomes "abc". This runs only for valid, non-null values.
        value = value.Replace("\0", "");
      }
      Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "VIRTUAL UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Type: {4}",
        Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());

      // Shows a measured value. It does no translation and calls no condition hooks; the property
      // type decides whether the extra or the visible fields receive the value.
      switch (propertyBehaviours[ActiveBehaviour].EmPropertyType)
      {
        // Setting places the measured value in the extra fields, while its configured value fills
        // the visible ones, so both can be shown side by side.
        case PropertyType.Setting:
          if (valueValid)
          {
            ExtraInfoValue = value;
            // For int and bool enums the raw text is replaced by the table entry; for any other T
            // the raw string assigned just above remains.
            if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum)
            {
              if (propertyValueType == typeof(int))
              {
                SelectedExtraItemsIndex = TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value));
                ExtraInfoValue = ExtraInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value))];
              }
              else if (propertyValueType == typeof(bool))
              {
                SelectedExtraItemsIndex = TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value));
                ExtraInfoValue = ExtraInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value))];
              }
            }
          }
          else
          {
            ExtraInfoValue = string.Empty;
            SelectedExtraItemsIndex = -1;
          }
          break;
        // These three types display measured values in the visible fields of GuiBaseContent, with
        // enum texts looked up through the table.
        case PropertyType.WriteThrough:
        case PropertyType.Indication:
        case PropertyType.Reading:
          if (valueValid)
          {
            if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum)
            {
              if (propertyValueType == typeof(int))
              {
                GuiBaseContent.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value)));
                GuiBaseContent.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value))];
              }
              else if (propertyValueType == typeof(bool))
              {
                GuiBaseContent.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value)));
                GuiBaseContent.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value))];
              }
            }
            else
            {
              GuiBaseContent.VisibleInfoValue = value;
            }
          }
          else
          {
            GuiBaseContent.VisibleInfoValue = string.Empty;
            GuiBaseContent.SetSelectedVisibleItemsIndex(-1);
          }
          break;
        // Cached and Information properties show measured values only when the model's debug flag
        // is on; otherwise the update changes no display field.
        case PropertyType.CachedWriteThrough:
        case PropertyType.Information:
        case PropertyType.CachedReadThrough:
          if (Statics.ItsIModel.AppDebugEnabled)
          {
            if (valueValid)
            {
              if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum)
              {
                if (propertyValueType == typeof(int))
                {
                  GuiBaseContent.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value)));
                  GuiBaseContent.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value))];
                }
                else if (propertyValueType == typeof(bool))
                {
                  GuiBaseContent.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value)));
                  GuiBaseContent.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value))];
                }
              }
              else
              {
                GuiBaseContent.VisibleInfoValue = value;
              }
            }
            else
            {
              GuiBaseContent.VisibleInfoValue = string.Empty;
              GuiBaseContent.SetSelectedVisibleItemsIndex(-1);
            }
          }
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Update from a PropertyData received from client (FOR NEW BASED ON PROPERTYDATA)
    /// </summary>
    public void UpdatePropertyValue(PropertyData propdata, ChangedPropertyType type = ChangedPropertyType.eMeasuredProperty, bool processState = true, bool isDirty = false)
    {
      // Payloads of any other generic type are silently ignored, and nothing below runs, not even
      // OnPropertyChanged.
      GenericPropertyData<T> genericProps = propdata as GenericPropertyData<T>;
      bool valueValid;
      if (genericProps == null)
      {
        return;
      }

      // Display conversion happens once here, and the same string feeds both the configured and
      // the measured paths.
      string value = ProcessIncomingPropertyValue(genericProps, out valueValid, type);

      if (valueValid)
      {
        Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "UpdatePropertyValue: {0}, {1}, {2},  value {3}, dirty: {4}",
          Element.ElementAddress, NetworkDefinition, type.ToString(), value, isDirty);
      }
      else
      {
        Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "UpdatePropertyValue: {0}, {1}, {2}, dirty: {3}, not valid",
          Element.ElementAddress, NetworkDefinition, type.ToString(), isDirty);
      }

      // The cached value is stored before the display update, so overrides of the Update methods
      // can already read the new ConfiguredValue or MeasuredValue.
      if (type == ChangedPropertyType.eConfiguredProperty)
      {
        // The MethodResult from Set is not inspected afterwards.
        MethodResult result = new MethodResult();
        ConfiguredValue.Set(new NullableValue<T>(genericProps.Value, genericProps.ValueNotValid), ref result);
        UpdateConfiguredPropertyValue(value, propdata, valueValid);

        if (valueValid)
        {
          // Dependant handling receives the raw payload text, which ProcessDependantProperties
          // converts with Convert.ToInt32, so only integer-valued parents can drive dependants.
          if (DependantParent)
          {
            ProcessDependantProperties(PropertyImplementationCommon.GetType(), genericProps.Value.ToString());
          }

          // State processing needs StateChangeProperty and either processState, one of the two
          // fixed names, or an element type derived from a listed class. IsSubclassOf is strict,
          // so an element whose type is exactly MeasuredCard does not match.
          if (PropertyImplementationGUI.StateChangeProperty && (processState
            || NetworkDefinition.ToUpper() == "EXPECTEDSTATE"
            || NetworkDefinition.ToUpper() == "LINKSTATE"
            || Element.GetType().IsSubclassOf(typeof(MeasuredCard))
            || Element.GetType().IsSubclassOf(typeof(MeasuredLink))
            || Element.GetType().IsSubclassOf(typeof(MeasuredNode))
            || Element.GetType().IsSubclassOf(typeof(LinkEndPoint))
            || Element.GetType().IsSubclassOf(typeof(MeasuredRoot))
            || Element.GetType().IsSubclassOf(typeof(GroupNode))))
          {
            ProcessStateChangeProperties(this, genericProps.Value.ToString());
          }
        }
      }
      else
      {
        MethodResult result = new MethodResult();
        // Measured updates skip the dependant and state handling, which only react to valid
        // configured values.
        MeasuredValue.Set(new NullableValue<T>(genericProps.Value, genericProps.ValueNotValid), ref result);
        UpdateMeasuredPropertyValue(value, propdata, valueValid, isDirty);
      }

      // A null AlarmId resets the status to None. Otherwise the severity is mapped: None and
      // Warning give None, Minor and Major give MinorAlarm, Critical gives MajorAlarm, and
      // Indeterminate gives CriticalAlarm.
      if (propdata.AlarmState.AlarmId != null)
      {
        Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "UpdatePropertyValue: AlarmId not null: {0}, {1}, Severity: {2}",
            Element.ElementAddress, NetworkDefinition, propdata.AlarmState.Severity);
        switch (propdata.AlarmState.Severity)
        {
          case AlarmSeverity.None:
            alarmStatus = EnumAlarmStatus.None;
            break;
          case AlarmSeverity.Warning:
            alarmStatus = EnumAlarmStatus.None;
            break;
          case AlarmSeverity.Minor:
            alarmStatus = EnumAlarmStatus.MinorAlarm;
            break;
          case AlarmSeverity.Major:
            alarmStatus = EnumAlarmStatus.MinorAlarm;
            break;
          case AlarmSeverity.Critical:
            alarmStatus = EnumAlarmStatus.MajorAlarm;
            break;
          case AlarmSeverity.Indeterminate:
            alarmStatus = EnumAlarmStatus.CriticalAlarm;
            break;
          default:
            alarmStatus = EnumAlarmStatus.None;
            break;
        }
      }
      else
      {
        alarmStatus = EnumAlarmStatus.None;
      }
      // Always raised after a typed payload was processed, so the view refreshes even for invalid
      // values.
      OnPropertyChanged();
    }

    /// <summary>
    /// Routes by the upper-cased name of prop, not of this instance. EXPECTEDSTATE goes to the link
    /// handling, ALARMSTATEPROPERTY or CONNECTIONSTATE go to the alarm handling, and any other
    /// name, LINKSTATE included, does nothing.
    /// </summary>
    public void ProcessStateChangeProperties(PropertyGui<T> prop, string value)
    {
      Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "ProcessStateChangeProperties: StateChangeProperty: {0}, {1}, Value: {2}", Element.ElementAddress,
        NetworkDefinition, value);
      if (prop.NetworkDefinition.ToUpper() == "EXPECTEDSTATE")
      {
        HandleDCNLinkStateUpdate(prop, value);
      }
      else if (prop.NetworkDefinition.ToUpper() == "ALARMSTATEPROPERTY" || prop.NetworkDefinition.ToUpper() == "CONNECTIONSTATE")
      {
        HandleAlarmStateUpdate();
      }
    }
    /// <summary>
    /// Handles the ALARMSTATE and CONNECTIONSTATE properties
    /// </summary>
    private void HandleAlarmStateUpdate()
    {
      // Derives the element's LED status from its measured alarm state and, for elements with a
      // stack, from its connection state. Nothing happens unless the element is an IModelElement
      // and the alarm value is valid.
      IModelElement mElem = Element as IModelElement;
      if (mElem != null)
      {
        // The alarm value is fetched by the type name of AlarmStateProperty from the element's
        // measured values, so it reflects whatever that property last received.
        NullableValue<int> alarmstate = mElem.GetPropertyValue<int>(typeof(AlarmStateProperty).Name, Selection.Measured);
        if (!alarmstate.ValueNotValid)
        {
          // Captured before any branch writes the status, so the check at the end can tell whether
          // a notification is needed.
          EnumLedStatus oldStatus = Element.ElementStatus;
          if (mElem is IElementWithStack)
          {
            // Stack elements also need a valid measured connection state; if it is invalid, the
            // status is left unchanged.
            NullableValue<int> connectionstate = mElem.GetPropertyValue<int>(typeof(ConnectionState).Name, Selection.Measured);
            if (!connectionstate.ValueNotValid)
            {
              Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "HandleAlarmStateUpdate on Element {0}, ConnectionState={1} AlarmState={2}",
                mElem.ElementAddress.ToString(), connectionstate.Value, alarmstate.Value);
              // Measuring and Unreachable set CriticalAlarm and Offline sets Unreachable, whatever
              // the alarm value; the Reachable branch also sets CriticalAlarm for every alarm
              // value.
              if (connectionstate.Value == (int)ConnectionState.Values.Measuring || connectionstate.Value == (int)ConnectionState.Values.Unreachable)
              {
                Element.ElementStatus = EnumLedStatus.CriticalAlarm; // never mind about alarm state
              }
              else if (connectionstate.Value == (int)ConnectionState.Values.Offline)
              {
                Element.ElementStatus = EnumLedStatus.Unreachable; // never mind about alarm state
              }
              else if (connectionstate.Value == (int)ConnectionState.Values.Reachable) // connectionstate UP: then look at alarms:
              {
                if (alarmstate.Value == (int)AlarmSeverity.Critical)
                {
                  Element.ElementStatus = EnumLedStatus.CriticalAlarm;
                }
                else if (alarmstate.Value == (int)AlarmSeverity.Major)
                {
                  Element.ElementStatus = EnumLedStatus.CriticalAlarm;
                }
                else
                {
                  Element.ElementStatus = EnumLedStatus.CriticalAlarm;
                }
              }
              else // connectionstate ERROR: 
              {
                // Any other connection state maps the severity: None and Warning give Active,
                // Critical gives Unreachable, Major gives MajorAlarm, Minor gives MinorAlarm, and
                // Indeterminate gives Init. Any other value leaves the status as it was.
                switch (alarmstate.Value)
                {
                  case (int)AlarmSeverity.None:          // none
                  case (int)AlarmSeverity.Warning:
                    Element.ElementStatus = EnumLedStatus.Active;
                    break;
                  case (int)AlarmSeverity.Critical:         // critical
                    Element.ElementStatus = EnumLedStatus.Unreachable;
                    break;
                  case (int)AlarmSeverity.Major:            // major
                    Element.ElementStatus = EnumLedStatus.MajorAlarm;
                    break;
                  case (int)AlarmSeverity.Minor:            // warning
                    Element.ElementStatus = EnumLedStatus.MinorAlarm;
                    break;
                  case (int)AlarmSeverity.Indeterminate:            // undefined
                    Element.ElementStatus = EnumLedStatus.Init;
                    break;
                  default:
                    break;
                }
              }
            }
          }
          else
          {
            Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "HandleAlarmStateUpdate on Element {0}, AlarmState={1}",
                mElem.ElementAddress.ToString(), alarmstate.Value);
            // Elements without a stack use the same severity mapping directly.
            switch (alarmstate.Value)
            {
              case (int)AlarmSeverity.None:          // none
                Element.ElementStatus = EnumLedStatus.Active;
                break;
              case (int)AlarmSeverity.Warning:
                Element.ElementStatus = EnumLedStatus.Active;
                break;
              case (int)AlarmSeverity.Critical:         // critical
                Element.ElementStatus = EnumLedStatus.Unreachable;
                break;
              case (int)AlarmSeverity.Major:            // major
                Element.ElementStatus = EnumLedStatus.MajorAlarm;
                break;
              case (int)AlarmSeverity.Minor:            // warning
                Element.ElementStatus = EnumLedStatus.MinorAlarm;
                break;
              case (int)AlarmSeverity.Indeterminate:            // undefined
                Element.ElementStatus = EnumLedStatus.Init;
                break;
              default:
                break;
            }
          }
          // only call viewmodel when icon has changed
          if (Element.ElementStatus != oldStatus)
          {
            // now normally tree tab icon should show the right color.but tab itsself doesn't retrieve info
            // based on the element that is captured. so we need the following update through notifier to refresh
            // tab tree info
            NetworkElementGui network = Element as NetworkElementGui;
            // Network elements are notified through their own ViewModelUpdater, and other
            // ElementGui instances through the model's configured-links notifier. The network
            // check comes first, so an element matching both takes only that path.
            if (network != null)
            {
              ViewModelUpdater viewModelUpdater = network.ModelNotifier as ViewModelUpdater;
              if (viewModelUpdater != null)
              {
                viewModelUpdater.ElementUpdated(Element);
              }
            }
            else if (Element is ElementGui)
            {
              Statics.ItsIModel.ConfiguredLinksNotifier.ElementUpdated(Element);
            }
          }
        }
      }
    }

    /// <summary>
    /// Handles the EXPECTEDSTATE for LinkEndpoints and the corresponding Link 
    /// </summary>
    private void HandleDCNLinkStateUpdate(PropertyGui<T> prop, string value)
    {
      // Updates this endpoint's expected state and recomputes the expected state of the measured
      // link that contains it. Each guard returns silently when the element, its address, the link
      // or the link address is missing.
      if (this.Element == null)
      {
        return;
      }

      IModelElement mElem = this.Element as IModelElement;
      MethodResult methodResult = MethodResult.OK;
      if (mElem == null)
      {
        return;
      }
      if (mElem.ElementAddress == null)
      {
        return;
      }
      Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "HandleDCNLinkStateUpdate: Element {0},  State: {1}", mElem.ElementAddress.ToString(), value);
      // The link is found by the endpoint's address, so this endpoint must already be part of a
      // measured link in the model.
      MeasuredLink link = Statics.ItsIModel.GetMeasuredLinkContainingEndpointAddress(mElem.ElementAddress);
      if (link == null)
      {
        return;
      }
      Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "HandleDCNLinkStateUpdate: Link found {0},  link State: {1}",
        link.ElementAddress.ToString(), link.ExpectedState.ToString());
      Address otherEndpointAddress = null;
      LinkAddress linkAddress = link.ElementAddress as LinkAddress;
      if (linkAddress == null)
      {
        return;
      }
      // The other end is whichever endpoint address does not equal ours. A link whose first end
      // matches takes the second, and otherwise the first is used.
      if (linkAddress.FirstEndPoint.Equals(mElem.ElementAddress))
      {
        otherEndpointAddress = linkAddress.SecondEndPoint;
      }
      else
      {
        otherEndpointAddress = linkAddress.FirstEndPoint;
      }

      if (otherEndpointAddress == null)
      {
        return;
      }
      // The other endpoint is optional; when it is not in the model, the link state below depends
      // on this endpoint alone.
      LinkEndPoint otherEndpoint = Statics.ItsIModel.ModelGetMeasuredElement<LinkEndPoint>(otherEndpointAddress);
      if (otherEndpoint != null)
      {
        Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "HandleDCNLinkStateUpdate: other endpoint found {0}",
          otherEndpoint.ElementAddress.ToString());
        List<PropertyIdentifier> propertyIdentifiers = new List<PropertyIdentifier>();
        List<PropertyData> oldvalues;
        List<PropertyData> newvalues;

        propertyIdentifiers.Add(prop.GetPropertyIdentifier());
        // Fetches the configured value of this same property from the other endpoint and uses the
        // first entry of oldvalues. The methodResult starts as OK and is overwritten by this call.
        Statics.ItsIModel.IWCF_IM.GetBothPropertyValues(otherEndpoint.ElementAddress, Selection.Configured, propertyIdentifiers, out oldvalues, out newvalues, Statics.UserCookie, out methodResult);
        if (oldvalues != null)
        {
          if (oldvalues[0] != null)
          {
            // The hard cast requires an int payload and throws InvalidCastException for any other
            // type.
            GenericPropertyData<int> propdata = (GenericPropertyData<int>)oldvalues[0];
            if (propdata != null && !propdata.ValueNotValid)
            {
              otherEndpoint.ExpectedState = (EnumExpectedState)(propdata.Value);
              Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "HandleDCNLinkStateUpdate: other endpoint {0},  expected State: {1}",
                otherEndpoint.ElementAddress.ToString(), otherEndpoint.ExpectedState.ToString());
            }
          }
          else
          {
            // A null first entry forces notExpected on the other endpoint and logs the returned
            // errors; a null list leaves its state unchanged.
            otherEndpoint.ExpectedState = EnumExpectedState.notExpected;
            Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "HandleDCNLinkStateUpdate: other endpoint {0} ERROR,  expected State: {1}, {2}",
              otherEndpoint.ElementAddress.ToString(), otherEndpoint.ExpectedState.ToString(), methodResult.Errors.ToString());
          }

        }
        var viewModelUpdater = otherEndpoint.ModelNotifier as ViewModelUpdater;
        if (viewModelUpdater != null)
        {
          viewModelUpdater.ElementUpdated(otherEndpoint);
        }
      }

      // Only a LinkEndPoint element carries an expected state; for any other element the link is
      // left untouched after the other endpoint was refreshed.
      LinkEndPoint endpoint = this.Element as LinkEndPoint;
      if (endpoint == null)
      {
        return;
      }
      // The value string is the enum number of the new state, for example "1" becomes
      // (EnumExpectedState)1; a non-numeric string throws FormatException.
      endpoint.ExpectedState = (EnumExpectedState)Convert.ToInt32(value);
      var viewModelUpdater2 = endpoint.ModelNotifier as ViewModelUpdater;
      if (viewModelUpdater2 != null)
      {
        viewModelUpdater2.ElementUpdated(this.Element);
      }

      if (otherEndpoint != null)
      {
        // The link is expected only when both ends are. For example, this end expected and the
        // other notExpected gives notExpected; without a known other end, this end alone decides.
        if (endpoint.ExpectedState == EnumExpectedState.expected && otherEndpoint.ExpectedState == EnumExpectedState.expected)
        {
          link.ExpectedState = EnumExpectedState.expected;
        }
        else
        {
          link.ExpectedState = EnumExpectedState.notExpected;
        }
      }
      else
      {
        if (endpoint.ExpectedState == EnumExpectedState.expected)
        {
          link.ExpectedState = EnumExpectedState.expected;
        }
        else
        {
          link.ExpectedState = EnumExpectedState.notExpected;
        }
      }
      Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "HandleDCNLinkStateUpdate: ElementUpdated {0},  expected State: {1}",
        link.ElementAddress.ToString(), link.ExpectedState.ToString());
      Statics.ItsIModel.MeasuredLinksNotifier.ElementUpdated(link);
    }

    /// <summary>
    /// Looks up, for the parent's type and integer value, which dependant property types switch to
    /// which behaviour index, then applies each switch on the same element. A non-integer value
    /// makes Convert.ToInt32 throw, and Element must be an IModelElement for the lookup below.
    /// </summary>
    public void ProcessDependantProperties(Type propType, string value)
    {
      Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "UpdateProperty: DependantParent: {0}, {1}, Value {2}", Element.ElementAddress, NetworkDefinition, value);
      // get the dependant properties and their behaviours belonging to our type of property and its value:
      GuiDependantPropPropBehaviour guiProp = Statics.ItsIModel.PropertyDependancies.GetDependantPropsAndBehaviours(propType, Convert.ToInt32(value));

      if (guiProp != null)
      {
        // Each entry maps a dependant property type to the behaviour index it should now use;
        // types not present on the element are skipped.
        foreach (KeyValuePair<Type, int> dependantPropPropBehaviour in guiProp.DependantPropPropBehaviour)
        {
          Type dependantPropType = dependantPropPropBehaviour.Key;
          IPropertyGui dependantProp = (Element as IModelElement).FindPropertyOfType(dependantPropType);
          if (dependantProp != null)
          {
            // first set the active behaviour
            dependantProp.ActiveBehaviour = dependantPropPropBehaviour.Value;

            // We provide external code with a way to handle the behaviour change event, we also use this event ourselves:
            if (dependantProp.HasBehaviourChangedHandler())
            {
              // The parent property is passed as sender, so handlers can see which property caused
              // the switch.
              dependantProp.RaiseBehaviourChangedEvent(this, EventArgs.Empty);
            }

            // The dependant's own DependantBehaviour chooses the follow-up: eGetValues refetches
            // its measured value, eClearValues blanks every text and sets both indexes to -1, and
            // eNoAction leaves the display as it was.
            switch (dependantProp.DependantBehaviour)
            {
              case EnumGuiDependantBehaviour.eGetValues:
                IModelElement guiElement = dependantProp.Element as IModelElement;

                // The identifier uses the dependant's table, name and row, so table properties
                // refetch only their own row.
                guiElement.ProcessElementProperties(new List<PropertyIdentifier>() 
                  { new PropertyIdentifier(dependantProp.TableName, dependantProp.GetNetworkDefinition(), dependantProp.TableRow)}
                  , Selection.Measured);
                break;
              case EnumGuiDependantBehaviour.eClearValues:
                (dependantProp as IProperty).PropertyImplementationGUI.VisibleInfoValue = string.Empty;
                (dependantProp as IProperty).PropertyImplementationGUI.SetExtraInfoValue(string.Empty);
                (dependantProp as IProperty).PropertyImplementationGUI.SetSelectedExtraItemsIndex(-1);
                (dependantProp as IProperty).PropertyImplementationGUI.SetSelectedVisibleItemsIndex(-1);
                break;
              case EnumGuiDependantBehaviour.eNoAction:
                break;
              default:
                break;
            }
            // Runs for every dependant that was found, including those with no follow-up action,
            // so the GUI re-reads the new behaviour.
            dependantProp.OnPropertyChanged();
          }
        }
      }
    }

    /// <summary>
    /// A combo-box change must pass enum values to ProcessDependantProperties, so the selected
    /// index is translated back first. With the table 0→3, 1→7, a changed value of "1" becomes "7".
    /// Non-combo behaviours and non-parent properties do nothing.
    /// </summary>
    public void UpdateBehaviour(string changedValue)
    {
      if (DependantParent)
      {
        if (GetActiveGuiType() == IPropertyImplementationGUI.EGuiType.ComboBox)
        {
          // The type passed is the common implementation type of GuiBaseContent's parent property,
          // which every constructor except the stub-only one sets to this instance.
          ProcessDependantProperties(((IProperty)GuiBaseContent.ParentProperty).GetCommonImplementationType(), Convert.ToString(TranslateEnumIndexToValue(Convert.ToInt32(changedValue))));
        }
      }
    }

    /// <summary>
    /// Appends one translated entry per member of the given enum to both the extra and the visible
    /// lists and records index→value pairs. Nothing is cleared first, so calling it twice
    /// duplicates the entries, and only int-based enums can be unboxed.
    /// </summary>
    public void EvaluateEnumValues(Type enumValuesType)
    {
      int i = 0;
      foreach (var enumValue in Enum.GetValues(enumValuesType))
      {
        PropertyImplementationGUI.GetExtraInfoValues().Add(GuiTranslation.Translate(enumValue.ToString()));
        PropertyImplementationGUI.VisibleInfoValues.Add(GuiTranslation.Translate(enumValue.ToString()));
        PropertyImplementationGUI.AddToEnumTranslation(i, (int)enumValue);
        i++;
      }
    }
    
    /// <summary>
    /// Builds an outgoing typed payload from a GUI string and chooses how it is applied.
    /// CachedWriteThrough gets SuppliedValue, and every other type gets SuppliedValueAndWrite,
    /// downgraded to NoValue when the input cannot be parsed or an int enum translates to -1.
    /// </summary>
    public void GetEmImPropData(string changedValue, out PropertyData propdata, out SetTo setToValue, out MethodResult result, string tableName = "", string rowIndex = "")
    {
      result = MethodResult.OK;
      if (EmPropertyType == PropertyType.CachedWriteThrough)
      {
        setToValue = SetTo.SuppliedValue;
      }
      else
      {
        setToValue = SetTo.SuppliedValueAndWrite;
      }
      propdata = null;

      EmType emType = PropertyBehaviours[ActiveBehaviour].EmType;
      switch (emType)
      {
        // Both enum-like types treat changedValue as a combo index, translate it back to the enum
        // value and wrap it by T. A non-numeric string makes Convert.ToInt32 throw, because
        // nothing here catches it.
        case EmType.eenum:
        case EmType.euintReadEnumWrite: // this converts incoming int value
          if (propertyValueType == typeof(int))
          {
            GenericPropertyData<int> enumPropdata = new GenericPropertyData<int>();
            enumPropdata.PropertyName = GetNetworkDefinition();
            enumPropdata.Value = TranslateEnumIndexToValue(Convert.ToInt32(changedValue));

            if (!string.IsNullOrEmpty(tableName))
            {
              enumPropdata.TableName = tableName;
            }
            if (!string.IsNullOrEmpty(rowIndex))
            {
              enumPropdata.RowIndex = rowIndex;
            }
            // Only the int case checks for -1; the uint case casts the translated number directly,
            // and in an unchecked context -1 would become uint.MaxValue.
            if (enumPropdata.Value == -1)
            {
              setToValue = SetTo.NoValue;
            }
            propdata = enumPropdata;
          }
          else if (propertyValueType == typeof(uint))
          {
            GenericPropertyData<uint> enumPropdata = new GenericPropertyData<uint>();
            enumPropdata.PropertyName = GetNetworkDefinition();
            enumPropdata.Value = (uint)TranslateEnumIndexToValue(Convert.ToInt32(changedValue));

            if (!string.IsNullOrEmpty(tableName))
            {
              enumPropdata.TableName = tableName;
            }
            if (!string.IsNullOrEmpty(rowIndex))
            {
              enumPropdata.RowIndex = rowIndex;
            }
            propdata = enumPropdata;
          }
          else if (propertyValueType == typeof(bool))
          {
            GenericPropertyData<bool> enumPropdata = new GenericPropertyData<bool>();
            enumPropdata.PropertyName = GetNetworkDefinition();
            // Bool enums go through Convert.ToBoolean(int), so any nonzero translated value is
            // true. Table name and row are not copied for bool.
            enumPropdata.Value = Convert.ToBoolean(TranslateEnumIndexToValue(Convert.ToInt32(changedValue)));
            propdata = enumPropdata;
          }
          break;
        case EmType.eint:
          int intvalue;
          GenericPropertyData<int> intPropdata = new GenericPropertyData<int>();
          intPropdata.PropertyName = GetNetworkDefinition();
          // Parse failure normally sends NoValue with a zero value. When InvalidValueSetsDefault
          // is true, DefaultAndWrite is sent instead, so the target applies its default.
          if (int.TryParse(changedValue, out intvalue))
          {
            intPropdata.Value = intvalue;
          }
          else
          {
            if (!InvalidValueSetsDefault)
            {
              setToValue = SetTo.NoValue;
              intPropdata.Value = 0;
            }
            else
            {
              // this probably a case of an unselected combobox, that falls back to -1 error codes (see enumerated values)
              setToValue = SetTo.DefaultAndWrite;
            }
          }
          propdata = intPropdata;
          break;
        case EmType.euint:
          uint uintvalue;
          GenericPropertyData<uint> uintPropdata = new GenericPropertyData<uint>();
          uintPropdata.PropertyName = GetNetworkDefinition();
          // Unsigned input that fails to parse sends NoValue with a zero payload instead of
          // raising an error.
          if (uint.TryParse(changedValue, out uintvalue))
          {
            uintPropdata.Value = uintvalue;
          }
          else
          {
            setToValue = SetTo.NoValue;
            uintPropdata.Value = 0;
          }
          propdata = uintPropdata;
          break;
        case EmType.eulong:
          uint ulongdvalue;
          GenericPropertyData<ulong> ulongPropdata = new GenericPropertyData<ulong>();
          ulongPropdata.PropertyName = GetNetworkDefinition();
          if (uint.TryParse(changedValue, out ulongdvalue))
          {
            ulongPropdata.Value = (ulong)ulongdvalue;
          }
          else
          {
            setToValue = SetTo.NoValue;
            ulongPropdata.Value = 0;
          }
          propdata = ulongPropdata;
          break;
        case EmType.estring:
          GenericPropertyData<string> strPropdata = new GenericPropertyData<string>();
          strPropdata.PropertyName = GetNetworkDefinition();
          // Strings pass through unchanged, including null and empty input.
          strPropdata.Value = changedValue;
          propdata = strPropdata;
          break;
        case EmType.eboolean:
          GenericPropertyData<bool> boolPropdata = new GenericPropertyData<bool>();
          boolPropdata.PropertyName = GetNetworkDefinition();
          // Convert.ToBoolean(string) accepts True or False in any case, returns false for null
          // and throws FormatException for any other text.
          boolPropdata.Value = Convert.ToBoolean(changedValue);
          propdata = boolPropdata;
          break;
        default:
          // Unsupported EmType values leave propdata null and report InvalidInput, so callers must
          // check result before sending.
          result.AddErrorCode(new GuiMethodResult(GuiErrorCode.InvalidInput));
          break;
      }
    }

    /// <summary>
    /// Gives back a PropertyData object for the value in the GUI property, returns false in case it could not parse the changedValue
    /// </summary>
    public void GetNcPropData(string changedValue, out PropertyData propdata, out MethodResult result)
    {
      // Like GetEmImPropData but without a SetTo choice. Any parse failure leaves propdata null
      // and adds InvalidInput. Enum payloads are always int here, regardless of T.
      result = MethodResult.OK;
      propdata = null;
      EmType emType = PropertyBehaviours[ActiveBehaviour].EmType;
      switch (emType)
      {
        case EmType.eenum:
          GenericPropertyData<int> enumPropData = new GenericPropertyData<int>();
          enumPropData.PropertyName = GetNetworkDefinition();
          enumPropData.Value = TranslateEnumIndexToValue(Convert.ToInt32(changedValue));
          propdata = enumPropData;
          break;
        case EmType.eint:
          GenericPropertyData<int> intPropData = new GenericPropertyData<int>();
          intPropData.PropertyName = GetNetworkDefinition();
          int intvalue;
          if (int.TryParse(changedValue, out intvalue))
          {
            intPropData.Value = intvalue;
            propdata = intPropData;
          }
          else
          {
            result.AddErrorCode(new GuiMethodResult(GuiErrorCode.InvalidInput));
          }
          break;
        case EmType.euint:
        // Unlike GetEmImPropData, this treats euintReadEnumWrite as a plain unsigned number and
        // sends the parsed text without any index translation.
        case EmType.euintReadEnumWrite:
          GenericPropertyData<uint> uintPropData = new GenericPropertyData<uint>();
          uintPropData.PropertyName = GetNetworkDefinition();
          uint uintvalue;
          if (uint.TryParse(changedValue, out uintvalue))
          {
            uintPropData.Value = uintvalue;
            propdata = uintPropData;
          }
          else
          {
            result.AddErrorCode(new GuiMethodResult(GuiErrorCode.InvalidInput));
          }
          break;
        case EmType.eulong:
          GenericPropertyData<ulong> ulongPropData = new GenericPropertyData<ulong>();
          ulongPropData.PropertyName = GetNetworkDefinition();
          uint ulonguvalue;
          if (uint.TryParse(changedValue, out ulonguvalue))
          {
            ulongPropData.Value = (ulong)ulonguvalue;

            propdata = ulongPropData;
          }
          else
          {
            result.AddErrorCode(new GuiMethodResult(GuiErrorCode.InvalidInput));
          }
          break;
        case EmType.estring:
          GenericPropertyData<string> strPropData = new GenericPropertyData<string>();
          strPropData.PropertyName = GetNetworkDefinition();
          strPropData.Value = changedValue;
          propdata = strPropData;
          break;
        case EmType.eboolean:
          GenericPropertyData<bool> boolPropData = new GenericPropertyData<bool>();
          boolPropData.PropertyName = GetNetworkDefinition();
          boolPropData.Value = Convert.ToBoolean(changedValue);
          propdata = boolPropData;
          break;
        default:
          result.AddErrorCode(new GuiMethodResult(GuiErrorCode.InvalidInput));
          break;
      }
    }

    /// <summary>
    /// Opens the settings wizard named by the GUI implementation, if one is registered, for this
    /// element. It is set up as a fresh create action, with modify and delete off and data cleared,
    /// and opened at page 2.
    /// </summary>
    public void StartPropertyWizard(IAppControlFactory mainFactory)
    {
      GuiWizard wizard = null;
      IPropertyImplementationGUI propImplGui = PropertyImplementationGUI;
      if (propImplGui != null)
      {
        wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName(propImplGui.GetGuiPropertyWizardType());
      }
      if (wizard != null)
      {
        // Element must be non-null here, since its address seeds the wizard.
        wizard.ElementAddress = Element.ElementAddress;
        wizard.ModifyAction = false;
        wizard.DeleteAction = false;
        wizard.ClearData = true;
        wizard.AppControlFactory = mainFactory;
        wizard.WizardData.WizardType = propImplGui.GetGuiPropertyWizardType();
        WizardDialogViewModel viewModel = new WizardDialogViewModel(wizard, Statics.Icon);
        viewModel.ItsWizardControlViewModel.SetPageNumber(2);
        viewModel.ItsWizardControlViewModel.WizardPageTitle = GuiTranslation.Translate("SettingsWizard", ModuleType.Wizard) + " -";
        viewModel.WizardTitle = GuiTranslation.Translate("SettingsWizard", ModuleType.Wizard);
        viewModel.ShowWindow(null);
        // Runs after ShowWindow returns, so the wizard's objects can be collected right away.
        GcCommandExecute();
      }
      else
      {
        // A missing wizard is only logged; no error reaches the caller.
        Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "WizardControlViewModel: Wizard Not Found");
      }
    }

    /// <summary>
    /// get in group dependency true/false
    /// </summary>
    public bool IsInGroupDependency { get; set; }
    #region private methods

    /// <summary>
    /// Get the GC for the wizard
    /// </summary>
    private void GcCommandExecute()
    {
      // The second Collect reclaims objects whose finalizers ran during WaitForPendingFinalizers,
      // which the first pass could not free.
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();
    }
    #endregion private methods
    #region virtuals

    /// <summary>
    /// Hook called before a configured update changes ValidProperty or the display; empty by
    /// default.
    /// </summary>
    public virtual void CheckPropertyCondition()
    {
    }

    /// <summary>
    /// Hook called after a configured update, with the translated value in
    /// UpdateConfiguredPropertyValue.
    /// </summary>
    public virtual void CheckPostPropertyCondition(string value)
    {
    }

    /// <summary>
    /// Default reports no warning and an empty text; overrides can return true to have a warning
    /// shown before applying.
    /// </summary>
    public virtual bool CheckWarningOnApply(out string warning)
    {
      warning = string.Empty;
      return false;
    }
    #endregion virtuals
    #region IPropertyGui interface implementation

    /// <summary>
    /// Reads the GUI type stored in GuiBaseContent, which can differ from GetActiveGuiType, which
    /// reads the active behaviour.
    /// </summary>
    public IPropertyImplementationGUI.EGuiType GuiType
    {
      get
      {
        return GuiBaseContent.GuiType;
      }
      set
      {
        GuiBaseContent.GuiType = value;
      }
    }

    /// <summary>
    /// Called from the constructors, so an override runs before the derived constructor's body and
    /// must not depend on fields set there.
    /// </summary>
    public virtual void LoadPropertyBehaviours()
    {
      PropertyImplementationGUI.LoadPropertyBehaviours();
    }

    /// <summary>
    /// Delegates to the GUI implementation, which decides the text used for invalid values.
    /// </summary>
    public virtual string GetInvalidValueString()
    {
      return PropertyImplementationGUI.GetInvalidValueString();
    }

    /// <summary>
    /// Also called during construction, with the same ordering rule as LoadPropertyBehaviours.
    /// </summary>
    public virtual void SetGuiPropertyWizard()
    {
      PropertyImplementationGUI.SetGuiPropertyWizard();
    }

    /// <summary>
    /// Another construction-time hook forwarded to the GUI implementation.
    /// </summary>
    public virtual void AddClearExpectedValueEntry()
    {
      PropertyImplementationGUI.AddClearExpectedValueEntry();
    }

    /// <summary>
    /// The enum table lives in GuiBaseContent: the index is the combo position and the value is the
    /// number sent over the wire.
    /// </summary>
    public void AddToEnumTranslation(int enumIndex, int enumValue)
    {
      GuiBaseContent.AddToEnumTranslation(enumIndex, enumValue);
    }

    /// <summary>
    /// Used for outgoing data: a selected index becomes the enum value to send.
    /// </summary>
    public int TranslateEnumIndexToValue(int enumIndex)
    {
      return GuiBaseContent.TranslateEnumIndexToValue(enumIndex);
    }

    /// <summary>
    /// Used for incoming data: an enum value becomes the combo index to select or to look up text.
    /// </summary>
    public int TranslateEnumValueToIndex(int enumValue)
    {
      return GuiBaseContent.TranslateEnumValueToIndex(enumValue);
    }

    /// <summary>
    /// Setting this replaces the whole table in GuiBaseContent rather than merging entries.
    /// </summary>
    public Dictionary<int, int> EnumTranslation { get { return GuiBaseContent.EnumTranslation; } set { GuiBaseContent.EnumTranslation = value; } }

    /// <summary>
    /// Integer limits have priority in GetMinimum and GetMaximum whenever they are nonzero.
    /// </summary>
    public void SetMinValue(int minValue)
    {
      GuiBaseContent.MinIntValue = minValue;
    }

    public void SetMaxValue(int maxValue)
    {
      GuiBaseContent.MaxIntValue = maxValue;
    }

    /// <summary>
    /// String limits are only consulted when the matching integer limit is 0.
    /// </summary>
    protected void SetMinValue(string minValue)
    {
      GuiBaseContent.MinStringValue = minValue;
    }

    public void SetMaxValue(string maxValue)
    {
      GuiBaseContent.MaxStringValue = maxValue;
    }

    public void SetStepValue(int stepValue)
    {
      GuiBaseContent.StepValue = stepValue;
    }

    /// <summary>
    /// Stores the validation delegate on GuiBaseContent, where input checks run.
    /// </summary>
    public void SetCheckDelegate(GuiBaseContent.CheckDelegate test)
    {
      GuiBaseContent.CheckDelegateProp = test;
    }

    /// <summary>
    /// When snychronisation lost happens this method will be called to update the GUI.
    /// </summary>
    public void OnPropertyChanged()
    {
      // Forwards the notification to GuiBaseContent, which the view binds to; called after every
      // typed update and for each dependant property.
      GuiBaseContent.OnPropertyChanged();
    }

    /// <summary>
    /// A nonzero integer maximum wins, otherwise the string maximum is parsed. For example,
    /// MaxIntValue 0 with MaxStringValue "100" returns 100. Non-numeric text throws
    /// FormatException, and a null string passes the check and converts to 0.
    /// </summary>
    public int GetMaximum()
    {
      if (GuiBaseContent.MaxIntValue != 0)
      {
        return GuiBaseContent.MaxIntValue;
      }
      else if (GuiBaseContent.MaxStringValue != string.Empty)
      {
        return Convert.ToInt32(GuiBaseContent.MaxStringValue);
      }
      return 0;
    }

    /// <summary>
    /// Same rule as GetMaximum: a nonzero integer minimum wins, otherwise the string minimum is
    /// parsed, otherwise 0 is returned, so a true minimum of 0 is only reported through the string
    /// fallback.
    /// </summary>
    public int GetMinimum()
    {
      if (GuiBaseContent.MinIntValue != 0)
      {
        return GuiBaseContent.MinIntValue;
      }
      else if (GuiBaseContent.MinStringValue != string.Empty)
      {
        return Convert.ToInt32(GuiBaseContent.MinStringValue);
      }
      return 0;
    }

    /// <summary>
    /// Returns whatever step was stored, either by a constructor or through SetStepValue.
    /// </summary>
    public int GetStepSize()
    {
      return GuiBaseContent.StepValue;
    }

    /// <summary>
    /// Requires a non-null Element.
    /// </summary>
    public string GetItsElementDebugName()
    {
      return Element.ElementAddressName;
    }

    /// <summary>
    /// Reflects only the last UpdatePropertyValue call that carried a typed payload.
    /// </summary>
    public EnumAlarmStatus GetAlarmStatus()
    {
      return alarmStatus;
    }

    /// <summary>
    /// This and the following getters read the active behaviour, so they change as soon as
    /// ProcessDependantProperties switches ActiveBehaviour.
    /// </summary>
    public IPropertyImplementationGUI.EGuiType GetActiveGuiType()
    {
      return PropertyBehaviours[ActiveBehaviour].GuiType;
    }

    /// <summary>
    /// Gets the gui type for extra info
    /// </summary>
    public IPropertyImplementationGUI.EGuiType GetActiveExtraGuiType()
    {
      // Returns the GUI type used for the extra-info field of the active behaviour.
      return PropertyBehaviours[ActiveBehaviour].ExtraGuiType;
    }

    /// <summary>
    /// Always typeof(T), fixed at construction.
    /// </summary>
    public Type PropertyValueType
    {
      get
      {
        return propertyValueType;
      }
    }

    /// <summary>
    /// Whether the main field is read-only under the active behaviour.
    /// </summary>
    public bool GetActiveReadOnlyProp()
    {
      return PropertyBehaviours[ActiveBehaviour].ReadOnlyProp;
    }

    /// <summary>
    /// Whether the extra field is read-only under the active behaviour.
    /// </summary>
    public bool GetActiveExtraReadOnlyProp()
    {
      return PropertyBehaviours[ActiveBehaviour].ExtraReadOnlyProp;
    }

    /// <summary>
    /// Indicator status of the active behaviour.
    /// </summary>
    public EIndicatorStatus GetActiveIndicatorStatus()
    {
      return PropertyBehaviours[ActiveBehaviour].IndicatorStatus;
    }

    /// <summary>
    /// Whether the active behaviour marks the property as expert-only.
    /// </summary>
    public bool GetActiveIsExpert()
    {
      return PropertyBehaviours[ActiveBehaviour].IsExpert;
    }
    
    /// <summary>
    /// Gets the network definition for the gui property
    /// </summary>
    public string GetNetworkDefinition()
    {
      // The wire name used as PropertyName in every outgoing payload built here.
      return NetworkDefinition;
    }

    /// <summary>
    /// Same instance for the whole life of the property, because the field is readonly.
    /// </summary>
    public GuiBaseContent GuiBaseContent
    {
      get { return guiBaseContent; }
    }

    /// <summary>
    /// Computed once by a constructor and never changed afterwards.
    /// </summary>
    public int GetGroupExpander()
    {
      return groupExpander;
    }

    /// <summary>
    /// Table properties combine TableName, TableRow and Name, so rows of one table hash apart.
    /// Integer addition wraps silently in unchecked code, and a null Name throws.
    /// </summary>
    public override int GetHashCode()
    {
      if (string.IsNullOrEmpty(TableName))
      {
        return Name.GetHashCode();
      }
      else
      {
        return TableName.GetHashCode() + TableRow.GetHashCode() + Name.GetHashCode();
      }
    }

    /// <summary>
    /// Equal to any IPropertyGui that is also an IProperty with the same Name, compared ordinally
    /// and case-sensitively; table and row are not compared.
    /// </summary>
    public override bool Equals(object obj)
    {
      bool intermediateResult = false;
      IPropertyGui tempPropertyGui = obj as IPropertyGui;

      if (tempPropertyGui != null)
      {
        intermediateResult = (tempPropertyGui as IProperty).Name.Equals(Name);
      }

      return intermediateResult;
    }

    /// <summary>
    /// Returns null unless the cached value implements IConfiguredValue&lt;S&gt;, so S normally has
    /// to be T.
    /// </summary>
    public IConfiguredValue<S> GetConfiguredValue<S>()
    {
      return (ConfiguredValue as IConfiguredValue<S>);
    }

    /// <summary>
    /// Same rule as GetConfiguredValue, for the measured cache.
    /// </summary>
    public IMeasuredValue<S> GetMeasuredValue<S>()
    {
      return (MeasuredValue as IMeasuredValue<S>);
    }

    /// <summary>
    /// Configured update that writes only the visible fields. It sets ValidProperty between the two
    /// hooks and does not translate the value.
    /// </summary>
    public virtual void UpdateConfiguredPropertyValueToVisibleValues(string value, PropertyData propdata, bool valueValid)
    {
      Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "UpdateConfiguredPropertyValueToVisibleValues: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
        Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
      // cam be overrriden by derived classes for special event conditions
      CheckPropertyCondition();
      ValidProperty = valueValid;
      UpdatePropertyValueToVisibleValues(value, propdata, valueValid);
      CheckPostPropertyCondition(value);
    }

    /// <summary>
    /// Configured update that writes only the extra fields, with the same hook order as the visible
    /// variant.
    /// </summary>
    public virtual void UpdateConfiguredPropertyValueToExtraValues(string value, PropertyData propdata, bool valueValid)
    {
      Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "UpdateConfiguredPropertyValueToExtraValues: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
        Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
      // can be overrriden by derived classes for special event conditions
      CheckPropertyCondition();
      ValidProperty = valueValid;
      UpdatePropertyValueToExtraValues(value, propdata, valueValid);
      CheckPostPropertyCondition(value);
    }

    /// <summary>
    /// Measured update that writes only the visible fields and passes the dirty flag through. It
    /// calls no hooks and leaves ValidProperty unchanged.
    /// </summary>
    public virtual void UpdateMeasuredPropertyValueToVisibleValues(string value, PropertyData propdata, bool valueValid, bool dirty = false)
    {
      Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "UpdateMeasuredPropertyValueToVisibleValues: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}, Dirty: {5}",
        Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString(), dirty);

      UpdatePropertyValueToVisibleValues(value, propdata, valueValid, dirty);
    }

    /// <summary>
    /// Measured update that writes only the extra fields, with no hooks and no change to
    /// ValidProperty.
    /// </summary>
    public virtual void UpdateMeasuredPropertyValueToExtraValues(string value, PropertyData propdata, bool valueValid )
    {
      Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "UpdateMeasuredPropertyValueToExtraValues: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
        Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());

      UpdatePropertyValueToExtraValues(value, propdata, valueValid);
    }

    /// <summary>
    /// Writes the visible text and selection. Every exception is caught, and the text is then
    /// cleared and logged, so the view never keeps a half-applied value.
    /// </summary>
    public virtual void UpdatePropertyValueToVisibleValues(string value, PropertyData propdata, bool valueValid, bool dirty = false)
    {
      try
      {
        Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "UpdatePropertyValueToVisibleValues: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}, dirty: {5}",
          Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString(), dirty);

        if (valueValid)
        {
          //Remove buggy char at end of value string:
          if (value != null)
          {
            // All null characters are removed before display, for example "ON\0" becomes "ON".
            value = value.Replace("\0", "");
          }

          PropertyImplementationGUI.VisibleInfoValue = value;

          // The dirty flag is applied only on valid updates; an invalid update keeps the previous
          // flag.
          PropertyImplementationGUI.Dirty = dirty;
          
          // Enum payloads overwrite the raw text with the table entry. Unsigned payloads read as
          // enums are also translated when T is uint; every other type keeps the stripped raw
          // text.
          if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum)
          {
            if (PropertyValueType == typeof(int))
            {
              PropertyImplementationGUI.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value)));
              PropertyImplementationGUI.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value))];
            }
            else if (PropertyValueType == typeof(bool))
            {
              PropertyImplementationGUI.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value)));
              PropertyImplementationGUI.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value))];
            }
            else if (PropertyValueType == typeof(uint))
            {
              PropertyImplementationGUI.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<uint>).Value)));
              PropertyImplementationGUI.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<uint>).Value))];
            }
          }
          else if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.euintReadEnumWrite && PropertyValueType == typeof(uint))
          {
              PropertyImplementationGUI.SetSelectedVisibleItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<uint>).Value)));
              PropertyImplementationGUI.VisibleInfoValue = PropertyImplementationGUI.VisibleInfoValues[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<uint>).Value))];
          }
        }
        else
        {
          // Invalid values clear the text and set the index to -1.
          PropertyImplementationGUI.VisibleInfoValue = "";
          PropertyImplementationGUI.SetSelectedVisibleItemsIndex(-1);
        }
      }
      catch (Exception ex)
      {
        PropertyImplementationGUI.VisibleInfoValue = string.Empty;
        Logging.Write(KnownTracer.WCF, TracingLevel.Error, "GuiProperty UpdatePropertyValueToVisibleValues: error in handling property {0}, Value: {1}, Error: {2}",
          propdata.PropertyName, value, ex.ToString());
      }
    }

    /// <summary>
    /// Writes the extra text and selection. There is no exception handling here, so a failed cast
    /// or list lookup propagates to the caller.
    /// </summary>
    public virtual void UpdatePropertyValueToExtraValues(string value, PropertyData propdata, bool valueValid)
    {
      Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "UpdatePropertyValueToExtraValues: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
        Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());

      if (valueValid)
      {
        //Remove buggy char at end of value string:
        if (value != null)
        {
          value = value.Replace("\0", "");
        }

        // The raw text is set first and is replaced by the table entry only for int or bool enums.
        PropertyImplementationGUI.SetExtraInfoValue(value);
        if (PropertyBehaviours[ActiveBehaviour].EmType == EmType.eenum)
        {
          if (PropertyValueType == typeof(int))
          {
            PropertyImplementationGUI.SetSelectedExtraItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value)));
            PropertyImplementationGUI.SetExtraInfoValue(PropertyImplementationGUI.GetExtraInfoValues()[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<int>).Value))]);
          }
          else if (PropertyValueType == typeof(bool))
          {
            PropertyImplementationGUI.SetSelectedExtraItemsIndex(TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value)));
            PropertyImplementationGUI.SetExtraInfoValue(PropertyImplementationGUI.GetExtraInfoValues()[TranslateEnumValueToIndex(Convert.ToInt32((propdata as GenericPropertyData<bool>).Value))]);
          }
        }
      }
      else
      {
        // Invalid values clear the extra text and set the extra index to -1.
        PropertyImplementationGUI.SetExtraInfoValue("");
        PropertyImplementationGUI.SetSelectedExtraItemsIndex(-1);
      }
    }

    /// <summary>
    /// Lets a caller avoid RaiseBehaviourChangedEvent when no handler is attached.
    /// </summary>
    public bool HasBehaviourChangedHandler()
    {
      return BehaviourChanged != null;
    }

    public void RaiseBehaviourChangedEvent(object sender, EventArgs e)
    {
      // Invokes the event directly, so it throws NullReferenceException when no handler is
      // attached; guard it with HasBehaviourChangedHandler.
      BehaviourChanged(sender, e);
    }
    #endregion IPropertyGui interface implementation
  }
}
