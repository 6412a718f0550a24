/*
 * Builds the settings view of a service configuration report: the translated service type and one
 * row per configured service. For a null report or any other report type, ServiceType stays null
 * and the row list stays empty.
 */
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.ReportServer;

namespace BELROBEX.EvveLia
{
    public class ServiceConfigurationReportConfigControlVM : ReportConfigControlVM
    {
        public string ServiceType { get; set; }

        public ServiceConfigurationReportConfigControlVM(ReportType report)
            : base(report)
        {
            AllElements = new RangeObservableCollection<OverviewNodeRowTag>();

            ReportTypeServiceConfiguration serviceReport = report as ReportTypeServiceConfiguration;

            if (serviceReport != null)
            {
                // The name of the service type enum value is the key passed to GuiTranslation,
                // together with the IWCF module.
                ServiceType = GuiTranslation.Translate(serviceReport.ServiceType.ToString(), ModuleType.IWCF);
                foreach (var address in serviceReport.ServiceAddressList)
                {
                    Service service = Statics.ItsIModel.ModelGetConfiguredElement<Service>(address);
                    AddElementToTableX(service);
                }
            }
        }

        /// <summary>
        /// Only elements with a service address become rows. Elements with any other address kind
        /// are skipped.
        /// </summary>
        private void AddElementToTableX(IElement element, IElement parentElement = null)
        {
            AddressType type = element.ElementAddress.AddressType;

            switch (type)
            {
                case AddressType.ServiceAddress:
                    OverviewNodeRowTag serviceData = new OverviewNodeRowTag(element, parentElement);
                    AllElements.Add(serviceData);
                    return;
                default:
                    return;
            }
        }
    }
}
