namespace BELROBEX.GuiRD
{
    #region using directives

    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    using BELROBEX.Common;

    #endregion using directives

    /// <inheritdoc cref="IAddon" />
    /// <summary>
    /// Base class for all addons/plugins. Please override all members in order to provide the interface to the GUI.
    /// </summary>
    public abstract class AddonBase : IAddon, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>The view model</summary>
        private AddonViewModel viewModel;

        #endregion Fields

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="AddonBase" /> class.</summary>
        /// <param name="name">The display name of the addon.</param>
        /// <param name="resourceDictionaryName">Name of the resource dictionary to be loaded.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        protected AddonBase(string name, string resourceDictionaryName, string assemblyName)
        {
            // Set before loading resources so the name is available even when loading fails.
            Name = name;

            // Any failure here, such as a missing dictionary or no running WPF Application, is
            // logged and swallowed, so the add-on is still constructed.
            try
            {
                // only load the ResourceDictionary if it is not already present
                var xRD = new ResourceDictionary { Source = new Uri("/" + assemblyName + ";component/GUI/" + resourceDictionaryName, UriKind.Relative) };
                var xMerged = Application.Current.Resources;
                // Compares by Source URI, so add-ons naming the same assembly and dictionary merge
                // it only once. The dictionary is already loaded while being built above, before
                // this check runs.
                if (!xMerged.MergedDictionaries.Any(dictionary => dictionary.Source == xRD.Source))
                {
                    xMerged.MergedDictionaries.Add(xRD);
                }
            }
            catch (Exception exception)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Error loading resource dictionary." + Environment.NewLine + exception.Message);
                Console.WriteLine("Error loading resource dictionary." + Environment.NewLine + exception.Message);
            }
        }

        #endregion Constructors

        #region Public Events

        /// <summary>Occurs when a property value changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Public Events

        #region Properties

        /// <summary>Gets the name.</summary>
        public string Name { get; private set; }

        /// <summary>Gets the view model.</summary>
        /// <value>The model.</value>
        public AddonViewModel ViewModel
        {
            get { return viewModel; }
            protected set
            {
                // if the old viewModel was filled, dispose
                if (ViewModel != null)
                {
                    // The previous model is disposed before it is replaced; a null value is
                    // accepted and leaves no model.
                    ViewModel.Dispose();
                }
                viewModel = value;
                // Raised on every assignment, even when the value is unchanged.
                OnPropertyChanged("ViewModel");
            }
        }

        #endregion Properties

        #region Public Methods and Operators

        /// <summary>
        /// Called to create and initialize the ViewModel.
        /// </summary>
        public abstract void InitViewModel();

        /// <summary>
        /// Invoke PropertyChanged
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        public virtual void OnPropertyChanged(
            string propertyName)
        {
            if (PropertyChanged == null)
            {
                return;
            }

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Add-ons start disabled; override to enable them.
        /// </summary>
        public virtual bool IsEnabled()
        {
            return false;
        }

        public virtual bool IsVisible()
        {
            return true;
        }

        #endregion Methods
    }
}
