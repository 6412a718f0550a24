/*
 * Builds the rows of a tunnel configuration report's settings view from its TunnelAddressList. The
 * report must be a ReportTypeTunnelConfigurationReport, because the list is read through an as
 * cast. Each address is looked up as a Connection in the model held by Statics.ItsIModel.
 */
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.ReportServer;

namespace BELROBEX.EvveLia
{
    public class TunnelConfigurationReportConfigControlVM : ReportConfigControlVM
    {
        public TunnelConfigurationReportConfigControlVM(ReportType report)
            : base(report)
        {

            AllElements = new RangeObservableCollection<OverviewNodeRowTag>();

            foreach (var address in (report as ReportTypeTunnelConfigurationReport).TunnelAddressList)
            {
                Connection element = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(address);
                AddElementToTableX(element);
            }
        }

        /// <summary>
        /// Only connections with an external LAN address become rows. Any other address kind is
        /// skipped.
        /// </summary>
        private void AddElementToTableX(IElement element, IElement parentElement = null)
        {
            AddressType type = element.ElementAddress.AddressType;

            switch (type)
            {
                case AddressType.ExternalLanAddress:
                    OverviewNodeRowTag tunnelData = new OverviewNodeRowTag(element, parentElement);
                    AllElements.Add(tunnelData);
                    return;
                default:
                    return;
            }
        }
    }     
}
