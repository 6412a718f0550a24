/*
 * Builds the read-only summary table that the NTP wizard's confirmation step shows, then commits
 * the wizard data to the model when the user moves on. LoadPage rebuilds the rows from an
 * NtpWizardDataHandler wrapped around the wizard's current data: first every card with modified
 * property values, then every Manual-mode card not yet listed. Each card row is preceded by a row
 * for its parent element, and elementRowTag stops any element from appearing twice. NextPage runs
 * the save step through the model's WizardStep call, stores the returned data on the wizard, and
 * writes the summary image to the local database.
 */
namespace BELROBEX.Gui.WizardProperty
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Common;
    using GuiRD;
    using GUIModel;
    using EvveLia;

    using NetworkConfigurator.Ntp;
    using DevExpress.Xpf.Core;
    using System.Windows.Input;
    using System.Windows;

    #region NtpWizardConfirmPageViewModel
    public class NtpWizardConfirmPageViewModel : WizardPropertyBaseConfirmPageViewModel
    {
        /// <summary>
        /// Rows shown in the summary grid, in insertion order: a parent element's row followed by
        /// the rows of its cards.
        /// </summary>
        public ObservableCollection<NtpRowTag> AllElements { get; set; }

        /// <summary>
        /// Lookup of the rows already in AllElements, so several cards under one parent add only
        /// one parent row; AllElements and elementRowTag are always cleared and filled together.
        /// </summary>
        private readonly Dictionary<IElement, NtpRowTag> elementRowTag = new Dictionary<IElement, NtpRowTag>();

        /// <summary>
        /// Initializes a new instance of the <see cref="NtpWizardConfirmPageViewModel" /> class.
        /// </summary>
        /// <param name="guiWizard">The wizard.</param>
        public NtpWizardConfirmPageViewModel(GuiWizard guiWizard)
            : base(guiWizard)
        {
            AllElements = new ObservableCollection<NtpRowTag>();
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public override string DisplayName
        {
            get { return GuiTranslation.Translate("NtpWizardConfirmDisplayName", ModuleType.Wizard); }
        }

        /// <summary>
        /// Called when next page is entered.
        /// </summary>
        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            MethodResult result = new MethodResult(MethodResult.OK);
            // A fresh handler is built over the wizard's current data on every call; it is used
            // here only to set the step number before the save call.
            NtpWizardDataHandler wizardDataHandler = new NtpWizardDataHandler(ItsGuiWizard.WizardData);

            // To save, skip wizard step 1 is needed for NTP wizard!
            wizardDataHandler.WizardData.WizardStep = 1;

            // Save the wizard data.
            WCFWizardData wData = GUIModel.Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            // On failure the method returns early, so ItsGuiWizard.WizardData is not replaced and
            // no summary image is saved.
            if (!result.Success)
            {
                string header = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionFailed") + " ";
                string message = string.Empty;

                // Each error text is translated and followed by CRLF, so two error codes give a
                // two-line message body.
                foreach (ErrorCode ec in result.ErrorCodes)
                {
                    message = message + GuiTranslation.Translate(ec.ErrorText) + "\r\n";
                }

                DXMessageBox.Show(message, header, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // The data returned by the save step replaces the wizard's data, so any later page
            // works on what the model sent back.
            ItsGuiWizard.WizardData = wData;
            // save summary image array to local database
            ImageHelpMethods.SaveJpgImage(
                SummaryImageArray,
                "NTP",
                EvveLia.DashBoardVM.GetLocalConnectionSettings().DatabaseFile,
                "Views");
        }

        /// <summary>
        /// Called when loading the page
        /// </summary>
        public override void LoadPage()
        {
            // Rows are rebuilt on every visit, unlike the base load below, so changes made on the
            // previous page show up when the user comes back to this page.
            FillTables();

            // Loaded keeps base.LoadPage to the first visit only.
            if (!Loaded)
            {
                Loaded = true;
                base.LoadPage();
            }
            // Clears the wait cursor once the table is built.
            Mouse.OverrideCursor = null;
        }

        private void FillTables()
        {
            NtpWizardDataHandler DataHandler = new NtpWizardDataHandler(ItsGuiWizard.WizardData);
            
            // Save all the elements that type is Manual
            List<Address> manualTypeElements = new List<Address>();
            
            // Both collections are emptied together so that the duplicate check in
            // AddElementToTableX starts from nothing on each rebuild.
            AllElements.Clear();
            elementRowTag.Clear();
            foreach (var item in DataHandler.GetModifiedPropertyValues())
            {
                // Item keys are card addresses, and element.Parent is taken as the card's
                // node-level container.
                IElement element = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(item.Key);
                // The parent row is added before the card row, so the card follows its parent in
                // the grid; the null mode and addresses are fine because the node branch does not
                // read them.
                AddElementToTableX(element.Parent, element.Parent.Parent, null, null, null);
                AddElementToTableX(element, element.Parent, DataHandler.NtpTypeSettings[item.Key].ToString(), 
                    DataHandler.NtpServerIpAddressProperties[item.Key],DataHandler.NtpServerIpAddressProperties2[item.Key]);

                // Manual cards are noted so that the second pass below does not add them again.
                if (DataHandler.NtpTypeSettings[item.Key] == NtpWizardDataHandler.NtpType.Manual)
                {
                    manualTypeElements.Add(item.Key);
                }

            }

            // Retriving the elements which have the type Manual, but weren't included into the xml
            foreach (var item in DataHandler.NtpTypeSettings)
            {
                // Manual cards with no modified values would otherwise be left out of the summary,
                // so they are added here after ResetNtpManualTime is called on their entry.
                if (item.Value == NtpWizardDataHandler.NtpType.Manual && !manualTypeElements.Contains(item.Key))
                {
                    DataHandler.ResetNtpManualTime(item.Key);
                    IElement element = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(item.Key);
                    AddElementToTableX(element.Parent, element.Parent.Parent, null, null, null);
                    AddElementToTableX(element, element.Parent, DataHandler.NtpTypeSettings[item.Key].ToString(),
                        DataHandler.NtpServerIpAddressProperties[item.Key],DataHandler.NtpServerIpAddressProperties2[item.Key]);
                }
            }
        }

        public void AddElementToTableX(IElement element, IElement parentElement, string propTimeModeData, PropertyData propNtpServeripAddressData, PropertyData propNtpServeripAddressData2)
        {
            NtpRowTag addTag;
            // Only node and card addresses produce rows; any other address type is ignored.
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:

                    // Then it is a non-existing element, so a new plug-in unit can be added
                    addTag = new NtpRowTag(element, parentElement, new NtpData());

                    if (!elementRowTag.ContainsKey(element))
                    {
                        AllElements.Add(addTag);
                        elementRowTag.Add(element, addTag);
                    }
                    break;
                case AddressType.CardAddress:
                    // Addresses stay empty when the element has no matching property; the GetValue
                    // result is read only when the property exists.
                    string ntpServerAddress1 = string.Empty, ntpServerAddress2 = string.Empty;
                    var prop = element.GetProperty(propNtpServeripAddressData.TableName, propNtpServeripAddressData.RowIndex, propNtpServeripAddressData.PropertyName);
                    var prop2 = element.GetProperty(propNtpServeripAddressData2.TableName, propNtpServeripAddressData2.RowIndex, propNtpServeripAddressData2.PropertyName);

                    if (prop != null)
                    {
                        ntpServerAddress1 = (string)propNtpServeripAddressData.GetValue();
                    }

                    if (prop2 != null)
                    {
                        ntpServerAddress2 = (string)propNtpServeripAddressData2.GetValue();
                    }

                    if (ntpServerAddress1 == null)
                    {
                        if (propTimeModeData.ToUpper() == NtpWizardDataHandler.NtpType.Manual.ToString().ToUpper())
                        {
                            ntpServerAddress1 = "0.0.0.0"; // this becomes a default server when the user changes mode to NTP
                        }
                    }

                    if (ntpServerAddress2 == null)
                    {
                        if (propTimeModeData.ToUpper() == NtpWizardDataHandler.NtpType.Manual.ToString().ToUpper())
                        {
                            ntpServerAddress2 = "0.0.0.0"; // this becomes a default server when the user changes mode to NTP
                        }
                    }

                    // The mode names come from the NtpType enum, so the stored mode string can be
                    // mapped to a list index.
                    List<string> ntpTypeItems = new List<string>();
                    foreach (var item in Enum.GetValues(typeof(NtpWizardDataHandler.NtpType)))
                    {
                        ntpTypeItems.Add(item.ToString());
                    }
                    // IndexOf returns -1 when the mode string does not match an enum name exactly
                    // (the match is case-sensitive). No commands or default address are passed, so
                    // summary rows cannot be edited.
                    NtpData d = new NtpData(ntpTypeItems.IndexOf(propTimeModeData)
                        , ntpTypeItems, ntpServerAddress1, ntpServerAddress2, null, propNtpServeripAddressData, propNtpServeripAddressData2, null, null);

                    addTag = new NtpRowTag(element, parentElement, d);

                    // If the element already has a row, the new tag is dropped and the first row
                    // stays.
                    if (!elementRowTag.ContainsKey(element))
                    {
                        AllElements.Add(addTag);
                        elementRowTag.Add(element, addTag);
                    }
                    break;
                default:
                    break;
            }
        }
    }
    #endregion
}
