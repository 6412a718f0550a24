/*
 * Keeps a registry of GuiWizard instances and looks them up by name, by protocol or element type,
 * or by address type and usage. RegisterWizard fills three collections that the lookups read. A
 * wizard name keys the main dictionary and also fixes the wizard's place in a list that keeps
 * registration order. ProtocolType keys a separate dictionary. The static GetGuiWizard goes
 * through the global model's factory to find the wizard for a configured element. It then binds
 * the element address to that wizard and merges the wizard's XAML resources into the application.
 */
using System.Collections.Generic;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.BunkerHill;

namespace BELROBEX.GUIModel
{
    public class GuiWizardFactory : IGuiWizardFactory
    {
        /// <summary>
        /// Keyed by WizardName; the first wizard registered under a name wins.
        /// </summary>
        private readonly Dictionary<string, GuiWizard> wizardList = new Dictionary<string, GuiWizard>();
        /// <summary>
        /// Keyed by ProtocolType and read by FindWizardsByElementType.
        /// </summary>
        private readonly Dictionary<string, GuiWizard> wizardListByElementType = new Dictionary<string, GuiWizard>();
        /// <summary>
        /// Registration order matters: FindWizardByAddressTypeAndUsage returns the first match in
        /// this list.
        /// </summary>
        private readonly List<GuiWizard> wizardListByAddressType = new List<GuiWizard>();

        public GuiWizardFactory()
        {
        }

        public void RegisterWizard(GuiWizard wizard)
        {
            // A duplicate name is skipped here, but the protocol check below still runs for it.
            if (!wizardList.ContainsKey(wizard.WizardName))
            {
                wizardList.Add(wizard.WizardName, wizard);
                wizardListByAddressType.Add(wizard);
            }
            if (wizard.ProtocolType != null)
            {
                //If a wizard with the same ProtocolType already exists don't try to add a new local wizard.
                if ((!wizardList.ContainsKey(wizard.ProtocolType) || wizardList[wizard.ProtocolType] == wizard) && !wizardListByElementType.ContainsKey(wizard.ProtocolType))
                {
                    wizardListByElementType.Add(wizard.ProtocolType, wizard);
                }
            }
        }

        public Dictionary<string, GuiWizard> GetAllWizards()
        {
            return wizardList;
        }

        /// <summary>
        /// Returns the first wizard in registration order whose address type matches and whose
        /// extra rule for that type holds. Returns null for a null address or when nothing matches.
        /// </summary>
        public GuiWizard FindWizardByAddressTypeAndUsage(Address address, GuiWizard.EnumWizardUsage usage)
        {
            if (address != null)
            {
                foreach (GuiWizard w in wizardListByAddressType)
                {
                    if (w.AddressType == address.AddressType)
                    {
                        if (w.AddressType == AddressType.ServiceAddress)
                        {
                            // Service addresses also need the same protocol, and either the
                            // requested usage or the usage valid for both.
                            if (w.ProtocolType == address.ProtocolType && (w.WizardUsage == usage || w.WizardUsage == GuiWizard.EnumWizardUsage.UsedInBothFemAndXtran))
                            {
                                return w;
                            }
                        }
                        else if (w.AddressType == AddressType.NodeAddress)
                        {
                            if (usage.Equals(w.WizardUsage) || w.WizardUsage.Equals(GuiWizard.EnumWizardUsage.UsedInBothFemAndXtran))
                            {
                                return w;
                            }
                        }
                        else if (w.AddressType == AddressType.ProtocolAddress)
                        {
                            // A coreSwitch wizard also serves addresses whose subtype is
                            // coreSwitchMayBeACrossConnect. The reverse does not hold.
                            if (w.AddressSubtype == address.AddressSubtype
                                || (AddressSubtypes.eFunction_coreSwitch == w.AddressSubtype) && (AddressSubtypes.eFunction_coreSwitchMayBeACrossConnect == address.AddressSubtype))
                            {
                                return w;
                            }
                        }
                        else
                        {
                            // Any other address type matches on the type alone.
                            return w;
                        }
                    }
                }
            }
            return null;
        }

        public GuiWizard FindWizardsByName(string name)
        {
            foreach (KeyValuePair<string, GuiWizard> kvp in wizardList)
            {
                // Matches names case-insensitively by upper-casing both sides. A null name throws
                // here unless the list is empty.
                if (kvp.Key.ToUpper() == name.ToUpper())
                {
                    return kvp.Value;
                }
            }
            return null;
        }

        public GuiWizard FindWizardsByElementType(string name)
        {
            foreach (KeyValuePair<string, GuiWizard> kvp in wizardListByElementType)
            {
                // Unlike the name lookup, this comparison is exact and case-sensitive.
                if (kvp.Key == name)
                {
                    return kvp.Value;
                }
            }
            return null;
        }

        public List<GuiWizard> GetWizardsOfType(AddressType addressType)
        {
            List<GuiWizard> l = new List<GuiWizard>();
            foreach (GuiWizard w in wizardListByAddressType)
            {
                if (w.AddressType == addressType)
                {
                    l.Add(w);
                }
            }
            return l;
        }

        // Helper methods
        
        public static bool GetGuiWizard(Address elementAddress, out GuiWizard guiWiz) {
            // Returns false and leaves guiWiz null when the element isn't configured or no wizard
            // is registered for its type.
            guiWiz = null;
            IElement element = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(elementAddress);
            if (element != null) {
                // The key is the element's runtime class name, compared against the ProtocolType
                // keys from registration.
                guiWiz = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(element.GetType().Name);
            }
            if (guiWiz == null) {
                return false;
            }
          
            // Mutates the shared registered wizard, so the last caller's address wins.
            guiWiz.ElementAddress = elementAddress;

            // load resource dictionary
            ResourceDictionary appResources = Application.Current.Resources;
            // The check keeps repeated calls from merging the same dictionary twice.
            if (!appResources.MergedDictionaries.Contains(guiWiz.WizardXamlResourceDict))
                appResources.MergedDictionaries.Add(guiWiz.WizardXamlResourceDict);
            return true;
        }
    }

  
}
