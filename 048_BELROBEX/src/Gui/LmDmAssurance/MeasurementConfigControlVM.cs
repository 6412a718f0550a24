/*
 * View model that lists services with assurance enabled and pushes the chosen one into the shared
 * measurement configuration data. InitControl rebuilds the sorted service list, hands over the
 * measurement parameters and clears any selection. Picking a service clears the stored parameters
 * before recording the service. ControlIsValid then reports whether a service has been recorded.
 */
using System;
using System.Collections.ObjectModel;

using BELROBEX.GuiRD;    // IMeasurementConfigControlVM, BaseControl
using BELROBEX.EvveLia;   // ElementRowTag
using BELROBEX.GUIModel;
using BELROBEX.LmDmWizard;


namespace BELROBEX.Gui.LmDmAssurance
{
    public class MeasurementConfigControlVM : GuiRD.BaseControl, GuiRD.IMeasurementConfigControlVM
    {
        private ElementRowTag selectedService;

        #region IMeasurementConfigControlVM interface

        public ObservableCollection<ElementRowTag> ServiceElements { get; set; }

        public virtual ElementRowTag SelectedService
        {
            get { return selectedService; }
            set
            {
                // A null selection is ignored, so the field and the configuration data keep the
                // previous service.
                if (value == null) return;

                selectedService = value;
                OnPropertyChanged( "SelectedService" );
                
                var service = selectedService.ItsElement as GUIModel.Service;
                if( service != null && this.MeasurementConfigData != null )
                {
                    // Earlier parameters are cleared first so that none carry over to the newly
                    // chosen service.
                    MeasurementConfigData.ClearParameters();
                    MeasurementConfigData.SelectedService = service;
                }
            }
        }

        public bool ControlIsValid
        {
            get { return MeasurementConfigData != null && MeasurementConfigData.SelectedService != null; }
        }

        #endregion

        #region LmDm interface

        public ILmDmMeasurementConfigData MeasurementConfigData { get; set; }

        #endregion

        public MeasurementConfigControlVM(ILmDmMeasurementConfigData measurementConfigData)
        {
            ServiceElements = new ObservableCollection<ElementRowTag>();
            MeasurementConfigData = measurementConfigData;
        }
        protected override void OnDispose()
        {
        }
        public void InitControl(MeasurementParameters parameters)
        {
            ServiceElements.Clear();
            FillServiceTable();

            MeasurementConfigData.MeasurementParameters = parameters;
            MeasurementConfigData.ClearParameters();

            // Sets the field directly rather than the setter, because the setter ignores null and
            // would also touch the configuration data; the notification makes the view drop its
            // selection.
            this.selectedService = null;
            OnPropertyChanged( "SelectedService" );
        }
        public void ClearControl()
        {
            MeasurementConfigData.ClearParameters();

            MeasurementConfigData.SelectedService = null;
        }

        private void FillServiceTable()
        {
            var servicelist = Statics.ItsIModel.GetServices();
            // Sorted by name before filtering, so the rows appear alphabetically.
            servicelist.Sort( Statics.ElementNameCompare );

            foreach (var eses in servicelist)
            {
                // Only services marked for assurance become rows; the others are left out.
                if( (eses as GUIModel.Service).AssuranceEnabled )
                {
                    var ert = new ElementRowTag( eses );
                    ServiceElements.Add( ert );
                }
            }
        }
    }
}
