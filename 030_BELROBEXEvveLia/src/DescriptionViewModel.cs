using System;
using System.ComponentModel;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Editable copy of a generic device Description (device, port, property, alarm, trap
    /// registration, enum value). Every change of a setting raises ConfigurationChanged, so the
    /// owner can track unsaved edits; Copy and ToModel give an independent copy and the model.
    /// The editors validate the name through IDataErrorInfo. A BaseControl, so that a tool window
    /// shows it as its content (the port editor).
    /// </summary>
    public abstract class DescriptionViewModel : BaseControl, IDataErrorInfo
    {
        private string name = string.Empty;

        public event EventHandler ConfigurationChanged;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged(nameof(Name));
                OnConfigurationChanged();
            }
        }

        protected DescriptionViewModel()
        {
        }

        protected DescriptionViewModel(Description source)
        {
            Name = source.Name;
        }

        protected DescriptionViewModel(DescriptionViewModel source)
        {
            Name = source.Name;
        }

        public abstract DescriptionViewModel Copy();

        public abstract Description ToModel();

        /// <summary>
        /// Writes the settings of this level into the given model; subclasses add theirs.
        /// </summary>
        protected virtual void FillModel(Description description)
        {
            description.Name = Name;
        }

        /// <summary>
        /// A name must not be empty; subclasses add their rules (unique names among siblings).
        /// </summary>
        protected virtual bool IsNameValid(ref string message)
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                message = GuiTranslation.Translate("ADGenericDeviceNameEmpty", ModuleType.MainApp);
                return false;
            }
            return true;
        }

        public string Error
        {
            get { return this[nameof(Name)]; }
        }

        public string this[string columnName]
        {
            get
            {
                string message = null;
                if (columnName == nameof(Name) && !IsNameValid(ref message))
                {
                    return message;
                }
                return null;
            }
        }

        protected void OnConfigurationChanged()
        {
            ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
