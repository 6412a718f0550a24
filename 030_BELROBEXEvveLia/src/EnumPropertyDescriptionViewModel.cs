using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Xpf.CodeView;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// ViewModel for an enumerable property description.
    /// </summary>
    public class EnumPropertyDescriptionViewModel : PropertyDescriptionViewModel
    {
        #region Property Implementation

        /// <summary>
        /// Null means no default is set; the value is kept as given, and no check ties it to an
        /// entry in EnumValues.
        /// </summary>
        private int? defaultValue;

        /// <summary>
        /// The default enum value (optional).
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
        /// All available enum values.
        /// </summary>
        public ObservableCollection<EnumValueViewModel> EnumValues { get; private set; } = new ObservableCollection<EnumValueViewModel>();

        #endregion // Property Implementation

        #region Constructors

        /// <summary>
        /// Creates a new instance of the description with default values.
        /// </summary>
        public EnumPropertyDescriptionViewModel()
        {
            // Subscribing here keeps the parameterless form in step with the other constructors,
            // so values added later still forward their changes.
            SetUpEventSubscriptions();
        }

        /// <summary>
        /// Creates a new instance of the description, based on the given Model.
        /// </summary>
        /// <param name="source">The CmcDescription Model that will be based on.</param>
        public EnumPropertyDescriptionViewModel(BELROBEX.CodeGeneration.HelperClasses.EnumPropertyDescription source)
            : base(source)
        {
            // This must run before EnumValues is filled below: only items added after the handler
            // is attached get their ConfigurationChanged forwarded.
            SetUpEventSubscriptions();

            // Assigning through the property raises PropertyChanged and ConfigurationChanged while
            // the object is still being constructed.
            DefaultValue = source.DefaultValue;

            // Each model value is wrapped in its own view model, and adding it raises
            // CollectionChanged, which attaches the forwarding handler.
            EnumValues.AddRange(source.EnumValues.Select((ev) => new EnumValueViewModel(ev)));
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="source">The source object.</param>
        public EnumPropertyDescriptionViewModel(EnumPropertyDescriptionViewModel source)
            : base(source)
        {
            SetUpEventSubscriptions();

            DefaultValue = source.DefaultValue;

            // Each value is copied, so edits to the copy's values do not reach the source. The
            // cast fails if Copy returns another type.
            EnumValues.AddRange(source.EnumValues.Select((ev) => ev.Copy()).Cast<EnumValueViewModel>());
        }

        #endregion // Constructors

        #region Setup Event Handlers

        private void SetUpEventSubscriptions()
        {
            // Keeps one subscription per contained value: removed items are unhooked and added
            // items are hooked. Any collection change also counts as a configuration change.
            EnumValues.CollectionChanged += delegate (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
            {
                // Remove Event subscriptions
                if (args.OldItems != null)
                {
                    foreach (EnumValueViewModel ev in args.OldItems)
                    {
                        ev.ConfigurationChanged -= OnConfigurationChanged;
                    }
                }

                // Add new Event subscriptions
                if (args.NewItems != null)
                {
                    foreach (EnumValueViewModel ev in args.NewItems)
                    {
                        ev.ConfigurationChanged += OnConfigurationChanged;
                    }
                }

                // trigger a configuration change event.
                OnConfigurationChanged();
            };
        }

        /// <summary>
        /// Adapts the value's event signature to the parameterless base notification.
        /// </summary>
        private void OnConfigurationChanged(object sender, System.EventArgs e)
        {
            OnConfigurationChanged();
        }

        #endregion // Setup Event Handlers

        #region Copy and Model Transformation

        /// <summary>
        /// Create a copy of this object.
        /// </summary>
        /// <returns>Returns the copy of this DescriptionViewModel object.</returns>
        public override DescriptionViewModel Copy()
        {
            return new EnumPropertyDescriptionViewModel(this);
        }

        /// <summary>
        /// Transforms this ViewModel into a Model that can be serialized.
        /// </summary>
        /// <returns>Returns a the Model of this ViewModel.</returns>
        public override BELROBEX.CodeGeneration.HelperClasses.Description ToModel()
        {
            BELROBEX.CodeGeneration.HelperClasses.EnumPropertyDescription model = new BELROBEX.CodeGeneration.HelperClasses.EnumPropertyDescription();

            FillModel(model);

            return model;
        }

        /// <summary>
        /// Fills the given model with the content of this ViewModel.
        /// </summary>
        /// <param name="description">The model we want to have the content.</param>
        protected override void FillModel(BELROBEX.CodeGeneration.HelperClasses.Description description)
        {
            // A model of another type gives null here, and the method then returns without writing
            // anything, including the base fields.
            BELROBEX.CodeGeneration.HelperClasses.EnumPropertyDescription model = description as BELROBEX.CodeGeneration.HelperClasses.EnumPropertyDescription;

            if (model == null)
            {
                return;
            }

            base.FillModel(description);

            model.DefaultValue = DefaultValue;

            // Values are appended to the model's existing list. A value whose ToModel is not an
            // EnumValue is added as null.
            model.EnumValues.AddRange(EnumValues.Select((ev) => ev.ToModel() as BELROBEX.CodeGeneration.HelperClasses.EnumValue));
        }

        #endregion // Copy and Model Transformation
    }
}
