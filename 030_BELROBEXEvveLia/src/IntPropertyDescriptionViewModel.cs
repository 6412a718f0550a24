namespace BELROBEX.EvveLia
{
    /// <summary>
    /// ViewModel for a number property description.
    /// </summary>
    public class IntPropertyDescriptionViewModel : PropertyDescriptionViewModel
    {
        #region Property Implementation

        /// <summary>
        /// All three are optional. Nothing here checks that MinimumValue &lt;= MaximumValue or that
        /// DefaultValue lies between them, so for example Minimum 10 and Maximum 5 are kept as
        /// given.
        /// </summary>
        private int? defaultValue;
        private int? minimumValue;
        private int? maximumValue;

        /// <summary>
        /// The default value (optional).
        /// </summary>
        public int? DefaultValue
        {
            get { return defaultValue; }
            set 
            {
                defaultValue = value;
                OnPropertyChanged("DefaultValue");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// The smallest accepted value (optional).
        /// </summary>
        public int? MinimumValue
        {
            get { return minimumValue; }
            set 
            { 
                minimumValue = value;
                OnPropertyChanged("MinimumValue");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// The biggest accepted value (optional).
        /// </summary>
        public int? MaximumValue
        {
            get { return maximumValue; }
            set
            { 
                maximumValue = value;
                OnPropertyChanged("MaximumValue");
                OnConfigurationChanged();
            }
        }

        #endregion // Property Implementation

        #region Constructors

        /// <summary>
        /// Creates a new instance of the description with default values.
        /// </summary>
        public IntPropertyDescriptionViewModel()
        {
        }

        /// <summary>
        /// Creates a new instance of the description, based on the given Model.
        /// </summary>
        /// <param name="source">The CmcDescription Model that will be based on.</param>
        public IntPropertyDescriptionViewModel(BELROBEX.CodeGeneration.HelperClasses.IntPropertyDescription source)
            : base(source)
        {
            // Each assignment goes through its setter, so three change notifications are raised
            // during construction.
            DefaultValue = source.DefaultValue;
            MinimumValue = source.MinimumValue;
            MaximumValue = source.MaximumValue;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="source">The source object.</param>
        public IntPropertyDescriptionViewModel(IntPropertyDescriptionViewModel source)
            : base(source)
        {
            // Nullable ints are copied by value, so the copy and the source do not share state.
            DefaultValue = source.DefaultValue;
            MinimumValue = source.MinimumValue;
            MaximumValue = source.MaximumValue;
        }

        #endregion // Constructors

        #region Copy and Model Transformation

        /// <summary>
        /// Create a copy of this object.
        /// </summary>
        /// <returns>Returns the copy of this DescriptionViewModel object.</returns>
        public override DescriptionViewModel Copy()
        {
            return new IntPropertyDescriptionViewModel(this);
        }

        /// <summary>
        /// Transforms this ViewModel into a Model that can be serialized.
        /// </summary>
        /// <returns>Returns a the Model of this ViewModel.</returns>
        public override BELROBEX.CodeGeneration.HelperClasses.Description ToModel()
        {
            BELROBEX.CodeGeneration.HelperClasses.IntPropertyDescription model = new BELROBEX.CodeGeneration.HelperClasses.IntPropertyDescription();

            FillModel(model);

            return model;
        }

        /// <summary>
        /// Fills the given model with the content of this ViewModel.
        /// </summary>
        /// <param name="description">The model we want to have the content.</param>
        protected override void FillModel(BELROBEX.CodeGeneration.HelperClasses.Description description)
        {
            // The as-cast makes a wrong model type a silent no-op instead of an exception.
            BELROBEX.CodeGeneration.HelperClasses.IntPropertyDescription model = description as BELROBEX.CodeGeneration.HelperClasses.IntPropertyDescription;

            if (model == null)
            {
                return;
            }

            // Base fields are written only after the type check has passed.
            base.FillModel(description);

            // Nulls are passed through unchanged, so an unset limit stays unset in the model.
            model.DefaultValue = DefaultValue;
            model.MinimumValue = MinimumValue;
            model.MaximumValue = MaximumValue;
        }

        #endregion // Copy and Model Transformation
    }
}
