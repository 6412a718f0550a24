namespace BELROBEX.EvveLia
{
    /// <summary>
    /// ViewModel for a string property description.
    /// </summary>
    public class StringPropertyDescriptionViewModel : PropertyDescriptionViewModel
    {
        #region Property Implementation

        /// <summary>
        /// Null and an empty string are stored as given. They are different values, and no
        /// normalisation is done here.
        /// </summary>
        private string defaultValue;

        /// <summary>
        /// The default value (optional).
        /// </summary>
        public string DefaultValue 
        { 
            get { return defaultValue; }
            set 
            {
                defaultValue = value;
                OnPropertyChanged("DefaultValue");
                OnConfigurationChanged();
            }
        }

        #endregion // Property Implementation

        #region Constructors

        /// <summary>
        /// Creates a new instance of the description with default values.
        /// </summary>
        public StringPropertyDescriptionViewModel()
        {
        }

        /// <summary>
        /// Creates a new instance of the description, based on the given Model.
        /// </summary>
        /// <param name="source">The CmcDescription Model that will be based on.</param>
        public StringPropertyDescriptionViewModel(BELROBEX.CodeGeneration.HelperClasses.StringPropertyDescription source)
            : base(source)
        {
            // Raises PropertyChanged and ConfigurationChanged during construction, like every
            // setter call.
            DefaultValue = source.DefaultValue;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="source">The source object.</param>
        public StringPropertyDescriptionViewModel(StringPropertyDescriptionViewModel source)
            : base(source)
        {
            // Strings are immutable, so sharing the reference with the source is enough for an
            // independent copy.
            DefaultValue = source.DefaultValue;
        }

        #endregion // Constructors

        #region Copy and Model Transformation

        /// <summary>
        /// Create a copy of this object.
        /// </summary>
        /// <returns>Returns the copy of this DescriptionViewModel object.</returns>
        public override DescriptionViewModel Copy()
        {
            return new StringPropertyDescriptionViewModel(this);
        }

        /// <summary>
        /// Transforms this ViewModel into a Model that can be serialized.
        /// </summary>
        /// <returns>Returns a the Model of this ViewModel.</returns>
        public override BELROBEX.CodeGeneration.HelperClasses.Description ToModel()
        {
            BELROBEX.CodeGeneration.HelperClasses.StringPropertyDescription model = new BELROBEX.CodeGeneration.HelperClasses.StringPropertyDescription();

            FillModel(model);

            return model;
        }

        /// <summary>
        /// Fills the given model with the content of this ViewModel.
        /// </summary>
        /// <param name="description">The model we want to have the content.</param>
        protected override void FillModel(BELROBEX.CodeGeneration.HelperClasses.Description description)
        {
            // A model of another type leaves the method without writing anything.
            BELROBEX.CodeGeneration.HelperClasses.StringPropertyDescription model = description as BELROBEX.CodeGeneration.HelperClasses.StringPropertyDescription;

            if (model == null)
            {
                return;
            }

            // Base fields are filled only once the model is known to be a
            // StringPropertyDescription.
            base.FillModel(description);

            model.DefaultValue = DefaultValue;
        }

        #endregion // Copy and Model Transformation
    }
}
