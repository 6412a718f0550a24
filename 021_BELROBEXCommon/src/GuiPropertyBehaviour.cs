using System.Windows.Data;

namespace BELROBEX.Common
{
    /// <summary>
    ///     GUI behaviour properties of an instance of PropertyGUI
    /// </summary>
    public class GuiPropertyBehaviour
    {
        /// <summary>
        /// Named values for the read-only constructor argument, so call sites read as intent rather
        /// than a bare true or false.
        /// </summary>
        public const bool ReadOnlyPropInd = true;

        public const bool ReadWritePropInd = false;

        /// <summary>
        /// Named values for the expert-mode constructor argument; true marks a property that
        /// belongs to expert mode.
        /// </summary>
        public const bool ExpertModeInd = true;

        public const bool NoExpertModeInd = false;

        /// <summary>
        ///     Constructor: Default definitions
        /// </summary>
        public GuiPropertyBehaviour()
        {
            // Defaults give an editable, visible, untranslated text box of up to 80 characters,
            // with no indicator and no value converter.
            IndicatorStatus = EIndicatorStatus.eIndicatorOff;
            GuiType = IPropertyImplementationGUI.EGuiType.TextBox;
            ExtraGuiType = IPropertyImplementationGUI.EGuiType.TextBox;
            IsExpert = false;
            ReadOnlyProp = false;
            ExtraReadOnlyProp = false;
            EmType = EmType.estring;
            EmPropertyType = PropertyType.DatabaseProperty;
            VisibleProp = true;
            TranslateValue = false;
            MaxLength = 80;
        }

        /// <summary>
        /// Every display setting is passed explicitly here; only the converter, visibility,
        /// translation and length have defaults, and they match the parameterless constructor.
        /// </summary>
        public GuiPropertyBehaviour(
            IPropertyImplementationGUI.EGuiType propGuiType,
            IPropertyImplementationGUI.EGuiType propExtraGuiType,
            bool propIsExpert,
            bool propReadOnly,
            bool propExtraReadOnly,
            EmType propEmType,
            EIndicatorStatus indicatorStatus,
            PropertyType propertyType,
            IValueConverter valueConverter = null,
            bool propIsVisible = true,
            bool translateValue = false,
            int maxLength = 80)
        {
            GuiType = propGuiType;
            ExtraGuiType = propExtraGuiType;
            IsExpert = propIsExpert;
            ReadOnlyProp = propReadOnly;
            ExtraReadOnlyProp = propExtraReadOnly;
            EmType = propEmType;
            IndicatorStatus = indicatorStatus;
            EmPropertyType = propertyType;
            VisibleProp = propIsVisible;
            ValueConverter = valueConverter;
            TranslateValue = translateValue;
            MaxLength = maxLength;
        }

        /// <summary>
        ///     Type of the Parameter which can be edited in an ItemEditGui
        ///     Or can be read from an ItemDefinition
        /// </summary>
        public PropertyType EmPropertyType { get; set; }

        public EmType EmType { get; set; }

        public EIndicatorStatus IndicatorStatus { get; set; }

        /// <summary>
        ///     Flag for disabling the property if true
        /// </summary>
        public bool ReadOnlyProp { get; set; }

        /// <summary>
        ///     Flag for hiding the property if false
        /// </summary>
        public bool VisibleProp { get; set; }

        /// <summary>
        ///     Flag for disabling the extra property if true
        /// </summary>
        public bool ExtraReadOnlyProp { get; set; }

        /// <summary>
        ///     Defines the GUI element for the Property
        /// </summary>
        public IPropertyImplementationGUI.EGuiType GuiType { get; set; }

        /// <summary>
        ///     Defines the GUI element for the extra Property
        /// </summary>
        public IPropertyImplementationGUI.EGuiType ExtraGuiType { get; set; }

        /// <summary>
        ///     Expert mode flag of the gui property
        /// </summary>
        public bool IsExpert { get; set; }

        /// <summary>
        ///     Maximum length of the Property
        /// </summary>
        public int MaxLength { get; set; }

        /// <summary>
        ///     Gui Label name. The default value is the Property Name
        /// </summary>
        public string GuiLabel { get; set; }

        /// <summary>
        ///     ValueConverter, e.g. to format times correctly
        /// </summary>
        public IValueConverter ValueConverter { get { return (IValueConverter)valueConverter; } private set { valueConverter = value; } }

        /// <summary>
        /// Held as object, so that loading this class needs no PresentationFramework (absent under
        /// Mono, where the servers run); only reading ValueConverter does.
        /// </summary>
        private object valueConverter;

        /// <summary>
        ///     TranslateValue is used for the combobox, if EmPropertyType=CategorizedComboBox
        /// </summary>
        public bool TranslateValue { get; set; }

        /// <summary>
        /// Maps a property type to its indicator: on for item properties and members, off for every
        /// other type, including values added to the enum later. The result is returned and not
        /// stored in IndicatorStatus.
        /// </summary>
        public EIndicatorStatus SetIndicator(PropertyType propType)
        {
            switch (propType)
            {
                case PropertyType.DatabaseProperty:
                case PropertyType.Information:
                case PropertyType.Indication:
                    return EIndicatorStatus.eIndicatorOff;
                case PropertyType.Setting:
                case PropertyType.Reading:
                    return EIndicatorStatus.eIndicatorOn;
                default:
                    return EIndicatorStatus.eIndicatorOff;
            }
        }
    }
}
