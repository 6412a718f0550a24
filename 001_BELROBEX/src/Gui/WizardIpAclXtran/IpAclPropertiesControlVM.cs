/*
 * Builds the read-only IP ACL table for the wizard's properties view from the wizard data. The
 * constructor wraps the data in an IpAclDataHandler, fills a Monitoring table named "IPAcl" and
 * adds it to Tables before calling CheckFirstTable. The rows form one flat list linked by Id. Each
 * port with at least one rule gets a parent row, followed by one child row per rule whose ParentId
 * points at it. Ports without rules are left out.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using BELROBEX.Common;
using DevExpress.Xpf.Grid;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardIpAclXtran
{
    public class IPAclPropertiesControlVM : MonitoringControlVM
    {
        public Monitoring IPAcl { get; set; }
                
        /// <summary>
        /// Parent rows show the port name and enable flag, with blank rule columns. Child rows are
        /// based on the handler's created protocol element, always report PortEnabled false, and
        /// hold the rule values as text. IsParentRow tells the two kinds apart.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetIPAclTable(IpAclDataHandler handler)
        {
            ObservableCollection<ElementPropertyRowTag> rows = new ObservableCollection<ElementPropertyRowTag>();

            var protocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(handler.CreatedProtocol);
            foreach (var port in handler.PortConfiguration)
            {
                if (port.Rules.Any())
                {
                    var parent = Statics.ItsIModel.ModelGetConfiguredElement<Port>(port.PortAddress);
                    var row = new ElementPropertyRowTag(parent);
                    row.ElementDisplayName = parent.ElementAddressName;
                    row.AddValue("PortEnabled", port.EnableIpAcl);
                    row.AddValue("SourceIP", "");
                    row.AddValue("DestinationIP", "");
                    row.AddValue("Filter", "");
                    row.AddValue("Priority", "");
                    row.AddValue("IsParentRow", true);
                    rows.Add(row);
                    foreach (var rule in port.Rules)
                    {
                        var childRow = new ElementPropertyRowTag(protocol);
                        childRow.ParentId = row.Id;
                        // Rule numbers are one-based, taken from the rule's position in the port's
                        // list, so the third rule shows 3. The child Id joins the port address
                        // with this name, so it differs between ports.
                        childRow.ElementDisplayName = string.Format(GuiTranslation.Translate("IpAclWizardRuleNumber", ModuleType.Wizard), port.Rules.IndexOf(rule) + 1);
                        childRow.Id = port.PortAddress + childRow.ElementDisplayName;
                        childRow.AddValue("PortEnabled", false);
                        childRow.AddValue("SourceIP", rule.SourceNetworkAddress);
                        childRow.AddValue("DestinationIP", rule.DestinationNetworkAddress);
                        childRow.AddValue("Filter", rule.Filter.ToString());
                        childRow.AddValue("Priority", rule.Priority.ToString());
                        childRow.AddValue("IsParentRow", false);
                        rows.Add(childRow);
                    }
                }
            }

            return rows;
        }

        public IPAclPropertiesControlVM(WCFWizardData data)
        {
            var handler = new IpAclDataHandler(data as IpAclWizardData);
            IPAcl = new Monitoring("IPAcl");
            IPAcl.Collection = GetIPAclTable(handler);
            
            Tables.Add(IPAcl);
            CheckFirstTable();
        }
    }
}
