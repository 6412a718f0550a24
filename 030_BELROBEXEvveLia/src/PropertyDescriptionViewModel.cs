using System.Diagnostics;
using static BELROBEX.Common.IPropertyImplementationGUI;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// ViewModel for a generic description of a NET Module Property.
    /// </summary>
    [DebuggerDisplay("Name = {Name}, Oid = {Oid}, Property Type = {PropertyType}, Snmp Type = {SnmpType}")]
    public abstract class PropertyDescriptionViewModel : DescriptionViewModel
    {
        #region Property Implementation

        private string oid;
        private BELROBEX.Common.PropertyType propertyType;
        private BELROBEX.Common.SNMPType snmpType;
        private string displayName;
        private string alarmName;
        private bool isExpert;

        /// <summary>
        /// For each override, null means the default that follows from PropertyType is used, and a
        /// value replaces it.
        /// </summary>
        private EGuiType? guiTypeOverride;
        private EGuiType? extraGuiTypeOverride;
        private Common.EIndicatorStatus? indicatorStatusOverride;
        private bool? guiReadOnlyOverride;
        private bool? extraGuiReadOnlyOverride;

        /// <summary>
        /// The ObjectIdentifier to this GUI.
        /// </summary>
        public string Oid
        {
            // Every setter below follows one pattern: store the value, raise PropertyChanged with
            // the property name, then raise ConfigurationChanged. The string passed must match the
            // property name for bindings to update.
            get { return oid; }
            set 
            { 
                oid = value;
                OnPropertyChanged("Oid");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// The property type of this GUI.
        /// </summary>
        public BELROBEX.Common.PropertyType PropertyType
        {
            get { return propertyType; }
            set
            {
                propertyType = value;
                OnPropertyChanged("PropertyType");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// The snmp type of this GUI.
        /// </summary>
        public BELROBEX.Common.SNMPType SnmpType
        {
            get { return snmpType; }
            set 
            { 
                snmpType = value;
                OnPropertyChanged("SnmpType");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// The name of the display unit.
        /// </summary>
        public string DisplayName
        {
            get { return displayName; }
            set 
            {
                displayName = value;
                OnPropertyChanged("DisplayName");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// The translations of the DisplayName.
        /// </summary>
        public TranslationsViewModel DisplayNameTranslations { get; private set; }

        /// <summary>
        /// The name for the alarms.
        /// </summary>
        public string AlarmName
        {
            get { return alarmName; }
            set 
            {
                alarmName = value;
                OnPropertyChanged("AlarmName");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// The information if this Property should be displayed as expert setting.
        /// </summary>
        public bool IsExpert
        {
            get { return isExpert; }
            set 
            {
                isExpert = value;
                OnPropertyChanged("IsExpert");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// Overwrites the default GuiType of the PropertyType.
        /// </summary>
        public EGuiType? GuiTypeOverride
        {
            get { return guiTypeOverride; }
            set
            {
                guiTypeOverride = value;
                OnPropertyChanged("GuiTypeOverride");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// Overwrites the default extra GuiType of the PropertyType.
        /// </summary>
        public EGuiType? ExtraGuiTypeOverride
        {
            get { return extraGuiTypeOverride; }
            set
            {
                extraGuiTypeOverride = value;
                OnPropertyChanged("ExtraGuiTypeOverride");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// Overwrites the default indicator status of the PropertyType.
        /// </summary>
        public Common.EIndicatorStatus? IndicatorStatusOverride
        {
            get { return indicatorStatusOverride; }
            set
            {
                indicatorStatusOverride = value;
                OnPropertyChanged("IndicatorStatusOverride");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// Overwrites the default readonly value of the PropertyType.
        /// </summary>
        public bool? GuiReadOnlyOverride
        {
            get { return guiReadOnlyOverride; }
            set
            {
                guiReadOnlyOverride = value;
                OnPropertyChanged("GuiReadOnlyOverride");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// Overwrites the default extra readonly value of the PropertyType.
        /// </summary>
        public bool? ExtraGuiReadOnlyOverride
        {
            get { return extraGuiReadOnlyOverride; }
            set
            {
                extraGuiReadOnlyOverride = value;
                OnPropertyChanged("ExtraGuiReadOnlyOverride");
                OnConfigurationChanged();
            }
        }

        #endregion // Property Implementation

        #region Constructors

        /// <summary>
        /// Creates a new instance of the description with default values.
        /// </summary>
        public PropertyDescriptionViewModel()
        {
        }

        /// <summary>
        /// Creates a new instance of the description, based on the given Model.
        /// </summary>
        /// <param name="source">The CmcDescription Model that will be based on.</param>
        public PropertyDescriptionViewModel(BELROBEX.CodeGeneration.HelperClasses.PropertyDescription source)
            : base(source)
        {
            // Through the setters, each of these assignments raises its own notifications during
            // construction.
            Oid = source.Oid;
            PropertyType = source.PropertyType;
            SnmpType = source.SnmpType;
            DisplayName = source.DisplayName;
            // A new TranslationsViewModel is built from the model's data.
            DisplayNameTranslations = new TranslationsViewModel(source.DisplayNameTranslations);
            AlarmName = source.AlarmName;
            IsExpert = source.IsExpert;
            GuiTypeOverride = source.GuiTypeOverride;
            ExtraGuiTypeOverride = source.ExtraGuiTypeOverride;
            IndicatorStatusOverride = source.IndicatorStatusOverride;
            GuiReadOnlyOverride = source.GuiReadOnlyOverride;
            ExtraGuiReadOnlyOverride = source.ExtraGuiReadOnlyOverride;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="source">The source object.</param>
        public PropertyDescriptionViewModel(PropertyDescriptionViewModel source)
            : base(source)
        {
            Oid = source.Oid;
            PropertyType = source.PropertyType;
            SnmpType = source.SnmpType;
            DisplayName = source.DisplayName;
            // A new translations instance is built, so editing the copy's translations leaves the
            // source unchanged.
            DisplayNameTranslations = new TranslationsViewModel(source.DisplayNameTranslations);
            AlarmName = source.AlarmName;
            IsExpert = source.IsExpert;
            GuiTypeOverride = source.GuiTypeOverride;
            ExtraGuiTypeOverride = source.ExtraGuiTypeOverride;
            IndicatorStatusOverride = source.IndicatorStatusOverride;
            GuiReadOnlyOverride = source.GuiReadOnlyOverride;
            ExtraGuiReadOnlyOverride = source.ExtraGuiReadOnlyOverride;
        }

        #endregion // Constructors

        #region Copy and Model Transformation

        /// <summary>
        /// Fills the given model with the content of this ViewModel.
        /// </summary>
        /// <param name="description">The model we want to have the content.</param>
        protected override void FillModel(BELROBEX.CodeGeneration.HelperClasses.Description description)
        {
            // Derived FillModel overrides call this after their own type check. A model that is
            // not a PropertyDescription is left untouched.
            BELROBEX.CodeGeneration.HelperClasses.PropertyDescription model = description as BELROBEX.CodeGeneration.HelperClasses.PropertyDescription;

            if (model == null)
            {
                return;
            }

            base.FillModel(description);

            model.Oid = Oid;
            model.PropertyType = PropertyType;
            model.SnmpType = SnmpType;
            model.DisplayName = DisplayName;
            // The translations are turned into their own model object instead of passing the view
            // model to the serialisable model.
            model.DisplayNameTranslations = DisplayNameTranslations?.ToModel();
            model.AlarmName = AlarmName;
            model.IsExpert = IsExpert;
            model.GuiTypeOverride = GuiTypeOverride;
            model.ExtraGuiTypeOverride = ExtraGuiTypeOverride;
            model.IndicatorStatusOverride = IndicatorStatusOverride;
            model.GuiReadOnlyOverride = GuiReadOnlyOverride;
            model.ExtraGuiReadOnlyOverride = ExtraGuiReadOnlyOverride;
        }

        /// <summary>
        /// Factory Method. Creates a new description object by the specific object without now knowing the type of it.
        /// </summary>
        /// <param name="propertyDescription">The base CmcDescription Model.</param>
        /// <returns>Returns a new description object of the matching type.</returns>
        public static PropertyDescriptionViewModel FromPropertyDescription(BELROBEX.CodeGeneration.HelperClasses.PropertyDescription propertyDescription)
        {
            // Each model type maps to its own view model. A model type not listed here falls
            // through to null, so callers must handle a null result.
            if (propertyDescription is BELROBEX.CodeGeneration.HelperClasses.IntPropertyDescription)
            {
                return new IntPropertyDescriptionViewModel(propertyDescription as BELROBEX.CodeGeneration.HelperClasses.IntPropertyDescription);
            }
            if (propertyDescription is BELROBEX.CodeGeneration.HelperClasses.StringPropertyDescription)
            {
                return new StringPropertyDescriptionViewModel(propertyDescription as BELROBEX.CodeGeneration.HelperClasses.StringPropertyDescription);
            }
            if (propertyDescription is BELROBEX.CodeGeneration.HelperClasses.EnumPropertyDescription)
            {
                return new EnumPropertyDescriptionViewModel(propertyDescription as BELROBEX.CodeGeneration.HelperClasses.EnumPropertyDescription);
            }

            // Null for a null argument or for any other PropertyDescription subtype.
            return null;
        }

        #endregion // Copy and Model Transformation
    }
}
