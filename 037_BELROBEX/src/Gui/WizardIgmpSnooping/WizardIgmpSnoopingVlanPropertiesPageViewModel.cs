/*
 * Shows the VLAN-wide IGMP snooping properties as a wizard page and writes the user's edits back
 * into the shared wizard data. LoadPage asks the model for the properties through one wizard step,
 * stores the reply as the wizard data, and builds one content item per property, each wired to
 * Content_BaseRequestChange. That handler rewraps the current wizard data and sets the edited
 * property on it. PageLoaded marks the page as loaded so later LoadPage calls keep the existing
 * items. NextPage and PrevPage show a wait cursor, which PageLoaded clears.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

using BELROBEX.NetworkConfigurator.IGMPSnooping;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
    public class WizardIgmpSnoopingVlanPropertiesPageViewModel : WizardBasePageViewModel
    {
        #region Properties

        public ContentExpanderControlViewModel SnoopingProperties { get; private set; }

        private bool success = true;

        #endregion

        #region constructor

        public WizardIgmpSnoopingVlanPropertiesPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
            SnoopingProperties = new ContentExpanderControlViewModel(true); 
        }


        #endregion

        #region public member functions

        protected override void OnDispose()
        {
            try
            {
                // Detaches the change handler from every current item, so items dropped by
                // LoadPage no longer write into the wizard data; any exception is logged and
                // swallowed.
                foreach (var v in SnoopingProperties.ContentList)
                {
                    var lCtrlViewModel = v as ContentControlViewModel;
                    if (lCtrlViewModel != null)
                    {
                        lCtrlViewModel.BaseRequestChange -= Content_BaseRequestChange;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        public override string DisplayName
        {
            get { return BELROBEX.GuiRD.GuiTranslation.Translate("TitleWizardIGMPSnoopingVlanPropsPage"); }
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
            return success;
        }

        public override void LoadPage()
        {
            // Once PageLoaded has flagged this page number, revisiting the page keeps the existing
            // items and any edits instead of asking the model again.
            if (((GuiWizardBase)ItsGuiWizard).IsPageContentLoaded(((GuiWizardBase)ItsGuiWizard).GetWizardPageNumber(GetType().Name)))
                return;

            //clear data in list with dispose
            OnDispose();

            var responseResult = new MethodResult(MethodResult.OK);

            //read data from model
            var igmpdata = new IgmpSnoopingWizardDataHandler((IgmpSnoopingWizardData)ItsGuiWizard.WizardData);
            igmpdata.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.GetIGMPVlanwideProperties;
            // On failure the error is logged and the method returns before the wizard data or the
            // list is changed.
            WCFWizardData lWizardData = Statics.ItsIModel.WizardStep(igmpdata.WizardData, out responseResult);
            if (!responseResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, responseResult.ToString() +
                    BELROBEX.GuiRD.GuiTranslation.Translate(responseResult.ToString()));
                return;
            }
            ItsGuiWizard.WizardData = lWizardData;

            //set result in view
            igmpdata = new IgmpSnoopingWizardDataHandler((IgmpSnoopingWizardData)ItsGuiWizard.WizardData);
            List<IGMPSnoopingVlanWideProperty> snoopingProperties = igmpdata.VlanWidePropertiesToShow;
            SnoopingProperties.ContentList.Clear();
            foreach (var cp in snoopingProperties)
            {
                ContentControlViewModel item = null;
                // The operational version is read as an int and cast to the enum for its own
                // control; every other property is shown as a string.
                if (cp.Name == IGMPSnoopingVlanWideProperties.OperationalVersion)
                {
                    int val = igmpdata.GetVLANWideProperty<int>(cp.Name);
                    item = new ContentControlViewModel(new GuiIgmpSnoopingOperationalVersion(cp.Name.ToString(), (IGMPSnoopingOperationalVersion)val));
                }
                else
                {
                    item = new ContentControlViewModel(new GuiIgmpSnoopingVlanProperty(cp.Name, 
                        igmpdata.GetVLANWideProperty<string>(cp.Name)));
                }
                // Subscribed before the item is added, so each listed item reports its edits.
                item.BaseRequestChange += Content_BaseRequestChange;
                SnoopingProperties.AddContent(item);
            }

        }

        public override void PageLoaded()
        {
            ((GuiWizardBase)ItsGuiWizard).PageContentLoaded(((GuiWizardBase)ItsGuiWizard).GetWizardPageNumber(GetType().Name), true);
            // Clears the wait cursor set by NextPage or PrevPage.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Function to be called when user presses next
        /// </summary>
        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Function to be called when user presses previous
        /// </summary>	
        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #endregion

        #region private member functions

        private void Content_BaseRequestChange(object sender, System.EventArgs e)
        {
            // The using block restores the previous cursor when the update ends, even if it
            // throws.
            using (var overrideCursor = new OverrideCursor(Cursors.Wait))
            {
                var lCntrl = sender as BaseXContentControl;
                // Senders that are not content controls are ignored.
                if (lCntrl == null) { return; };
                //read data from model
                var igmpdata = new IgmpSnoopingWizardDataHandler((IgmpSnoopingWizardData)ItsGuiWizard.WizardData);
                var value = lCntrl.BaseContent as GuiIgmpSnoopingVlanProperty;
                var gIgmpSnoopingVersion = lCntrl.BaseContent as GuiIgmpSnoopingOperationalVersion;
                if (value != null)
                {
                    igmpdata.SetVLANWideProperty(value.PropertyName, lCntrl.ItsContent.StringValue);
                }
                else if (gIgmpSnoopingVersion != null)
                {
                    // This instance exists only to call TranslateEnumIndexToValue; the V1 it is
                    // built with does not affect the result, which converts the selected index
                    // from StringValue into the stored value.
                    GuiIgmpSnoopingOperationalVersion g = new GuiIgmpSnoopingOperationalVersion(IGMPSnoopingVlanWideProperties.OperationalVersion.ToString(), IGMPSnoopingOperationalVersion.V1);
                    igmpdata.SetVLANWideProperty(IGMPSnoopingVlanWideProperties.OperationalVersion,
                        g.TranslateEnumIndexToValue(Convert.ToInt32(lCntrl.ItsContent.StringValue)).ToString());
                }
            }
        }
        #endregion
    }
}
