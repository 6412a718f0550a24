/*
 * Backs the wizard page where the user edits the IGMP settings. Each setter stores the value in
 * its backing field and writes it straight through a newly created handler into the wizard's
 * current data, so the shared wizard data holds the real values. LoadPage goes the other way: it
 * copies the handler's values into the backing fields without calling the setters, so loading
 * never writes back. Validation always succeeds, so the page always reports itself valid and
 * successful.
 */
using BELROBEX.GuiRD;

using System.Collections.Generic;
using System.ComponentModel;
using BELROBEX.Common;
using System.Windows.Input;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Wizard;
using System;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.Gui.WizardIgmp
{
    public class WizardIgmpPropertiesPageViewModel : WizardIgmpPageViewModel
    {
        #region properties
        public List<string> LeaveModeList { get; private set; }

        /// <summary>
        /// Index into LeaveModeList, where 0 is normal and 1 is fast.
        /// </summary>
        private int selectedLeaveMode = 0;

        public int SelectedLeaveMode
        {
            get
            {
                return selectedLeaveMode;
            }
            set
            {
                // Negative values are ignored, which leaves both the field and the wizard data
                // unchanged.
                if (value >= 0)
                {
                    selectedLeaveMode = value;
                    // Only index 1, the fast entry in LeaveModeList, sets ImmediateLeave. Index 0
                    // or any other non-negative index clears it.
                    GetWizardDataHandler(ItsGuiWizard.WizardData).ImmediateLeave = (value == 1);
                }
            }
        }

        private int queryInterval = 0;

        private int lastMemberQueryInterval = 0;

        public int LastMemberQueryInterval
        {
            get
            {
                return lastMemberQueryInterval;
            }
            set
            {
                // There is no range check here; the value goes to the wizard data as given.
                lastMemberQueryInterval = value;
                GetWizardDataHandler(ItsGuiWizard.WizardData).LastMemberQueryInterval = value;
            }
        }

        public int QueryInterval
        {
            get
            {
                return queryInterval;
            }
            set
            {
                queryInterval = value;
                GetWizardDataHandler(ItsGuiWizard.WizardData).QueryInterval = value;
            }
        }

        private int queryMaxResponseTime = 0;

        public int QueryMaxResponseTime
        {
            get
            {
                return queryMaxResponseTime;
            }
            set
            {
                queryMaxResponseTime = value;
                GetWizardDataHandler(ItsGuiWizard.WizardData).QueryMaxResponseTime = value;
            }
        }

        private int robustness = 0;
        public int Robustness
        {
            get
            {
                return robustness;
            }
            set
            {
                robustness = value;
                GetWizardDataHandler(ItsGuiWizard.WizardData).Robustness = value;
            }
        }

        /// <summary>
        /// Supplies the version labels for IgmpVersions and the mapping between list index and
        /// protocol version.
        /// </summary>
        readonly GuiIgmpVersion versionProperty;

        private int selectedIgmpVersion;
        public List<string> IgmpVersions { get; private set; }
        /// <summary>
        /// Holds a list index, not a version number, and is converted in both directions through
        /// versionProperty.
        /// </summary>
        public int SelectedIgmpVersion
        {
            get
            {
                return selectedIgmpVersion;
            }
            set
            {
                if (value >= 0)
                {
                    selectedIgmpVersion = value;
                    // The index is mapped back to a protocol version, so index 0 stores version 1
                    // and index 1 stores version 2.
                    GetWizardDataHandler(ItsGuiWizard.WizardData).Version = versionProperty.TranslateEnumIndexToValue(value);
                }
            }
        }

        /// <summary>
        /// Nothing in this class assigns a new value, so IsSuccess returns true.
        /// </summary>
        private bool success = true;
        /// <summary>
        /// Set only by Validation, which IsValid calls first.
        /// </summary>
        private bool isValid = false;

        #endregion 

        public WizardIgmpPropertiesPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
            versionProperty = new GuiIgmpVersion(0);
            IgmpVersions = versionProperty.VisibleInfoValues;
            // The order must match the leave mode setter: index 0 is normal and index 1 is fast.
            LeaveModeList = new List<string>() { 
                GuiTranslation.Translate("IGMPPropLeaveModeNormal", ModuleType.Wizard) , 
                GuiTranslation.Translate("IGMPPropLeaveModeFast", ModuleType.Wizard)
            };
        }

        protected override void OnDispose()
        {
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardIGMPPropsPage", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// Calls Validation first, which sets isValid to true, so this method always returns true.
        /// </summary>
        public override bool IsValid()
        {
            Validation();
            return isValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return success;
        }

        /// <summary>
        /// Assigns the backing fields directly rather than through the setters, so loading does not
        /// push the values back into the wizard data.
        /// </summary>
        public override void LoadPage()
        {
            IIgmpDataHandler data = GetWizardDataHandler(ItsGuiWizard.WizardData);
            selectedLeaveMode = data.ImmediateLeave ? 1 : 0;
            lastMemberQueryInterval = data.LastMemberQueryInterval;
            queryInterval = data.QueryInterval;
            queryMaxResponseTime = data.QueryMaxResponseTime;
            robustness = data.Robustness;
            // The stored version becomes the combo box index; for example, version 1 gives index
            // 0.
            selectedIgmpVersion = versionProperty.TranslateEnumValueToIndex(data.Version);

        }

        private void Validation()
        {
            isValid = true;
        }

        /// <summary>
        /// Clears the wait cursor that NextPage and PrevPage set.
        /// </summary>
        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        private void Content_BaseRequestChange(object sender, System.EventArgs e)
        {
        }
    }
}
