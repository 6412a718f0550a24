/*
 * Builds the read-only table of MAC ACL rules that a monitoring view shows from the wizard data.
 * The constructor wraps the wizard data in a MACACLDataHandler. GetMacAclTable turns each port
 * that has rules into a parent row followed by one child row per rule. The resulting collection
 * becomes the single "MACACL" table, which is added to the inherited Tables before CheckFirstTable
 * is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BELROBEX.Gui.MACACL;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardAcl
{
    public class MACAclPropertiesControlVM : MonitoringControlVM
    {
        public Monitoring MacAcl { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetMacAclTable(MACACLDataHandler handler)
        {
            ObservableCollection<ElementPropertyRowTag> tagsList = new ObservableCollection<ElementPropertyRowTag>();

            Protocol ptiProtocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(handler.CreatedProtocol);

            foreach (var portConfig in handler.MACACLPorts.Values)
            {
                // A rule belongs to a port when its PortAddress equals the port's address. A port
                // with no matching rule produces no rows at all, not even a parent row.
                List<MACACLRule> rules = handler.MACACLRules.Values.Where(r => r.PortAddress.Equals(portConfig.Address)).ToList();

                if (rules.Any())
                {

                    Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portConfig.Address);

                    ElementPropertyRowTag parent = new ElementPropertyRowTag(port)
                    {
                         ElementDisplayName = port.ElementAddressName
                    };
                    parent.AddValue("PortEnabled", portConfig.MACACLEnabled);
                    // Port rows and rule rows share one flat collection. This flag tells them
                    // apart, and each child points back to its port row through ParentId.
                    parent.AddValue("IsParentRow", true);
                    tagsList.Add(parent);

                    foreach (MACACLRule rule in rules)
                    {
                        ElementPropertyRowTag child = new ElementPropertyRowTag(ptiProtocol)
                        {
                            ParentId = parent.Id,
                            ElementDisplayName = string.Format(GuiTranslation.Translate("MacAclWizardRuleNumber", ModuleType.Wizard), rule.RuleNumber)
                        };
                        // The id joins the port address with the translated rule label, so rules
                        // with the same number under different ports get ids that differ in their
                        // port part.
                        child.Id = portConfig.Address + child.ElementDisplayName;
                        child.AddValue("MACAddress", rule.MacAddress);
                        child.AddValue("IsParentRow", false);
                        tagsList.Add(child);
                    }
                }
            }

            return tagsList;
        }

        public MACAclPropertiesControlVM(WCFWizardData data)
        {
            MACACLDataHandler handler = new MACACLDataHandler(data as MacAclWizardData);

            MacAcl = new Monitoring("MACACL")
            {
                Collection = GetMacAclTable(handler),
            };

            Tables.Add(MacAcl);
            CheckFirstTable();
        }
    }
}
