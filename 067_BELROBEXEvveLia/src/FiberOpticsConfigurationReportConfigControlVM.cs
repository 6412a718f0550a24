/*
 * Builds the settings view of a fiber optics report: two transceiver-type flags and a list of node
 * rows. The constructor reads both from a ReportTypeFiberOpticsReport. For a null report or any
 * other report type, both flags stay false and the row list stays empty.
 */
using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.ReportServer;

namespace BELROBEX.EvveLia
{
    public class FiberOpticsConfigurationReportConfigControlVM : ReportConfigControlVM
    {
        private bool sfpSelected;
        /// <summary>
        /// The setter raises a change notice so that a bound check box follows changes made in
        /// code. XfpSelected works the same way.
        /// </summary>
        public bool SfpSelected
        {
            get { return sfpSelected; }
            set
            {
                sfpSelected = value;
                OnPropertyChanged("SfpSelected");
            }
        }

        private bool xfpSelected;
        public bool XfpSelected
        {
            get { return xfpSelected; }
            set
            {
                xfpSelected = value;
                OnPropertyChanged("XfpSelected");
            }
        }

        public FiberOpticsConfigurationReportConfigControlVM(ReportType report)
            : base(report)
        {
            AllElements = new RangeObservableCollection<OverviewNodeRowTag>();

            ReportTypeFiberOpticsReport fiberOpticsReport = report as ReportTypeFiberOpticsReport;

            if (fiberOpticsReport != null)
            {
                // SfpTypeList holds type names as text, so the enum values are matched by their
                // ToString names. The flags are only ever set to true here, so a missing name
                // leaves the default false.
                if (fiberOpticsReport.SfpTypeList.Contains(SFPTypeName.SFP.ToString()))
                {
                    SfpSelected = true;
                }

                if (fiberOpticsReport.SfpTypeList.Contains(SFPTypeName.XFP.ToString()))
                {
                    XfpSelected = true;
                }

                // Each address is looked up as a ConfiguredNode in the model, and
                // AddElementToTableX then keeps only node addresses.
                foreach (var address in ((ReportTypeFiberOpticsReport)report).AddressList)
                {
                    ConfiguredNode element = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                    AddElementToTableX(element);
                }
            }
        }

        /// <summary>
        /// Wraps the element in an OverviewNodeRowTag and adds it only when its address is a node
        /// address. Elements with other address kinds are skipped.
        /// </summary>
        private void AddElementToTableX(IElement element, IElement parentElement = null)
        {
            AddressType type = element.ElementAddress.AddressType;

            switch (type)
            {
                case AddressType.NodeAddress:
                    OverviewNodeRowTag nodeData = new OverviewNodeRowTag(element, parentElement);
                    AllElements.Add(nodeData);
                    return;
                default:
                    return;
            }
        }
    }
}
