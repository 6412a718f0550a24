/*
 * Summary page of the MAC ACL wizard. It shows the selected VLAN in a network graph with the ACL
 * settings marked, and its NextPage sends the CreateAcl step that loads the ACL to the network.
 * LoadPage puts the VLAN into a content object. When the graph raises RequestInit, the handler
 * draws the content's nodes, their north ports and ELANs, marks ACL-enabled ports, attaches each
 * node's MAC list and then sets isValid. IsValid and IsSuccess return the isValid and success
 * fields, both false until these steps set them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardAcl
{
    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {
        private IGraphControlVM networkControlViewModel;
        public IGraphControlVM NetworkControlViewModel
        {
            get
            {
                return networkControlViewModel;
            }
        }

        private IViewContent content;
        /// <summary>
        /// False until the RequestInit handler has drawn the graph, and set back to false when
        /// CreateAcl fails.
        /// </summary>
        private bool isValid;
        /// <summary>
        /// Set only by NextPage: true after CreateAcl succeeds and false after it fails.
        /// </summary>
        private bool success;

        public WizardSummaryPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // The graph is built once per page instance; the content created next is what its
            // RequestInit handler draws from.
            networkControlViewModel = gWiz.AppControlFactory.CreateGraph(GraphControlType.MainNetwork, this.DisplayName, 3);
            content = gWiz.AppControlFactory.CreateContent();

            networkControlViewModel.RequestInit += NetworkControlViewModel_RequestInit;
        }

        protected override void OnDispose()
        {
            // Any exception from unsubscribing is logged and not rethrown, so OnDispose returns
            // normally.
            try
            {
                networkControlViewModel.RequestInit -= NetworkControlViewModel_RequestInit;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardSummaryPage"); }
        }

        public override bool IsValid()
        {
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

        //
        // Load, preload XML page
        //
        public override void LoadPage()
        {
            {
                MethodResult mr = new MethodResult(MethodResult.OK);
                MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

                Vlan vlan = Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(dataHandler.SelectedVLAN);

                // If the selected VLAN address has no configured Vlan, the content and legend keep
                // what they had.
                if (vlan != null)
                {
                    content.ContentClear();
                    content.ContentAddElement(vlan);

                    networkControlViewModel.ClearLegend();
                }
            }
        }

        public override void NextPage()
        {
            using (new OverrideCursor(Cursors.Wait))
            {
                MethodResult mr = new MethodResult(MethodResult.OK);
                MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

                dataHandler.WizardStep = MACACLWizardStep.CreateAcl;
                // CreateAcl runs with LoadToNetwork. On success the returned data replaces the
                // wizard data and the graph model is removed.
                dataHandler.LoadBehavior = LoadBehavior.LoadToNetwork;

                WCFWizardData newXmlData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out mr);

                if (mr.Success)
                {
                    ItsGuiWizard.WizardData = newXmlData;

                    success = true;
                    NetworkControlViewModel.RemoveGraphModel();
                }
                else
                {
                    // On failure the page becomes invalid and a result window opens. Its headline
                    // is built from the wizard name, the create or modify action and the failed
                    // text, and its body shows the error code and the translated message.
                    isValid = false;
                    success = false;

                    string headLine = GuiTranslation.Translate(ItsGuiWizard.WizardName);

                    headLine += " " + GuiTranslation.Translate((ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate"));
                    headLine += " " + GuiTranslation.Translate("TitleActionResultFailed");
                    string text = GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + ": " + mr.SimpleCode.ToString() + "\r\n\r\n" + GuiTranslation.Translate(mr.ToString());

                    var tool = new ToolWindowViewModel(headLine, "", GuiTranslation.Translate("ButtonOK"), text, ToolWindowViewModel.ToolWindowType.Result, Statics.Icon);

                    tool.ShowWindow(Statics.MainWindow);
                }
            }
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // Going back removes the graph model; NextPage does the same after a successful
            // CreateAcl.
            NetworkControlViewModel.RemoveGraphModel();
        }

        /// <summary>
        /// Load, preload XML page complete
        /// </summary>
        public override void PageLoaded()
        {

        }

        private void NetworkControlViewModel_RequestInit(object sender, EventArgs e)
        {
            networkControlViewModel.GraphAddElements(content.ContentGetNodes());

            foreach (var nodeElement in content.ContentGetNodes())
            {
                networkControlViewModel.GraphAddElements(nodeElement, content.ContentGetPorts((IElement)nodeElement, PortLocation.North));
            }

            networkControlViewModel.GraphAddElements(content.ContentGetElans());

            MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);
            MethodResult mr = new MethodResult(MethodResult.OK);

            //
            // Update ports
            //
            foreach (KeyValuePair<Address, MACACLPortDetailedProperty> unitProperty in dataHandler.MACACLPorts)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(unitProperty.Key);

                // Only ports the model knows and whose ACL flag is enabled get the MACACL mark.
                if (port == null || !unitProperty.Value.MACACLEnabled)
                {
                    continue;
                }

                networkControlViewModel.SetElementExtra(port, new MACACLExtraVisual(), null);
            }

            //
            // Update nodes
            //
            foreach (var node in dataHandler.MACACLNodes)
            {
                MacTextBoxControlViewModel macController = new MacTextBoxControlViewModel(dataHandler.GetMacAddressesForElement(node.Address, ref mr), false);

                ConfiguredNode configuredNode = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(node.Address);

                // Nodes missing from the model, or with an empty MAC list, get no extra content.
                if (configuredNode != null && macController != null && macController.StringValue != "")
                {
                    networkControlViewModel.AddElementExtraContent(configuredNode, macController);
                }
            }

            Mouse.OverrideCursor = null;

            // Set last, so the page cannot move on before the graph has been filled.
            isValid = true;
        }
    }
}
