using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.CodeView;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// ViewModel for a port description.
    /// </summary>
    [DebuggerDisplay("Name = {Name}, Number Properties = {Properties.Count}")]
    public class PortDescriptionViewModel : DescriptionViewModel
    {
        #region Parent Implementation

        /// <summary>
        /// The device that holds this port, used only to check that port names are unique. It may
        /// be null.
        /// </summary>
        private GenericDeviceDescriptionViewModel Owner { get; set; }

        #endregion // Parent Implementation

        #region Property Implementation

        /// <summary>
        /// Point is a struct, so assigning it copies the value.
        /// </summary>
        private Point relativeLocation;
        private string ifTableIndex;

        /// <summary>
        /// The location relative to the background picture.
        /// </summary>
        public Point RelativeLocation
        {
            get { return relativeLocation; }
            set 
            {
                relativeLocation = value;
                OnPropertyChanged("RelativeLocation");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// The ifTableIndex Oid.
        /// </summary>
        public string IfTableIndex
        {
            get { return ifTableIndex; }
            set 
            {
                ifTableIndex = value;
                OnPropertyChanged("IfTableIndex");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// All properties of this port description.
        /// </summary>
        public ObservableCollection<DeviceDescriptionPropertyViewModel> Properties { get; private set; } = new ObservableCollection<DeviceDescriptionPropertyViewModel>();

        #endregion // Property Implementation

        #region Constructors

        /// <summary>
        /// Creates a new instance of the description with default values.
        /// </summary>
        public PortDescriptionViewModel(GenericDeviceDescriptionViewModel owner)
        {
            // Owner is set before subscribing; the order does not matter here because no items
            // exist yet.
            Owner = owner;
            SetUpEventSubscriptions();
        }

        /// <summary>
        /// Creates a new instance of the description, based on the given Model.
        /// </summary>
        /// <param name="source">The CmcDescription Model that will be based on.</param>
        public PortDescriptionViewModel(GenericDeviceDescriptionViewModel owner, BELROBEX.CodeGeneration.HelperClasses.PortDescription source)
            : base(source)
        {
            // Subscription must come before Properties is filled at the end, so that the added
            // properties forward their changes.
            SetUpEventSubscriptions();

            Owner = owner;

            // X and Y are copied into a new point from the model's location.
            RelativeLocation = new Point(source.RelativeLocation.X, source.RelativeLocation.Y);
            IfTableIndex = source.IfTableIndex;

            Properties.AddRange(source.Properties.Select((p) => new DeviceDescriptionPropertyViewModel(p)));
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="source">The source object.</param>
        public PortDescriptionViewModel(PortDescriptionViewModel source)
            : base(source)
        {
            // Subscribe before filling, as in the other constructors.
            SetUpEventSubscriptions();

            // The copy keeps the same Owner. If it is added to that owner's Ports, it carries the
            // same name as its source, and both then fail the duplicate-name check.
            Owner = source.Owner;

            RelativeLocation = new Point(source.RelativeLocation.X, source.RelativeLocation.Y);
            IfTableIndex = source.IfTableIndex;

            // The properties are copied, so the copy and the source do not share property view
            // models.
            Properties.AddRange(source.Properties.Select((p) => p.Copy()).Cast<DeviceDescriptionPropertyViewModel>());
        }

        #endregion // Constructors

        #region Setup Event Handlers

        private void SetUpEventSubscriptions()
        {
            // Same forwarding as for enum values: properties are unhooked on removal and hooked on
            // addition, and every change counts as a configuration change.
            Properties.CollectionChanged += delegate (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
            {
                // Remove Event subscriptions
                if (args.OldItems != null)
                {
                    foreach (DeviceDescriptionPropertyViewModel ev in args.OldItems)
                    {
                        ev.ConfigurationChanged -= OnConfigurationChanged;
                    }
                }

                // Add new Event subscriptions
                if (args.NewItems != null)
                {
                    foreach (DeviceDescriptionPropertyViewModel ev in args.NewItems)
                    {
                        ev.ConfigurationChanged += OnConfigurationChanged;
                    }
                }

                // trigger a configuration change event.
                OnConfigurationChanged();
            };
        }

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
            return new PortDescriptionViewModel(this);
        }

        /// <summary>
        /// Transforms this ViewModel into a Model that can be serialized.
        /// </summary>
        /// <returns>Returns a the Model of this ViewModel.</returns>
        public override BELROBEX.CodeGeneration.HelperClasses.Description ToModel()
        {
            BELROBEX.CodeGeneration.HelperClasses.PortDescription model = new BELROBEX.CodeGeneration.HelperClasses.PortDescription();

            FillModel(model);

            return model;
        }

        /// <summary>
        /// Fills the given model with the content of this ViewModel.
        /// </summary>
        /// <param name="description">The model we want to have the content.</param>
        protected override void FillModel(BELROBEX.CodeGeneration.HelperClasses.Description description)
        {
            BELROBEX.CodeGeneration.HelperClasses.PortDescription model = description as BELROBEX.CodeGeneration.HelperClasses.PortDescription;

            if (model == null)
            {
                return;
            }

            base.FillModel(description);

            model.RelativeLocation = RelativeLocation;
            model.IfTableIndex = IfTableIndex;
            // The properties are handed over as a list in their current order. A property whose
            // ToModel is not a DeviceDescriptionProperty is passed as null.
            model.AddProperties(Properties.Select((p) => p.ToModel() as BELROBEX.CodeGeneration.HelperClasses.DeviceDescriptionProperty).ToList());
        }

        #endregion // Copy and Model Transformation

        #region Validators

        /// <summary>
        /// Checks if the name of this object is valid.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <returns>Returns true if the name is valid, otherwise false.</returns>
        protected override bool IsNameValid(ref string message)
        {
            // The base rules are checked first, and their message is kept when they fail.
            if (!base.IsNameValid(ref message))
            {
                return false;
            }

            // Names are compared without regard to case, so "Port1" and "PORT1" clash. The port
            // itself is excluded by reference, and without an owner only the base rules apply.
            if (Owner != null && Owner.Ports.Any((p) => p != this && p.Name.Equals(Name, StringComparison.OrdinalIgnoreCase)))
            {
                // The message is a translated text looked up by key for the Pelletor module.
                message = BELROBEX.GuiRD.GuiTranslation.Translate("ADGenericDevicePortNameAlreadyUsed", BELROBEX.GuiRD.ModuleType.MainApp);
                return false;
            }

            return true;
        }

        #endregion // Validators
    }
}
