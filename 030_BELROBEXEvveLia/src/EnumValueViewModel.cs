/*
 * Wraps an EnumValue: an integer id, a string value and one set of translations for that value.
 * The setters for Id and Value raise a property-change and then a configuration-change notice. The
 * copy constructors take the data from a model or from another view model and give the
 * translations their own new TranslationsViewModel. ToModel builds a new EnumValue through
 * FillModel, and Copy uses the view-model constructor.
 */
using System.Diagnostics;
using BELROBEX.Common;
using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.EvveLia
{
    [DebuggerDisplay("Id = {Id}, Name = {Name}, Value = {Value}")]
    public class EnumValueViewModel : DescriptionViewModel
    {
        #region Private Fields

        private int id;
        private string value;

        #endregion

        #region Properties

        /// <summary>
        /// The setter raises both notices on every assignment, including one that repeats the
        /// current id.
        /// </summary>
        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged(nameof(Id));
                OnConfigurationChanged();
            }
        }

        public string Value
        {
            get { return value; }
            set
            {
                // The 'this.' is needed because the parameter named value hides the field of the
                // same name.
                this.value = value;
                OnPropertyChanged(nameof(Value));
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// Only the constructors assign this; with a null source set it becomes an empty set, not
        /// null.
        /// </summary>
        public TranslationsViewModel ValueTranslations { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// ValueTranslations remains null here; ToModel then keeps the model's default translations.
        /// </summary>
        public EnumValueViewModel()
        {
            
        }

        /// <summary>
        /// The source must not be null, since it is read directly.
        /// </summary>
        public EnumValueViewModel(EnumValue source)
            : base(source)
        {
            Id = source.Id;
            Value = source.Value;

            ValueTranslations = new TranslationsViewModel(source.ValueTranslations);
        }

        public EnumValueViewModel(EnumValueViewModel source)
            : base(source)
        {
            Id = source.Id;
            Value = source.Value;

            ValueTranslations = new TranslationsViewModel(source.ValueTranslations);
        }

        #endregion

        #region Methods

        public override DescriptionViewModel Copy()
        {
            return new EnumValueViewModel(this);
        }

        public override Description ToModel()
        {
            var enumValue = new EnumValue();
            FillModel(enumValue);
            return enumValue;
        }

        protected override void FillModel(Description description)
        {
            // A description that is not an EnumValue is returned as is, with its base fields left
            // unfilled too.
            var enumValue = description as EnumValue;
            if (enumValue == null)
            {
                return;
            }

            // The base fields are filled first, then Id, Value and the translations.
            base.FillModel(description);

            enumValue.Id = Id;
            enumValue.Value = Value;
            if (ValueTranslations != null)
            {
                enumValue.ValueTranslations = ValueTranslations.ToModel();
            }
        }

        #endregion
    }
}
