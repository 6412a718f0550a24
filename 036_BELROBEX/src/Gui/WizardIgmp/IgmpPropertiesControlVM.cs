/*
 * Builds a read-only summary of an IGMP wizard result as two tables. One table lists the selected
 * VRFs together with the IGMP instance name, and the other is a single row of IGMP settings. The
 * constructor casts the wizard data to the IGMP type, wraps it in one handler and passes that
 * handler to both builders. The VRF table is added to Tables first. A GuiIgmpVersion object
 * supplies only the mapping from a stored version number to its display label.
 */
using System;
using System.Collections.ObjectModel;

using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.EvveLia;
using BELROBEX.Gui.VRF;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.VRFWizard;

namespace BELROBEX.Gui.WizardIgmp
{
    public class IgmpPropertiesControlVM : MonitoringControlVM
    {
        #region Monitoring Attributes

        /// <summary>
        /// Only its version-to-index mapping and its label list are read.
        /// </summary>
        readonly GuiIgmpVersion versionProperty;

        #region IGMP

        public Monitoring IGMP { get; set; }

        /// <summary>
        /// Always returns exactly one row, tied to the protocol element that the model finds at the
        /// created protocol's address.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetIGMPTable(IIgmpDataHandler handler)
        {
            var result = new ObservableCollection<ElementPropertyRowTag>();

            var tag = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(handler.CreatedProtocol));

            // When ImmediateLeave is true the row shows the fast leave label, and otherwise the
            // normal label. This matches index 1 and index 0 of the leave mode list on the
            // properties page.
            if (handler.ImmediateLeave) tag.AddValue("LeaveMode", GuiTranslation.Translate("IGMPPropLeaveModeFast", ModuleType.Wizard));
            else tag.AddValue("LeaveMode", GuiTranslation.Translate("IGMPPropLeaveModeNormal", ModuleType.Wizard));

            tag.AddValue("GroupQueryInterval", handler.LastMemberQueryInterval.ToString());
            tag.AddValue("QueryInterval", handler.QueryInterval.ToString());
            tag.AddValue("MaxResponseTime", handler.QueryMaxResponseTime.ToString());
            tag.AddValue("Robustness", handler.Robustness.ToString());

            // The mapping is index 0 to version 1 and index 1 to version 2, so a stored version 2
            // gives index 1 and the second label. The count check leaves the text empty when the
            // index lies past the end of the label list.
            int versionTranslated = versionProperty.TranslateEnumValueToIndex(handler.Version);
            string version = versionProperty.VisibleInfoValues.Count > versionTranslated ? versionProperty.VisibleInfoValues[versionTranslated] : "";
            tag.AddValue("Version", version);
            result.Add(tag);

            return result;
        }
        #endregion

        #region VRFS

        public Monitoring VRFS { get; set; }

        /// <summary>
        /// Builds one row for each selected VRF, in the order the handler holds them. Every row
        /// repeats the same instance name, formatted from the created IGMP protocol's short name.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetSelectedVrfsTable(IIgmpDataHandler handler)
        {

            var result = new ObservableCollection<ElementPropertyRowTag>();
            var igmpProtocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(handler.CreatedProtocol);

            foreach (Address vrf in handler.SelectedVRFs)
            {
                var guiVrf = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(vrf);
                var tag = new ElementPropertyRowTag(guiVrf);
                var igmp = string.Format(GuiTranslation.Translate("IgmpInstancePropertiesGroupHeaderFormat", ModuleType.Wizard), igmpProtocol.GetShortName());
                tag.AddValue("InstanceName", igmp);
                // Only virtual routers get their selected owner appended in brackets. For example,
                // a router named R1 with owner X shows as "R1 (X)", and other protocols get no
                // suffix.
                var owner = !(guiVrf is VirtualRouter) ? "" : " (" + ((guiVrf as VirtualRouter).GetDatahandler(false) as IVrfDataHandler).SelectedOwner.ToString() + ")";
                tag.AddValue("VrfName", guiVrf.GetShortName() + owner);
                result.Add(tag);
            }

            return result;
        }
        #endregion

        #endregion
        /// <param name="data"><see cref="WCFWizardData"/> should be of type <see cref="IgmpWizardData"/></param>
        public IgmpPropertiesControlVM(WCFWizardData data, bool performRefresh = true)
        {
            // The version passed here is not used by this class; only the label list and the
            // mapping are read.
            versionProperty = new GuiIgmpVersion(0);
            // The as cast yields null for any wizard data that is not IgmpWizardData.
            var handler = new IgmpDataHandler(data as IgmpWizardData);

            VRFS = new Monitoring("VRFS") { Collection = GetSelectedVrfsTable(handler) };
            Tables.Add(VRFS);

            IGMP = new Monitoring("IGMP") { Collection = GetIGMPTable(handler) };
            Tables.Add(IGMP);

            // Refresh and CheckFirstTable both run only when performRefresh is true.
            if (performRefresh)
            {
                Refresh();
                CheckFirstTable();
            }
        }
    }
}
