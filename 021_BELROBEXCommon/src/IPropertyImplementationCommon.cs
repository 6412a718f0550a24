/*
 * Three abstract bases that describe a device property from different sides.
 * IPropertyImplementationCommon<T> covers the value itself: its type, default, range, validation
 * and an int-to-string enum table, from which all the enum helpers are derived.
 * IPropertyImplementationGUI covers how the property is shown, and nearly every hook returns an
 * empty or neutral default until overridden. IPropertyImplementationSNMP maps the property to an
 * OID and an SNMP type.
 */
using System.Collections.Generic;
using System;

namespace BELROBEX.Common
{
    public abstract class IPropertyImplementationCommon<T>
    {
        // are we able to get the default value for this property?
        // if not, set to false
        private bool defaultDefined = true;
        public bool DefaultDefined
        {
            get { return this.defaultDefined; }
            set { this.defaultDefined = value; }
        }

        // Have we set a default value on this property
        private bool defaultSet = true;
        public bool DefaultSet
        {
            get { return defaultSet; }
            set { defaultSet = value; }
        }

        /// <summary>
        /// GetDefaultValue is virtual and runs before the derived constructor body. The base
        /// version clears defaultDefined, so a class without an override reports DefaultDefined
        /// false. An override that leaves the flag alone keeps it true.
        /// </summary>
        protected IPropertyImplementationCommon()
        {
            GetDefaultValue();
        }

        public PropertyType Type { get; set; }
		public abstract PropertyType GetPropertyType();

		/// <summary>
		/// Key is the numeric enum value and the value is its display text. The base returns an
		/// empty table, so the helpers below return empty results or misses until this is
		/// overridden.
		/// </summary>
		public virtual Dictionary<int,string> GetEnums()
		{
            return new Dictionary<int, string>();
		}

        public virtual List<string> GetValidStringValues()
        {
            // Each helper calls GetEnums again, so an override that builds a new dictionary builds
            // it on every call; EnumToString calls it twice.
            return new List<string>(GetEnums().Values);
        }

        public List<int> GetValidEnumValues()
		{
		    return new List<int>(GetEnums().Keys);
		}

	    /// <summary>
	    /// A value missing from the table gives an empty string instead of an exception.
	    /// </summary>
	    public string EnumToString( int value )
		{
            if (GetEnums().ContainsKey(value))
            {
                return GetEnums()[value];
            }

		    return "";
		}

	    /// <summary>
	    /// Linear search by text. When two keys share the same text, the first one met while
	    /// enumerating is returned; no match gives -1.
	    /// </summary>
	    public int StringToEnum( string value )
		{
			foreach(KeyValuePair<int, string> kvp in GetEnums())
			{
				if(kvp.Value == value)
				{
					return kvp.Key;
				}
			}
		    return (-1);
		}

		/// <summary>
		/// The base returns -1 for maximum, minimum and step size alike.
		/// </summary>
		public virtual int GetMaximum()
		{
			return -1;
		}

		public virtual int GetMinimum()
		{
			return -1;
		}

		public virtual int GetStepSize()
		{
			return -1;
		}

		/// <summary>
		/// Result is passed by ref so an override can record a failure in the caller's
		/// MethodResult; the base leaves it untouched.
		/// </summary>
		public virtual void ValidateValue(T value, ref MethodResult result)
		{
            // NoOp by default
		}

		public virtual T GetDefaultValue()
		{
            this.defaultDefined = false;
			return default(T);
		}            

		public virtual Type GetEnumType()
		{
			// Looks for a public nested type named Values on the runtime class, for example a
			// derived class declaring public enum Values { Off, On }. A nested type that is not an
			// enum also yields null.
			Type enumType = this.GetType().GetNestedType("Values");
			if(enumType != null && enumType.IsEnum == true )
			{
				return enumType;
			}

			return null;
		}
	}

    public abstract class IPropertyImplementationGUI
    {
        /// <summary>
        /// Signature for a check on the raw text of a value; the outcome is written to the ref
        /// result.
        /// </summary>
        public delegate void CheckDelegate(string valueToCheck, ref MethodResult result);

		public enum EGuiType
		{
			TextBox,
			ComboBox,
			IpAddress,
			IpAddressNoMask,
			CheckBox,
            NumericTextbox,
            NumericUpDown,
            ImageButton,
            RadioButton,
			MacTextbox,
			TwoLabel,
			Label,
			TimeStamp,            
            PasswordBox,
			SimpleMacTextbox,
            AlphaNumericTextBox,
            MultiLineTextBox,
            GuiTypeNone,
            MonitoringChart
		}

		public virtual string GetGuiLabel()
		{
			return string.Empty;
		}

		public virtual void SetGuiLabel(string label)
		{
			return;
		}

        /// <summary>
        /// "NoPropertyWizard" is the name returned when no wizard is assigned.
        /// </summary>
        public virtual string GetGuiPropertyWizardType()
        {
            return "NoPropertyWizard";
        }


        public virtual void SetGuiPropertyWizardType(string propertyWizardType)
        {
            return;
        }

        public PropertyType EmPropertyType { get; set; }

		public virtual EGuiType GetGuiType()
		{
			return EGuiType.TextBox;
		}

		public virtual void SetGuiType(EGuiType type)
		{
		}

		/// <summary>
		/// The base reports a property as hidden.
		/// </summary>
		public virtual  bool GetVisibility()
		{
			return false;
		}

		public virtual void SetVisibility(bool visible)
		{
			return;
		}
		/// <summary>
		/// The base enum translation is empty, and both translate methods return 0 for any input.
		/// </summary>
		public virtual Dictionary<int,int> GetEnumTranslation()
		{
			return new Dictionary<int,int>();
		}

		public virtual void SetEnumTranslation(Dictionary<int,int> translationDict)
		{
		}

		public virtual void ClearEnumTranslation()
		{
		}

		public virtual void AddToEnumTranslation(int enumIndex, int enumValue)
		{
		}

		public virtual int TranslateEnumIndexToValue(int enumIndex)
		{
			return 0;
		}

		public virtual int TranslateEnumValueToIndex(int enumValue)
		{
			return 0;
		}

		public virtual string GetGuiUnitLabel()
		{
            return string.Empty;
		}

		public virtual void SetGuiUnitLabel(string guiUnitLabel)
		{
            return;
		}

		/// <summary>
		/// The getter returns a new empty list on each call and the setter discards its value, so
		/// items added to the returned list are not kept unless a subclass overrides both.
		/// </summary>
		public virtual List<string> VisibleInfoValues
		{
			get
			{
                return new List<string>();
			}
			set
			{
			}
		}

		public virtual string VisibleInfoValue
		{
			get
			{
                return string.Empty;
			}
			set
			{
			}
		}
		public virtual int GetSelectedVisibleItemsIndex()
		{
			return 0;
		}

		/// <summary>
		/// A fresh empty list on each read; only overrides supply behaviours.
		/// </summary>
		public virtual List<GuiPropertyBehaviour> PropertyBehaviours
		{
			get
		    {
		        return new List<GuiPropertyBehaviour>();
		    }
		}

		public virtual void SetSelectedVisibleItemsIndex(int index)
		{
		}

		public virtual List<string> GetExtraInfoValues()
		{
			return new List<string>();
		}

		public virtual void SetExtraInfoValues(List<string> values)
		{
		}

		public virtual string GetExtraInfoValue()
		{
            return string.Empty;
		}

		public virtual void SetExtraInfoValue(string value)
		{
		}

		public virtual int GetSelectedExtraItemsIndex()
		{
			return 0;
		}

		public virtual void SetSelectedExtraItemsIndex(int index)
		{
		}


		public virtual void AddClearExpectedValueEntry()
		{
		}

        // Check if there are any behaviour definitions in the translator files.
        // If not, do not load the values, and the current behaviour properties for this property will be used.
		public virtual void LoadPropertyBehaviours()
		{
		}

        // Special flag to set it as a StateChangeProperty
        public bool StateChangeProperty { get; set; }

        // Dirty flag set if translator file have been changed.
        public bool Dirty { get; set; }

        public virtual string GetInvalidValueString()
        {
            // Looks up the "InvalidValue" key through the GUI translation rather than returning
            // fixed text.
            return GuiRD.GuiTranslation.Translate("InvalidValue");
        }

        // If you are wanting the property to use a wizard, override this method and
        // call either SetGuiPropertyWizard() or SpecialPropertyWizard().
        public virtual void SetGuiPropertyWizard()
        {
            return;
        }

        /// <summary>
        /// Non-virtual and empty, so a derived class can only hide it with new, not override it.
        /// </summary>
        public void OnPropertyChanged()
        {
        }
    }

    public abstract class IPropertyImplementationSNMP
	{
		public abstract string GetOid();

        public abstract SNMPType GetSNMPType();

		/// <summary>
		/// The base reports that the property raises no trap.
		/// </summary>
		public virtual Boolean HasTrap()
		{
			return false;
		}
	}

}
