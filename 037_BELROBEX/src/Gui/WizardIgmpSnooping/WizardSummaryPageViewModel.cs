/*
 * Shows a summary graph of the selected VLAN, with IGMP snooping settings from the wizard data,
 * and runs the final create step. LoadPage puts the selected VLAN into a content container. When
 * the graph control raises RequestInit, the handler adds nodes, south ports and ELANs, then adds
 * labels, leave-mode icons and legend colours for each card and port. Only after that does it mark
 * the page valid. NextPage sends the create step to the model and shows an error window if it
 * fails. Whether any enabled card is in a mode other than Passive sets how far back the Back
 * button goes.
 */
namespace BELROBEX.Gui.WizardIgmpSnooping
{
    using System;
    using System.Collections.Generic;
    using BELROBEX.Common;
    using BELROBEX.GUIModel;
    using BELROBEX.GuiRD;
    using BELROBEX.NetworkConfigurator.IGMPSnooping;
    using System.Windows.Media;
    using System.Windows.Input;

    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {
        public string MulticastFwdModeText
        {
            get
            {
                // MacBased picks the MAC label and every other value picks the IP label, with no
                // asterisk added.
                return GuiTranslation.Translate(MulticastFwdMode == IGMPMulticastForwardModeProperty.Values.MacBased ? GuiTranslation.Translate("WizardLabelMulticastForwardingModeMac") : GuiTranslation.Translate("WizardLabelMulticastForwardingModeIp"));
            }
        }

        /// <summary>
        /// Filled in LoadPage and read by the RequestInit handler to feed the graph.
        /// </summary>
        private IViewContent content;
        /// <summary>
        /// Reset to false in LoadPage when the VLAN resolves, and set to true in RequestInit if any
        /// enabled card is in a mode other than Passive. GetPrevPageDiff reads it.
        /// </summary>
        private bool nodeNonSnoopingMode;
        private bool success;
        /// <summary>
        /// Stays false until RequestInit has finished drawing, and goes back to false when the
        /// create step fails.
        /// </summary>
        private bool isValid;
        private IGMPMulticastForwardModeProperty.Values multicastFwdMode;

        public IGMPMulticastForwardModeProperty.Values MulticastFwdMode
        {
            get
            {
                return multicastFwdMode;
            }

            private set
            {
                multicastFwdMode = value;
                OnPropertyChanged("MulticastFwdModeText");
            }
        }

        public IGraphControlVM NetworkControlViewModel
        {
            get;
            private set;
        }
        
        public WizardSummaryPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // The graph and its content are built once for each page instance, and OnDispose
            // removes the RequestInit subscription again.
            NetworkControlViewModel = gWiz.AppControlFactory.CreateGraph(GraphControlType.MainNetwork, DisplayName, 3);
            content = gWiz.AppControlFactory.CreateContent();
            NetworkControlViewModel.RequestInit += NetworkControlViewModel_RequestInit;
        }

        protected override void OnDispose()
        {
            NetworkControlViewModel.RequestInit -= NetworkControlViewModel_RequestInit;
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

        public override void LoadPage()
        {
            // Returns early when the wizard already lists this page as loaded. PageLoaded sets
            // that flag, and unchecking a VLAN on the selection page clears it for pages 3, 4 and
            // 5.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            MethodResult result = new MethodResult(MethodResult.OK);

            IgmpSnoopingWizardDataHandler wizDataHandler = new IgmpSnoopingWizardDataHandler(ItsGuiWizard.WizardData as IgmpSnoopingWizardData);

            Vlan vlan = Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(wizDataHandler.SelectedVLAN);
            // If SelectedVLAN does not resolve to a Vlan, the content and nodeNonSnoopingMode keep
            // their old values.
            if (vlan != null)
            {
                nodeNonSnoopingMode = false;

                // The content is cleared before the VLAN is added, so only the current selection
                // is drawn.
                content.ContentClear();
                content.ContentAddElement(vlan);
            }

            MulticastFwdMode = wizDataHandler.MulticastForwardMode;
        }

        public override void PageLoaded()
        {
            // Marks this page's content as loaded, so that a later visit skips LoadPage.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            BELROBEX.Common.MethodResult result;
            IgmpSnoopingWizardDataHandler wizDataHandler = new IgmpSnoopingWizardDataHandler(ItsGuiWizard.WizardData as IgmpSnoopingWizardData);
            wizDataHandler.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.CreateIGMPSnooping;
            // Sends the create step to the model with LoadBehavior set to None.
            wizDataHandler.LoadBehavior = LoadBehavior.None;
            WCFWizardData data = Statics.ItsIModel.WizardStep(wizDataHandler.WizardData, out result);
            if (result.Success)
            {
                // On success the model's reply replaces the wizard data and the page reports
                // success.
                ItsGuiWizard.WizardData = data;
                success = true;
            }
            else
            {
                // On failure IsValid and IsSuccess both return false, and an error window opens.
                isValid = false;
                success = false;
                // The title joins three translated parts: the wizard name, then Modify or Create
                // according to ModifyAction, then Failed.
                string title = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed");
                // The body holds the error code, then a blank line, then the translated result
                // text.
                string msg = GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + ": " + result.SimpleCode.ToString() + "\r\n\r\n" + GuiTranslation.Translate(result.ToString());
                ToolWindowViewModel windowViewModel = new ToolWindowViewModel(title, "", GuiTranslation.Translate("ButtonOK"), msg, ToolWindowViewModel.ToolWindowType.Message, Statics.Icon);
                windowViewModel.ShowWindow(Statics.MainWindow);
            }
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override int GetPrevPageDiff()
        {
            // Returns the page step for going back: 1 if any enabled card is in a mode other than
            // Passive, otherwise 2.
            return nodeNonSnoopingMode ? 1 : 2;
        }

        private void NetworkControlViewModel_RequestInit(object sender, EventArgs e)
        {
            // The graph is built in layers: the nodes, then each node's south ports, then the
            // ELANs, and after that the annotations.
            NetworkControlViewModel.GraphAddElements(content.ContentGetNodes());

            IgmpSnoopingWizardDataHandler wizDataHandler = new IgmpSnoopingWizardDataHandler(ItsGuiWizard.WizardData as IgmpSnoopingWizardData);

            // The two brushes and two icons are created on first use and shared by all ports, so
            // each legend entry is added only once however many ports use it.
            Brush blockedBrush = null;
            Brush routerBrush = null;

            IconControlViewModel fastIcon = null;
            IconControlViewModel hostTrackIcon = null;
            
            foreach (IElement node in content.ContentGetNodes())
            {
                NetworkControlViewModel.GraphAddElements(node, content.ContentGetPorts(node, PortLocation.South));
            }

            NetworkControlViewModel.GraphAddElements(content.ContentGetElans());

            foreach (IElement node in content.ContentGetNodes())
            {
                IGMPSnoopingCardProperty card = wizDataHandler.IGMPSnoopingCards[node.ElementAddress];
                // A disabled card has its node shown as disabled, and its ports get no
                // annotations.
                if (!card.Enabled)
                {
                    NetworkControlViewModel.GraphEnableElement(node, false);
                    continue;
                }

                NetworkControlViewModel.AddElementContent(node, new LabelControlViewModel(GuiTranslation.Translate(card.IGMPSnoopingMode.ToString())));
                // The OR makes the flag build up across nodes: once one enabled card is not
                // Passive, it stays true.
                nodeNonSnoopingMode = nodeNonSnoopingMode || !card.IGMPSnoopingMode.Equals(IGMPSnoopingMode.Passive);

                List<IElement> ports = content.ContentGetPorts(node);
                // Ports are sorted by name, so annotation follows name order.
                ports.Sort(Statics.ElementNameCompare);

                // The foreach casts each IElement to Port, and an element of any other type throws
                // InvalidCastException.
                foreach (Port port in ports)
                {
                    IGMPSnoopingPortProperty igmpsPort = wizDataHandler.IGMPSnoopingPorts[port.ElementAddress];

                    switch (igmpsPort.IGMPLeaveMode)
                    {
                        case IGMPSnoopingLeaveMode.Normal:
                            // no icon in case of normal                         
                            NetworkControlViewModel.AddElementContent(port, null);
                            break;
                        case IGMPSnoopingLeaveMode.Fast:
                            if (fastIcon == null)
                            {
                                fastIcon = new IconControlViewModel(GuiTranslation.Translate(igmpsPort.IGMPLeaveMode.ToString()));
                            }
                            NetworkControlViewModel.AddElementContent(port, fastIcon);
                            break;
                        case IGMPSnoopingLeaveMode.HostTrack:
                            if (hostTrackIcon == null)
                            {
                                hostTrackIcon = new IconControlViewModel(GuiTranslation.Translate(igmpsPort.IGMPLeaveMode.ToString()));
                            }
                            NetworkControlViewModel.AddElementContent(port, hostTrackIcon);
                            break;
                        // Any other leave mode leaves the port's content unchanged.
                        default:
                            break;
                    }

                    if (igmpsPort.BlockMulticast)
                    {
                        if (blockedBrush == null)
                        {
                            GuiIgmpSnoopingBlockedPort gblp = new GuiIgmpSnoopingBlockedPort(port, true);
                            blockedBrush = NetworkControlViewModel.AddLegend(gblp.GuiLabel);
                        }
                        NetworkControlViewModel.SetElementColor(port, blockedBrush);
                    }

                    // This check runs after the blocked one, so a port that is both blocked and a
                    // static router ends up with the router colour.
                    if (igmpsPort.StaticRouterPort)
                    {
                        if (routerBrush == null)
                        {
                            GuiIgmpSnoopingStaticRouterPort gspsp = new GuiIgmpSnoopingStaticRouterPort(port, true);
                            routerBrush = NetworkControlViewModel.AddLegend(gspsp.GuiLabel);
                        }
                        NetworkControlViewModel.SetElementColor(port, routerBrush);
                    }
                }
            }

            // An icon's legend entry is added only if at least one port used that icon.
            if (fastIcon != null)
            {
                NetworkControlViewModel.AddLegend(fastIcon, IGMPSnoopingLeaveMode.Fast.ToString());
            }

            if (hostTrackIcon != null)
            {
                NetworkControlViewModel.AddLegend(hostTrackIcon, IGMPSnoopingLeaveMode.HostTrack.ToString());
            }

            // The wait cursor is cleared here, after drawing, because this page's PageLoaded does
            // not clear it.
            Mouse.OverrideCursor = null;

            // The page becomes valid only once the graph is fully built and annotated.
            isValid = true;
        }
    }
}
