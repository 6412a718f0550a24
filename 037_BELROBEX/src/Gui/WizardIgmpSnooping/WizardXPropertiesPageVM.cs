/*
 * Runs the IGMP snooping wizard step that shows and edits the VLAN-wide settings: operational
 * version, max response time and query interval. LoadPage asks the model for the
 * GetIGMPVlanwideProperties step and replaces the wizard's shared data with the result. It then
 * copies each listed property into this page's properties. Every property setter writes its value
 * back into ItsGuiWizard.WizardData through a new data handler, so loading and user edits take the
 * same path. Loading is skipped while the wizard marks the page as loaded; PageLoaded sets that
 * mark, and the select-service page clears it when another service is chosen.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using IGMPSnoopingWizardDataHandler = BELROBEX.NetworkConfigurator.IGMPSnooping.IgmpSnoopingWizardDataHandler;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
    public class WizardXPropertiesPageVM : WizardBasePageViewModel
    {
        /// <summary>
        /// Kept as text because the view edits it as text; the setter passes the string on
        /// unparsed.
        /// </summary>
        private string maxResponseTime;
        private string queryInterval;
        /// <summary>
        /// Index into IgmpVersions, and also the value stored as the operational version.
        /// </summary>
        private int selectedIgmpVersion;

        /// <summary>
        /// Used only to supply the list of visible version labels.
        /// </summary>
        private GuiIgmpSnoopingOperationalVersion versionProperty;

        public string MaxResponseTime
        {
            get
            {
                return maxResponseTime;
            }
            set
            {
                maxResponseTime = value;

                // A new handler is built on each set so it wraps whatever WizardData is current,
                // including data that LoadPage replaced.
                var handler = new IGMPSnoopingWizardDataHandler(ItsGuiWizard.WizardData);
                handler.SetVLANWideProperty(IGMPSnoopingVlanWideProperties.MaxResponseTime, value);
            }
        }

        public string QueryInterval
        {
            get
            {
                return queryInterval;
            }
            set
            {
                queryInterval = value;

                var handler = new IGMPSnoopingWizardDataHandler(ItsGuiWizard.WizardData);
                handler.SetVLANWideProperty(IGMPSnoopingVlanWideProperties.QueryInterval, value);
            }
        }

        public List<string> IgmpVersions { get; private set; }

        public int SelectedIgmpVersion
        {
            get
            {
                return selectedIgmpVersion;
            }
            set
            {
                // Negative values are ignored, so an index of -1 (nothing selected) does not
                // overwrite the stored version.
                if (value >= 0)
                {
                    selectedIgmpVersion = value;

                    var handler = new IGMPSnoopingWizardDataHandler(ItsGuiWizard.WizardData);
                    // The index is stored as an int, which is the type LoadPage reads back with
                    // GetVLANWideProperty<int>, so the value round-trips unchanged.
                    handler.SetVLANWideProperty(IGMPSnoopingVlanWideProperties.OperationalVersion, selectedIgmpVersion);
                }
            }
        }

        public WizardXPropertiesPageVM(GuiWizard gWiz): base(gWiz)
        {
            // The empty name and the V3 value are only needed to build the object whose
            // VisibleInfoValues feed the version list.
            versionProperty = new GuiIgmpSnoopingOperationalVersion("", IGMPSnoopingOperationalVersion.V3);
            IgmpVersions = versionProperty.VisibleInfoValues;
        }

        protected override void OnDispose()
        {
        }

        #region IPageViewModel interface implementation

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardXIgmpSnoopingPropertiesPage", ModuleType.Wizard); }
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override void LoadPage()
        {
            // Returning early keeps the user's edits when they navigate back to this page.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                return;

            OnDispose();

            // This value is replaced by the out parameter of WizardStep.
            var methodResult = new MethodResult(MethodResult.OK);

            var handler = new IGMPSnoopingWizardDataHandler(ItsGuiWizard.WizardData)
            {
                IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.GetIGMPVlanwideProperties
            };

            var wizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                // On failure the warning is logged and the old WizardData and current property
                // values stay as they were.
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, methodResult + GuiTranslation.Translate(methodResult.ToString()));
            }
            else
            {
                // This must be assigned before the handler below and the property setters run,
                // because both wrap ItsGuiWizard.WizardData.
                ItsGuiWizard.WizardData = wizardData;

                var wizardDataHandler = new IGMPSnoopingWizardDataHandler(ItsGuiWizard.WizardData);
                // Only properties the handler lists for display are loaded; any others keep their
                // current values.
                foreach (var vlanWideProperty in wizardDataHandler.VlanWidePropertiesToShow)
                {
                    switch (vlanWideProperty.Name)
                    {
                        case IGMPSnoopingVlanWideProperties.OperationalVersion:
                            // Assigning the property rather than the field also writes the value
                            // back through SetVLANWideProperty.
                            SelectedIgmpVersion = wizardDataHandler.GetVLANWideProperty<int>(vlanWideProperty.Name);
                            break;
                        case IGMPSnoopingVlanWideProperties.MaxResponseTime:
                            // The stored int becomes text for the view; for example, 10 becomes
                            // "10".
                            MaxResponseTime = wizardDataHandler.GetVLANWideProperty<int>(vlanWideProperty.Name).ToString();
                            break;
                        case IGMPSnoopingVlanWideProperties.QueryInterval:
                            QueryInterval = wizardDataHandler.GetVLANWideProperty<int>(vlanWideProperty.Name).ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public override void PageLoaded()
        {
            // Marks the page as loaded so later LoadPage calls return early until another page
            // clears the mark.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // Shows a wait cursor; the next page's PageLoaded resets it to null.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }
        #endregion
    }
}
