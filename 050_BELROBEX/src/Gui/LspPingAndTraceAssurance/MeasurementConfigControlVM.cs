/*
 * Lets the user pick a service and then one of its connections for an LSP ping or trace
 * measurement, and writes the chosen connection into the shared measurement config data.
 * InitControl must run first. It fills the service table with an "All" row followed by the
 * assurance-enabled services, lists connections from the whole model, stores the parameters and
 * selects the first service row. Choosing a service rebuilds the connection table and resets the
 * chosen connection; choosing a connection clears the config parameters and stores that
 * connection. ControlIsValid becomes true only once a connection is stored in the config data.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.LspPingAndTrace;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
    public class MeasurementConfigControlVM : BaseControl, IMeasurementConfigControlVM
    {
        private StringRowTag selectedService;
        private ElementRowTag selectedConnection;

        public ObservableCollection<StringRowTag> ServiceElements { get; set; }
        public ObservableCollection<ElementRowTag> ConnectionElements { get; set; }

        public virtual StringRowTag SelectedService
        {
            get
            {
                return selectedService;
            }
            set
            {
                // Null is ignored, so the previous selection stays and neither table changes.
                if (value == null)
                { 
                    return; 
                }
                selectedService = value;
                OnPropertyChanged("SelectedService");
                // The row's ParentId holds the address string set by FillServiceTable. When it
                // does not resolve to a configured service, the else branch lists connections from
                // the whole model instead.
                GUIModel.Service service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(Address.FromString(selectedService.ParentId));
                if (service != null && MeasurementConfigData != null)
                {
                    MeasurementConfigData.ClearParameters();
                    ConnectionElements.Clear();
                    // This writes the backing field rather than the property, because the property
                    // setter ignores null. The explicit notification then clears the view's
                    // selection.
                    selectedConnection = null;
                    OnPropertyChanged("SelectedConnection");
                    FillConnectionTable(service);
                }
                else
                {
                    ConnectionElements.Clear();
                    selectedConnection = null;
                    OnPropertyChanged("SelectedConnection");
                    FillConnectionTable();
                }
                // This runs after either branch, so any change of service leaves the config with
                // no connection until one is picked again.
                MeasurementConfigData.SelectedConnection = null;
            }
        }

        public virtual ElementRowTag SelectedConnection
        {
            get
            {
                return selectedConnection;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                selectedConnection = value;
                OnPropertyChanged("SelectedConnection");
                // Only Connection elements are stored. A row that holds another element type is
                // still selected in the view but leaves the config data unchanged.
                Connection conn = this.selectedConnection.ItsElement as Connection;
                if (conn != null && MeasurementConfigData != null)
                {
                    MeasurementConfigData.ClearParameters();
                    MeasurementConfigData.SelectedConnection = conn;
                }
            }
        }

        public bool ControlIsValid
        {
            get
            {
                return (MeasurementConfigData != null && MeasurementConfigData.SelectedConnection != null);
            }
        }

        public ILspPingAndTraceMeasurementConfigData MeasurementConfigData { get; set; }

        public MeasurementConfigControlVM(ILspPingAndTraceMeasurementConfigData measurementConfigData)
        {
            ServiceElements = new ObservableCollection<StringRowTag>();
            ConnectionElements = new ObservableCollection<ElementRowTag>();
            this.MeasurementConfigData = measurementConfigData;
        }

        protected override void OnDispose()
        {

        }

        public void InitControl(MeasurementParameters parameters)
        {
            ServiceElements.Clear();
            ConnectionElements.Clear();
            FillServiceTable();
            FillConnectionTable();

            // The parameters are set before ClearParameters and before the first service is
            // selected, because both the clear and the service setter work on this same config
            // object.
            MeasurementConfigData.MeasurementParameters = parameters;

            MeasurementConfigData.ClearParameters();

            // Index 0 is always the "All" row that FillServiceTable adds first, so the list is not
            // empty here. Assigning the property runs the service setter, which rebuilds the
            // connection table.
            SelectedService = ServiceElements[0];
            selectedConnection = null;
            OnPropertyChanged("SelectedConnection");
        }

        public void ClearControl()
        {
            MeasurementConfigData.ClearParameters();
            MeasurementConfigData.SelectedConnection = null;
        }

        private void FillServiceTable()
        {
            // This row is added ahead of the name-sorted services, so it always sits at index 0.
            // It carries "-1" in place of an element address.
            StringRowTag allRow = new StringRowTag(GuiTranslation.Translate("All", ModuleType.Wizard), "-1");
            ServiceElements.Add(allRow);

            List<IElement> services = Statics.ItsIModel.GetServices();
            services.Sort(Statics.ElementNameCompare);
            foreach (IElement element in services)
            {
                if ((element as GUIModel.Service).AssuranceEnabled)
                {
                    StringRowTag row = new StringRowTag(element.GetElementName(), element.ElementAddress.ToString());
                    ServiceElements.Add(row);
                }
            }
        }

        private void FillConnectionTable(GUIModel.Service service = null)
        {
            List<IElement> connections = new List<IElement>();
            // With no service, every connection in the model is listed, sorted by name. With a
            // service, the list holds only the addresses in its data handler's SelectedConnections
            // that resolve to configured connections, in that list's order.
            if (service == null)
            {
                connections = Statics.ItsIModel.GetConnections();
                connections.Sort(Statics.ElementNameCompare);
            }
            else
            {
                ServiceWizardDataHandler dhandler = service.GetDatahandler() as ServiceWizardDataHandler;
                if (dhandler == null)
                {
                    // If the data handler is not of the expected type, the table stays empty,
                    // because both callers clear it beforehand.
                    return;
                }

                foreach (Address address in dhandler.SelectedConnections)
                {
                    Connection conn = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(address);
                    if (conn != null)
                    {
                        connections.Add(conn);
                    }
                }
            }

            foreach (IElement connection in connections)
            {
                // Only assurance-enabled connections become rows, whichever source filled the
                // list.
                if ((connection as Connection).AssuranceEnabled)
                {
                    ElementRowTag conn = new ElementRowTag(connection);
                    ConnectionElements.Add(conn);
                }
            }
        }
    }
}
