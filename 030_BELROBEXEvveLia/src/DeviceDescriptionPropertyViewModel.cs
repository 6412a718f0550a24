/*
 * Wraps a DeviceDescriptionProperty, adding only a row index to the base description data. The
 * constructors set Name and RowIndex through their properties, so each assignment raises a
 * property-change and a configuration-change notice. ToModel creates a new model and fills it
 * through FillModel. Copy goes through the view-model copy constructor.
 */
using BELROBEX.Common;
using BELROBEX.CodeGeneration.HelperClasses;
using System;
using System.Diagnostics;

namespace BELROBEX.EvveLia
{
    [DebuggerDisplay("Name = {Name}, Row Index = {RowIndex}")]
    public class DeviceDescriptionPropertyViewModel : DescriptionViewModel
    {
        #region Private Fields

        private string rowIndex;

        #endregion

        #region Properties

        /// <summary>
        /// The row index is kept as a string, and the setter raises both notices even when the
        /// value does not change.
        /// </summary>
        public string RowIndex
        {
            get { return rowIndex; }
            set
            {
                rowIndex = value;
                OnPropertyChanged(nameof(RowIndex));
                OnConfigurationChanged();
            }
        }

        #endregion

        #region Constructor

        public DeviceDescriptionPropertyViewModel()
        {
        }

        /// <summary>
        /// The source is read without a null check, so it must not be null.
        /// </summary>
        public DeviceDescriptionPropertyViewModel(DeviceDescriptionProperty source)
            : base(source)
        {
            Name = source.Name;
            RowIndex = source.RowIndex;
        }

        public DeviceDescriptionPropertyViewModel(DeviceDescriptionPropertyViewModel source)
            : base(source)
        {
            Name = source.Name;
            RowIndex = source.RowIndex;
        }

        #endregion

        #region Methods

        public override DescriptionViewModel Copy()
        {
            return new DeviceDescriptionPropertyViewModel(this);
        }

        public override Description ToModel()
        {
            var deviceDescriptionProperty = new DeviceDescriptionProperty();
            FillModel(deviceDescriptionProperty);
            return deviceDescriptionProperty;
        }

        protected override void FillModel(Description description)
        {
            // Any other description type is returned untouched, without its base fields being
            // filled.
            var deviceDescriptionProperty = description as DeviceDescriptionProperty;
            if (deviceDescriptionProperty == null)
            {
                return;
            }

            // The base fields are copied before RowIndex.
            base.FillModel(description);

            deviceDescriptionProperty.RowIndex = RowIndex;
        }

        #endregion
    }
}
