/*
 * Five page view models for a voice service wizard: a QoS page, a VLAN tag/untag page, an Xtran
 * selection page, an address-assignment page and a port selection page. Each page reads the shared
 * wizard data through a voice-service data handler, which it rebuilds whenever the wizard swaps in
 * a new data object. Mode and DHCP settings from that handler drive page subtitles, page
 * visibility and how many pages Next and Back move. To validate or fetch values, a page sets a
 * wizard step on the data and calls the model's WizardStep, then shows a localized error box when
 * the result fails.
 */
using System.Linq;

namespace BELROBEX
{
    namespace Gui
    {
        namespace VoiceServiceWizard
        {
            /// <summary>
            /// QoS page for the voice service. It keeps one average frame size for additional user
            /// bandwidth, tied to the service priority, and a table of node and port rows built
            /// from the handler's per-port QoS settings. Applying a port row writes its settings
            /// back to the handler and revalidates them; a bandwidth error blocks the page.
            /// </summary>
            public class WizardVoiceServiceQosQuestionPageViewModel : BELROBEX.Gui.WizardService.WizardQosQuestionPageViewModel
            {
                /// <summary>
                /// Every value stored in the frame size is clamped to the min and max below. The
                /// priority-0 value is only set or cleared by the ServicePriority setter.
                /// </summary>
                protected const int QOS_AVG_FRAME_SIZE_MIN_VALUE = 64;
                protected const int QOS_AVG_FRAME_SIZE_MAX_VALUE = 1522;
                protected const int QOS_AVG_FRAME_SIZE_VALUE_FOR_PRIORITY_0 = 410;

                private bool hasBandwidthError;
                private string bandwidthErrorText;
                /// <summary>
                /// Cached handler. Read it through DataHandler, never directly, so a stale instance
                /// is not used after the wizard data changes.
                /// </summary>
                private BELROBEX.NetworkConfigurator.VoiceServiceWizard.IVoiceServiceWizardDataHandler dataHandler;
                private int additionalUserBandwidthAverageFrameSize;
                private BELROBEX.GuiRD.IElement elementFollowMe;
                /// <summary>
                /// Row currently followed in the table. ApplyPort acts on this row, because the
                /// command takes no parameter.
                /// </summary>
                private BELROBEX.EvveLia.VoiceServiceQosPortRowTag portRowFollowMe;
                private bool additionalUserBandwidthAverageFrameSizeEnabled;
                private System.Windows.Input.ICommand applyPortCommand;
                /// <summary>
                /// Maps each element to its table row. FillTables uses it to add each node or port
                /// once, and PortFollowMe receives it to look rows up.
                /// </summary>
                private readonly System.Collections.Generic.Dictionary<BELROBEX.GuiRD.IElement, BELROBEX.EvveLia.ElementRowTag> elementRowTag = new System.Collections.Generic.Dictionary<BELROBEX.GuiRD.IElement, BELROBEX.EvveLia.ElementRowTag>();

                public WizardVoiceServiceQosQuestionPageViewModel(BELROBEX.GuiRD.GuiWizard gWiz) : base(gWiz)
                {
                    // The collections must exist before bindings or LoadPage touch them. ClearPage
                    // and FillTables only clear them and never reallocate.
                    InitTables();
                }

                /// <summary>
                /// Rebuilt when none exists yet or when the wizard's WizardData is no longer the
                /// same object the handler wraps. After a page stores a new data object, the next
                /// access therefore wraps that object.
                /// </summary>
                private BELROBEX.NetworkConfigurator.VoiceServiceWizard.IVoiceServiceWizardDataHandler DataHandler
                {
                    get
                    {
                        // ReferenceEquals checks object identity, not equal contents. A new data
                        // object with the same values still causes a rebuild.
                        if (dataHandler == null || !ReferenceEquals(((IWizardDataHandler)dataHandler).WizardData, ItsGuiWizard.WizardData))
                        {
                            dataHandler = new BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardDataHandler(ItsGuiWizard.WizardData as BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardData);
                        }
                        return dataHandler;
                    }
                }

                public bool AdditionalUserBandwidthAverageFrameSizeEnabled
                {
                    get { return additionalUserBandwidthAverageFrameSizeEnabled; }
                    set
                    {
                        if (value != additionalUserBandwidthAverageFrameSizeEnabled)
                        {
                            additionalUserBandwidthAverageFrameSizeEnabled = value;
                            OnPropertyChanged("AdditionalUserBandwidthAverageFrameSizeEnabled");
                        }
                    }
                }

                /// <summary>
                /// The base stores the priority first, and the getter reads it back from the base.
                /// The frame size is then adjusted from the new priority and the current size, and
                /// the enabled flag is refreshed.
                /// </summary>
                public override int ServicePriority
                {
                    get { return base.ServicePriority; }
                    set
                    {
                        base.ServicePriority = value;
                        // Trace: priority 3 always forces 64. Priority 0 with size 64 becomes 410.
                        // Priority 1 with size 410 goes back to 64. Priority 0 with size 800 stays
                        // 800, because only the min value is swapped.
                        if (ServicePriority > 1)
                        {
                            AdditionalUserBandwidthAverageFrameSize = QOS_AVG_FRAME_SIZE_MIN_VALUE;
                        }
                        else if (ServicePriority == 0 && AdditionalUserBandwidthAverageFrameSize == QOS_AVG_FRAME_SIZE_MIN_VALUE)
                        {
                            AdditionalUserBandwidthAverageFrameSize = QOS_AVG_FRAME_SIZE_VALUE_FOR_PRIORITY_0;
                        }
                        else if (ServicePriority != 0 && AdditionalUserBandwidthAverageFrameSize == QOS_AVG_FRAME_SIZE_VALUE_FOR_PRIORITY_0)
                        {
                            AdditionalUserBandwidthAverageFrameSize = QOS_AVG_FRAME_SIZE_MIN_VALUE;
                        }
                        // Runs after the size adjustment, so the UI disables the field exactly
                        // when the size was just forced to the minimum for priorities above 1.
                        UpdateAdditionalUserBandwidthAverageFrameSizeEnabled();
                    }
                }

                private void UpdateAdditionalUserBandwidthAverageFrameSizeEnabled()
                {
                    // Editable only for priorities 1 and below, which includes 0 and any negative
                    // value.
                    AdditionalUserBandwidthAverageFrameSizeEnabled = ServicePriority <= 1;
                }

                public int QosAvgFrameSizeMinValue
                {
                    get { return QOS_AVG_FRAME_SIZE_MIN_VALUE; }
                }

                public int QosAvgFrameSizeMaxValue
                {
                    get { return QOS_AVG_FRAME_SIZE_MAX_VALUE; }
                }

                /// <summary>
                /// Built from translated fragments plus the numeric bounds, for example "&lt;out of
                /// range&gt;, &lt;min&gt; = 64 / &lt;max&gt; = 1522".
                /// </summary>
                public string AvgFrameSizeErrorText
                {
                    get
                    {
                        return BELROBEX.GuiRD.GuiTranslation.Translate("ValueOutOfRange") + ", "
                            + BELROBEX.GuiRD.GuiTranslation.Translate("MinValue") + " = " + System.Convert.ToString(QOS_AVG_FRAME_SIZE_MIN_VALUE) + " / "
                            + BELROBEX.GuiRD.GuiTranslation.Translate("MaxValue") + " = " + System.Convert.ToString(QOS_AVG_FRAME_SIZE_MAX_VALUE);
                    }
                }

                public int AdditionalUserBandwidthAverageFrameSize
                {
                    get { return additionalUserBandwidthAverageFrameSize; }
                    set
                    {
                        // Clamps before comparing. For example, 2000 becomes 1522 and 10 becomes
                        // 64, so bound values never leave the range.
                        value = System.Math.Min(System.Math.Max(value, QosAvgFrameSizeMinValue), QosAvgFrameSizeMaxValue);
                        // An unchanged value is neither written to the handler nor announced.
                        // Setting the handler's own value back in LoadPage is therefore harmless.
                        if (value == AdditionalUserBandwidthAverageFrameSize)
                        {
                            return;
                        }
                        additionalUserBandwidthAverageFrameSize = value;
                        // The handler copy is updated before the change notification, so listeners
                        // that read the handler see the new value.
                        DataHandler.AdditionalUserBandwidthAverageFrameSize = AdditionalUserBandwidthAverageFrameSize;
                        OnPropertyChanged("AdditionalUserBandwidthAverageFrameSize");
                    }
                }

                public System.Windows.Visibility AdditionalUserBandwidthGridVisible
                {
                    get
                    {
                        // The grid is collapsed while the table holds no rows, for example before
                        // FillTables runs or when the handler lists no ports.
                        if (PortElements.Count <= 0)
                        {
                            return System.Windows.Visibility.Collapsed;
                        }
                        return System.Windows.Visibility.Visible;
                    }
                }

                public bool AdditionalUserBandwidthToolTipVisible
                {
                    // The tooltip is shown in every mode except ServerLess.
                    get { return DataHandler.SelectedMode != BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess; }
                }

                public string AdditionalUserBandwidthToolTip
                {
                    get
                    {
                        // Only Server and RemoteExtension have a tooltip text. Any other mode
                        // yields an empty string.
                        switch (DataHandler.SelectedMode)
                        {
                            case BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.Server:
                                return BELROBEX.GuiRD.GuiTranslation.Translate("VoiceServiceWizardLabelAdditionalUserBandwidthServerModeTooltip", BELROBEX.GuiRD.ModuleType.Wizard);
                            case BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.RemoteExtension:
                                return BELROBEX.GuiRD.GuiTranslation.Translate("VoiceServiceWizardLabelAdditionalUserBandwidthRemoteExtensionModeTooltip", BELROBEX.GuiRD.ModuleType.Wizard);
                            default:
                                return string.Empty;
                        }
                    }
                }

                /// <summary>
                /// Flat list that mixes hidden node rows and visible port rows. Each node row comes
                /// before the ports added with it.
                /// </summary>
                public System.Collections.ObjectModel.ObservableCollection<BELROBEX.EvveLia.VoiceServiceQosPortRowTag> PortElements { get; private set; }

                public System.Collections.ObjectModel.ObservableCollection<BELROBEX.EvveLia.VoiceServiceQosPortRowTag> PortElementsSelection { get; set; }

                public BELROBEX.EvveLia.VoiceServiceQosPortRowTag PortRowFollowMe
                {
                    get { return portRowFollowMe; }
                    set
                    {
                        portRowFollowMe = value;
                        if (portRowFollowMe != null)
                        {
                            // Passes the new row's element, the previously followed element and
                            // the row map. The returned element becomes the followed element for
                            // the next change.
                            elementFollowMe = BELROBEX.EvveLia.ViewModel.HelperClasses.CustomExtensions.PortFollowMe(((BELROBEX.EvveLia.ElementRowTag)portRowFollowMe).ItsElement, elementFollowMe, elementRowTag, null);
                        }
                        // The selection is cleared on every assignment, including null.
                        PortElementsSelection.Clear();
                    }
                }

                public bool HasBandwidthError
                {
                    get { return hasBandwidthError; }
                    // Raises the notification on every set, even when the value is unchanged.
                    private set
                    {
                        hasBandwidthError = value;
                        OnPropertyChanged("HasBandwidthError");
                    }
                }

                public string BandwidthErrorText
                {
                    get { return bandwidthErrorText; }
                    private set
                    {
                        bandwidthErrorText = value;
                        OnPropertyChanged("BandwidthErrorText");
                    }
                }

                private void InitTables()
                {
                    PortElements = new System.Collections.ObjectModel.ObservableCollection<BELROBEX.EvveLia.VoiceServiceQosPortRowTag>();
                    PortElementsSelection = new System.Collections.ObjectModel.ObservableCollection<BELROBEX.EvveLia.VoiceServiceQosPortRowTag>();
                }

                private void ClearPage()
                {
                    PortElements.Clear();
                    PortElementsSelection.Clear();
                }

                /// <summary>
                /// Both success and validity depend only on the bandwidth error flag, which
                /// CheckIfValidQosConfiguration sets.
                /// </summary>
                public override bool IsSuccess()
                {
                    return !HasBandwidthError;
                }

                public override bool IsValid()
                {
                    return !HasBandwidthError;
                }

                /// <summary>
                /// Order matters here. Rows are cleared first, the base loads next, then the frame
                /// size is pulled from the handler (and clamped), the enabled flag is recomputed
                /// and the table is rebuilt.
                /// </summary>
                public override void LoadPage()
                {
                    ClearPage();
                    base.LoadPage();
                    AdditionalUserBandwidthAverageFrameSize = DataHandler.AdditionalUserBandwidthAverageFrameSize;
                    UpdateAdditionalUserBandwidthAverageFrameSizeEnabled();
                    FillTables();
                }

                /// <summary>
                /// Rebuilds the rows and the row map together, so the map never points at rows that
                /// are no longer in the list.
                /// </summary>
                private void FillTables()
                {
                    PortElements.Clear();
                    elementRowTag.Clear();
                    foreach (System.Collections.Generic.KeyValuePair<BELROBEX.Common.Address, BELROBEX.NetworkConfigurator.VoiceServiceWizard.EthernetPortQosSettings> entry in DataHandler.EthernetPortQoSSettingsDictionary)
                    {
                        BELROBEX.GuiRD.IElement port = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Port>(entry.Key);
                        BELROBEX.GuiRD.IElement node = BELROBEX.GUIModel.Extensions.GetNode(port);
                        // The node is offered before each port. Its duplicate check means a node
                        // shared by several ports gets only one row, placed before its first port.
                        AddElementToTableX(node, null, null);
                        AddElementToTableX(port, node, entry.Value);
                    }
                }

                /// <summary>
                /// Adds a row only for node or port addresses; elements with any other address type
                /// are ignored. An element already in the map is skipped, so calling this twice
                /// adds no duplicate row.
                /// </summary>
                private void AddElementToTableX(BELROBEX.GuiRD.IElement element, BELROBEX.GuiRD.IElement parentElement = null, BELROBEX.NetworkConfigurator.VoiceServiceWizard.EthernetPortQosSettings ethernetPortQosSettings = null)
                {
                    switch (element.ElementAddress.AddressType)
                    {
                        case BELROBEX.Common.AddressType.NodeAddress:
                            if (!elementRowTag.ContainsKey(element))
                            {
                                // Node rows act as hidden group entries and carry no QoS values.
                                BELROBEX.EvveLia.VoiceServiceQosPortRowTag nodeRow = new BELROBEX.EvveLia.VoiceServiceQosPortRowTag(element, parentElement) { IsVisible = false };
                                PortElements.Add(nodeRow);
                                elementRowTag.Add(element, nodeRow);
                            }
                            break;
                        case BELROBEX.Common.AddressType.PortAddress:
                            if (!elementRowTag.ContainsKey(element))
                            {
                                // A missing settings object falls back to 1 voice channel, 0
                                // additional bandwidth and 0 burst size.
                                BELROBEX.EvveLia.VoiceServiceQosPortRowTag portRow = new BELROBEX.EvveLia.VoiceServiceQosPortRowTag(
                                    element,
                                    parentElement,
                                    ethernetPortQosSettings?.VoiceChannels ?? 1,
                                    ethernetPortQosSettings?.AdditionalUserBandwidth ?? 0,
                                    ethernetPortQosSettings?.AdditionalUserBurstSizeBandwidth ?? 0)
                                {
                                    ApplyCommand = ApplyPortCommand,
                                    IsVisible = true
                                };
                                PortElements.Add(portRow);
                                elementRowTag.Add(element, portRow);
                            }
                            break;
                    }
                }

                public override string WizardPageSubTitle
                {
                    get { return BELROBEX.NetworkConfigurator.VoiceServiceWizard.ModeExtensions.ToLocalizedLabel(DataHandler.SelectedMode); }
                }

                /// <summary>
                /// With DHCP addressing, Back moves two pages instead of one. The
                /// address-assignment page in this file also hides itself under DHCP.
                /// </summary>
                public override int GetPrevPageDiff()
                {
                    if (DataHandler.UseDhcpIpConfiguration)
                    {
                        return 2;
                    }
                    return 1;
                }

                public System.Windows.Input.ICommand ApplyPortCommand
                {
                    // Created once and shared. Every port row receives this same instance through
                    // ApplyCommand.
                    get { return applyPortCommand ?? (applyPortCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ApplyPort)); }
                }

                private void ApplyPort()
                {
                    // Acts only when the followed row is a port row; with nothing followed or a
                    // node row followed, nothing happens.
                    if (PortRowFollowMe != null && ((BELROBEX.EvveLia.ElementRowTag)PortRowFollowMe).ItsElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.PortAddress)
                    {
                        // A fresh settings object holds the row's three values and is stored under
                        // the port's address, which replaces or adds that port's entry as the
                        // handler decides.
                        BELROBEX.NetworkConfigurator.VoiceServiceWizard.EthernetPortQosSettings settings = new BELROBEX.NetworkConfigurator.VoiceServiceWizard.EthernetPortQosSettings
                        {
                            VoiceChannels = PortRowFollowMe.VoiceChannels,
                            AdditionalUserBandwidth = PortRowFollowMe.AdditionalUserBandwidth,
                            AdditionalUserBurstSizeBandwidth = PortRowFollowMe.AdditionalUserBurstSizeBandwidth
                        };
                        DataHandler.AddEthernetPortQosSettings(((BELROBEX.EvveLia.ElementRowTag)portRowFollowMe).ItsElement.ElementAddress, settings);
                        // Revalidates the whole configuration right after each apply, so the error
                        // flag reflects the latest port values.
                        CheckIfValidQosConfiguration();
                    }
                }

                /// <summary>
                /// Validation sets step 16 on the wizard data and runs WizardStep. The returned
                /// data is discarded; only the MethodResult is used.
                /// </summary>
                private void CheckIfValidQosConfiguration()
                {
                    ((IWizardDataHandler)DataHandler).WizardData.WizardStep = 16;
                    BELROBEX.Common.MethodResult result;
                    BELROBEX.GUIModel.Statics.ItsIModel.WizardStep(((IWizardDataHandler)DataHandler).WizardData, out result);
                    if (result.Success)
                    {
                        HasBandwidthError = false;
                        BandwidthErrorText = string.Empty;
                        return;
                    }
                    // Only the VersionRepository errors 18 and 19 count as bandwidth errors that
                    // block the page. Any other failure leaves the flag false.
                    HasBandwidthError = result.Contains(BELROBEX.Common.ErrorCode.ErrorDomain.VersionRepository, 18) || result.Contains(BELROBEX.Common.ErrorCode.ErrorDomain.VersionRepository, 19);
                    // Failures that are not bandwidth errors are reported in a message box but do
                    // not block the page.
                    if (!HasBandwidthError)
                    {
                        string caption = BELROBEX.GuiRD.GuiTranslation.Translate(((BELROBEX.GuiRD.GuiWizardBase)ItsGuiWizard).WizardName) + " " + BELROBEX.GuiRD.GuiTranslation.Translate("TitleActionFailed") + " ";
                        DevExpress.Xpf.Core.DXMessageBox.Show(BELROBEX.GUIModel.Extensions.GetAggregatedLocalizedErrorMessages(result, 4), caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    }
                    // The first error's text is shown in both failure cases.
                    BandwidthErrorText = result.Errors[0].ErrorText;
                }
            }
        }
    }
}
namespace BELROBEX
{
    namespace Gui
    {
        namespace VoiceServiceWizard
        {
            /// <summary>
            /// VLAN tag/untag page for the voice service. It raises the minimum VLAN id, uses a
            /// voice-specific out-of-range tooltip and hides itself in ServerLess mode.
            /// </summary>
            public class WizardVoiceTagUntagSelectionViewModel : BELROBEX.Gui.WizardService.WizardVlanTagUntagSelectionViewModel
            {
                private BELROBEX.NetworkConfigurator.VoiceServiceWizard.IVoiceServiceWizardDataHandler dataHandler;

                public WizardVoiceTagUntagSelectionViewModel(BELROBEX.GuiRD.GuiWizard gWiz) : base(gWiz) { }

                public BELROBEX.NetworkConfigurator.VoiceServiceWizard.IVoiceServiceWizardDataHandler DataHandler
                {
                    get
                    {
                        // Same rebuild rule as the QoS page: a new handler is created whenever the
                        // wizard's data object changes.
                        if (dataHandler == null || !ReferenceEquals(((IWizardDataHandler)dataHandler).WizardData, ItsGuiWizard.WizardData))
                        {
                            dataHandler = new BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardDataHandler(ItsGuiWizard.WizardData as BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardData);
                        }
                        return dataHandler;
                    }
                }

                public override System.Nullable<decimal> MinVlanId
                {
                    // Overrides the base minimum, so VLAN ids below 3 fall outside the allowed
                    // range.
                    get { return 3m; }
                }

                public override string VlanIdOutOfRangeErrorToolTip
                {
                    get { return BELROBEX.GuiRD.GuiTranslation.Translate("VoiceServiceWizardVlanOutOfRangeErrorTooltip", BELROBEX.GuiRD.ModuleType.Wizard); }
                }

                public override string WizardPageSubTitle
                {
                    get { return BELROBEX.NetworkConfigurator.VoiceServiceWizard.ModeExtensions.ToLocalizedLabel(DataHandler.SelectedMode); }
                }

                public override BELROBEX.GuiRD.BasePageViewModel.PageVisibility IsPageVisible
                {
                    get
                    {
                        // Hidden in ServerLess mode; otherwise the base decides visibility.
                        if (DataHandler.SelectedMode == BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess)
                        {
                            return BELROBEX.GuiRD.BasePageViewModel.PageVisibility.Hidden;
                        }
                        return base.IsPageVisible;
                    }
                }
            }
        }
    }
}
namespace BELROBEX
{
    namespace Gui
    {
        namespace VoiceServiceWizard
        {
            /// <summary>
            /// Xtran selection page for the voice service. It adjusts how many pages Next and Back
            /// move, based on DHCP use and ServerLess mode.
            /// </summary>
            public class WizardVoiceServiceXtranSelectionViewModel : BELROBEX.Gui.WizardService.WizardXtranSelectionViewModel
            {
                private BELROBEX.NetworkConfigurator.VoiceServiceWizard.IVoiceServiceWizardDataHandler dataHandler;

                public WizardVoiceServiceXtranSelectionViewModel(BELROBEX.GuiRD.GuiWizard gWiz) : base(gWiz) { }

                public BELROBEX.NetworkConfigurator.VoiceServiceWizard.IVoiceServiceWizardDataHandler DataHandler
                {
                    get
                    {
                        if (dataHandler == null || !ReferenceEquals(((IWizardDataHandler)dataHandler).WizardData, ItsGuiWizard.WizardData))
                        {
                            dataHandler = new BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardDataHandler(ItsGuiWizard.WizardData as BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardData);
                        }
                        return dataHandler;
                    }
                }

                public override string WizardPageSubTitle
                {
                    get { return BELROBEX.NetworkConfigurator.VoiceServiceWizard.ModeExtensions.ToLocalizedLabel(DataHandler.SelectedMode); }
                }

                /// <summary>
                /// With DHCP addressing, Next moves two pages instead of one, matching the QoS
                /// page's two-page Back in the same case.
                /// </summary>
                public override int GetNextPageDiff()
                {
                    if (DataHandler.UseDhcpIpConfiguration)
                    {
                        return 2;
                    }
                    return 1;
                }

                public override int GetPrevPageDiff()
                {
                    // ServerLess mode adds one to the base step back. The tag/untag page in this
                    // file hides itself in that mode.
                    return base.GetPrevPageDiff() + (DataHandler.SelectedMode == BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess ? 1 : 0);
                }
            }
        }
    }
}
namespace BELROBEX
{
    namespace Gui
    {
        namespace VoiceServiceWizard
        {
            /// <summary>
            /// Address-assignment page for the voice service. It edits the start of the IP range
            /// (address and mask) and lists the card IP assignments. A default assignment can be
            /// requested from the model, and NextPage has the model verify the assignments.
            /// </summary>
            public class WizardVoiceServiceAddressAssignmentsViewModel : BELROBEX.GuiRD.WizardBasePageViewModel
            {
                /// <summary>
                /// Set only by NextPage and read by IsSuccess; it stays false until NextPage
                /// succeeds.
                /// </summary>
                private bool isSuccess;
                private BELROBEX.NetworkConfigurator.VoiceServiceWizard.IVoiceServiceWizardDataHandler dataHandler;
                private string ipRangeStart;
                private System.Net.IPAddress ipAssignmentRangeNetworkMask;
                private System.Windows.Input.ICommand autoAssignCommand;

                public WizardVoiceServiceAddressAssignmentsViewModel(BELROBEX.GuiRD.GuiWizard gWiz) : base(gWiz) { }

                public BELROBEX.NetworkConfigurator.VoiceServiceWizard.IVoiceServiceWizardDataHandler DataHandler
                {
                    get
                    {
                        if (dataHandler == null || !ReferenceEquals(((IWizardDataHandler)dataHandler).WizardData, ItsGuiWizard.WizardData))
                        {
                            dataHandler = new BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardDataHandler(ItsGuiWizard.WizardData as BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardData);
                        }
                        return dataHandler;
                    }
                }

                public override string WizardPageSubTitle
                {
                    get { return BELROBEX.NetworkConfigurator.VoiceServiceWizard.ModeExtensions.ToLocalizedLabel(DataHandler.SelectedMode); }
                }

                public override string DisplayName
                {
                    get { return BELROBEX.GuiRD.GuiTranslation.Translate("TitleWizardAddressAssignments", BELROBEX.GuiRD.ModuleType.Wizard); }
                }

                /// <summary>
                /// Holds the text the user typed. The parsed address and mask go to the handler,
                /// and the text stays here.
                /// </summary>
                public string IpRangeStart
                {
                    get { return ipRangeStart; }
                    set
                    {
                        // Null and ordinally equal text are ignored, so no reparse happens and no
                        // notification is raised.
                        if (value == null || value.Equals(IpRangeStart, System.StringComparison.Ordinal))
                        {
                            return;
                        }
                        ipRangeStart = value;
                        BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
                        // FromString reports a parse failure through result rather than by
                        // throwing.
                        BELROBEX.Common.IPAddressHelper helper = BELROBEX.Common.IPAddressHelper.FromString(IpRangeStart, ref result);
                        if (result.Success)
                        {
                            DataHandler.IpRangeStart = helper.IP;
                            DataHandler.IpAssignmentRangeNetworkMask = helper.SubnetMask;
                        }
                        else
                        {
                            // Text that cannot be parsed clears both handler values, so the
                            // handler never keeps an address from earlier input.
                            DataHandler.IpRangeStart = null;
                            DataHandler.IpAssignmentRangeNetworkMask = null;
                        }
                        OnPropertyChanged("IpRangeStart");
                    }
                }

                public System.Net.IPAddress IpAssignmentRangeNetworkMask
                {
                    get { return ipAssignmentRangeNetworkMask; }
                    set
                    {
                        // The static Equals handles null on either side, so changing from null to
                        // null returns early.
                        if (Equals(value, IpAssignmentRangeNetworkMask))
                        {
                            return;
                        }
                        ipAssignmentRangeNetworkMask = value;
                        DataHandler.IpAssignmentRangeNetworkMask = IpAssignmentRangeNetworkMask;
                        OnPropertyChanged("IpAssignmentRangeNetworkMask");
                    }
                }

                /// <summary>
                /// Set outside this class; it is only reset here after a successful auto-assign.
                /// While it is true, AutoAssign asks before overwriting.
                /// </summary>
                public bool UserSpecifiedCustomIpAddress { get; set; }

                /// <summary>
                /// One row per card key in the handler's assignments. Each row gets this page so it
                /// can reach the handler.
                /// </summary>
                public System.Collections.ObjectModel.ObservableCollection<BELROBEX.Gui.VoiceServiceWizard.AddressAssignment> AddressAssignments { get; set; } = new System.Collections.ObjectModel.ObservableCollection<BELROBEX.Gui.VoiceServiceWizard.AddressAssignment>();

                /// <summary>
                /// Leaving the page is always allowed. The actual check happens in NextPage.
                /// </summary>
                public override bool IsValid()
                {
                    return true;
                }

                public override bool IsPreviousPageValid()
                {
                    return true;
                }

                /// <summary>
                /// Reports the outcome of the last NextPage call.
                /// </summary>
                public override bool IsSuccess()
                {
                    return isSuccess;
                }

                /// <summary>
                /// Nothing is loaded here; all loading happens in PageLoaded.
                /// </summary>
                public override void LoadPage()
                {
                }

                /// <summary>
                /// Verification uses the VerifyCardIpAddressAssignment step with LoadBehavior None,
                /// run against the wizard's current data.
                /// </summary>
                public override void NextPage()
                {
                    DataHandler.WizardStep = BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceServiceWizardStep.VerifyCardIpAddressAssignment;
                    ((IWizardDataHandler)DataHandler).LoadBehavior = LoadBehavior.None;
                    BELROBEX.Common.MethodResult result;
                    // On success the returned data object is a new result that replaces the
                    // wizard's data.
                    WCFWizardData wizardData = BELROBEX.GUIModel.Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
                    if (result.Success)
                    {
                        // The new data object has a different reference, so the next DataHandler
                        // access wraps it in a fresh handler.
                        ItsGuiWizard.WizardData = wizardData;
                        isSuccess = true;
                        return;
                    }
                    // On failure the wizard data is kept unchanged, and the error box lists the
                    // messages gathered from the result.
                    isSuccess = false;
                    string caption = BELROBEX.GuiRD.GuiTranslation.Translate(((BELROBEX.GuiRD.GuiWizardBase)ItsGuiWizard).WizardName) + " " + BELROBEX.GuiRD.GuiTranslation.Translate("TitleActionFailed") + " ";
                    DevExpress.Xpf.Core.DXMessageBox.Show(BELROBEX.GUIModel.Extensions.GetAggregatedLocalizedErrorMessages(result, 4), caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                }

                public override BELROBEX.GuiRD.BasePageViewModel.PageVisibility IsPageVisible
                {
                    get
                    {
                        // Hidden when DHCP supplies the addresses; otherwise the base decides.
                        if (DataHandler.UseDhcpIpConfiguration)
                        {
                            return BELROBEX.GuiRD.BasePageViewModel.PageVisibility.Hidden;
                        }
                        return base.IsPageVisible;
                    }
                }

                public override void PageLoaded()
                {
                    // Setting OverrideCursor to null restores the normal cursor.
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    InitIpRangeStart();
                    IpAssignmentRangeNetworkMask = DataHandler.IpAssignmentRangeNetworkMask;
                    // If any card has no usable address (DefaultToNull gives null), defaults are
                    // requested and the list is built inside AutoAssign. Otherwise the existing
                    // values are shown. An empty assignment set takes the second path and yields
                    // an empty list.
                    if (DataHandler.CardIpAddressAssignments.Any(kvp => BELROBEX.InventoryManager.IpAddressExtensions.DefaultToNull(kvp.Value) == null))
                    {
                        AutoAssign();
                        return;
                    }
                    InitAddressAssignments();
                }

                /// <summary>
                /// The range text is rebuilt only when the handler has both address and mask; the
                /// two are combined into one string by FromIPAddress.
                /// </summary>
                private void InitIpRangeStart()
                {
                    BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
                    if (DataHandler.IpRangeStart != null && DataHandler.IpAssignmentRangeNetworkMask != null)
                    {
                        IpRangeStart = BELROBEX.Common.IPAddressHelper.FromIPAddress(DataHandler.IpRangeStart, DataHandler.IpAssignmentRangeNetworkMask, ref result).ToString();
                        return;
                    }
                    IpRangeStart = null;
                }

                /// <summary>
                /// Clears and refills the rows from the handler's current keys, so after a data
                /// swap the list reflects the new handler.
                /// </summary>
                private void InitAddressAssignments()
                {
                    AddressAssignments.Clear();
                    DevExpress.Xpf.CodeView.Extensions.AddRange<BELROBEX.Gui.VoiceServiceWizard.AddressAssignment>(
                        AddressAssignments,
                        DataHandler.CardIpAddressAssignments.Select(kvp => new BELROBEX.Gui.VoiceServiceWizard.AddressAssignment(this, kvp.Key)));
                }

                public System.Windows.Input.ICommand AutoAssignCommand
                {
                    // Created once on first access and reused.
                    get { return autoAssignCommand ?? (autoAssignCommand = new GalaSoft.MvvmLight.Command.RelayCommand(AutoAssign)); }
                }

                private void AutoAssign()
                {
                    // Only a user who has custom addresses is asked. Answering No leaves the data
                    // and the list untouched.
                    if (UserSpecifiedCustomIpAddress
                        && DevExpress.Xpf.Core.DXMessageBox.Show(
                            BELROBEX.GuiRD.GuiTranslation.Translate("VoiceServiceWizardOverwriteAddressAssignmentsText", BELROBEX.GuiRD.ModuleType.Wizard),
                            BELROBEX.GuiRD.GuiTranslation.Translate("VoiceServiceWizardOverwriteAddressAssignmentsCaption", BELROBEX.GuiRD.ModuleType.Wizard),
                            System.Windows.MessageBoxButton.YesNo,
                            System.Windows.MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.No)
                    {
                        return;
                    }
                    // Requests defaults with the GetDefaultCardIpAddressAssignment step and
                    // LoadBehavior None.
                    DataHandler.WizardStep = BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceServiceWizardStep.GetDefaultCardIpAddressAssignment;
                    ((IWizardDataHandler)DataHandler).LoadBehavior = LoadBehavior.None;
                    BELROBEX.Common.MethodResult result;
                    WCFWizardData wizardData = BELROBEX.GUIModel.Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
                    if (result.Success)
                    {
                        // Adopting the returned data makes later DataHandler reads see the
                        // defaults, and clearing the flag stops the next auto-assign from asking.
                        ItsGuiWizard.WizardData = wizardData;
                        UserSpecifiedCustomIpAddress = false;
                    }
                    else
                    {
                        string caption = BELROBEX.GuiRD.GuiTranslation.Translate(((BELROBEX.GuiRD.GuiWizardBase)ItsGuiWizard).WizardName) + " " + BELROBEX.GuiRD.GuiTranslation.Translate("TitleActionFailed") + " ";
                        DevExpress.Xpf.Core.DXMessageBox.Show(BELROBEX.GUIModel.Extensions.GetAggregatedLocalizedErrorMessages(result, 4), caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    }
                    // Runs after both success and failure. After a failure the list is rebuilt
                    // from the unchanged data.
                    InitAddressAssignments();
                }
            }
        }
    }
}
namespace BELROBEX
{
    namespace Gui
    {
        namespace VoiceServiceWizard
        {
            /// <summary>
            /// Port selection page for the voice service. When a port on an FXS card gets selected,
            /// its paired neighbour is selected too. The selection is verified through the model
            /// before moving on, and the port-mode and MAC table commands are disabled in
            /// ServerLess mode.
            /// </summary>
            public class WizardVoiceServicePortSelectionViewModel : BELROBEX.Gui.WizardService.WizardPortSelectionViewModel
            {
                private BELROBEX.NetworkConfigurator.VoiceServiceWizard.IVoiceServiceWizardDataHandler dataHandler;
                private bool isSuccess;

                public WizardVoiceServicePortSelectionViewModel(BELROBEX.GuiRD.GuiWizard gWiz) : base(gWiz) { }

                private BELROBEX.NetworkConfigurator.VoiceServiceWizard.IVoiceServiceWizardDataHandler DataHandler
                {
                    get
                    {
                        if (dataHandler == null || !ReferenceEquals(((IWizardDataHandler)dataHandler).WizardData, ItsGuiWizard.WizardData))
                        {
                            dataHandler = new BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardDataHandler(ItsGuiWizard.WizardData as BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizardData);
                        }
                        return dataHandler;
                    }
                }

                public override string WizardPageSubTitle
                {
                    get { return BELROBEX.NetworkConfigurator.VoiceServiceWizard.ModeExtensions.ToLocalizedLabel(DataHandler.SelectedMode); }
                }

                /// <summary>
                /// Gives the base class the voice-service handler, so base logic works on the same
                /// data.
                /// </summary>
                protected override BELROBEX.NetworkConfigurator.ServiceWizard.IServiceWizardDataHandler GetDataHandler()
                {
                    return DataHandler;
                }

                /// <summary>
                /// The base handles the element first. If the element's row is then selected, the
                /// paired port's row is selected too, unless it already is. Deselection is not
                /// passed on to the partner.
                /// </summary>
                protected override void ElementSelected(BELROBEX.GuiRD.IElement element, System.Nullable<bool> portBased = true, bool performFinishingActions = true)
                {
                    base.ElementSelected(element, portBased, performFinishingActions);
                    // Comparing with true treats both a false and a null state as not selected.
                    if (((BELROBEX.EvveLia.RowTag)GetRowTag(element)).ElementSelected == true)
                    {
                        BELROBEX.GuiRD.IElement pairedElement = GetPairedElement(element);
                        if (pairedElement != null && ((BELROBEX.EvveLia.RowTag)GetRowTag(pairedElement)).ElementSelected != true)
                        {
                            base.ElementSelected(pairedElement, portBased, performFinishingActions);
                        }
                    }
                }

                /// <summary>
                /// Returns the neighbouring port that pairs with the given element on its card, or
                /// null when there is none.
                /// </summary>
                private static BELROBEX.GuiRD.IElement GetPairedElement(BELROBEX.GuiRD.IElement element)
                {
                    BELROBEX.GUIModel.ConfiguredCard card = element.Parent as BELROBEX.GUIModel.ConfiguredCard;
                    // Pairing applies only when the parent is a configured card whose runtime type
                    // name contains "FXS" (case-sensitive).
                    if (card == null || !card.GetType().Name.Contains("FXS"))
                    {
                        return null;
                    }
                    BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
                    // Each child is resolved to its configured element by address, so Equals
                    // compares against the same kind of object the page uses. The result from
                    // GetChildren is not checked.
                    System.Collections.Generic.List<BELROBEX.GuiRD.IElement> children = ((BELROBEX.Common.Model.NetworkElement)card).GetChildren(ref result)
                        .Select(kvp => BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GuiRD.IElement>(((BELROBEX.Common.IAddressedElement)kvp.Value).GetElementAddress()))
                        .ToList();
                    for (int index = 0; index < children.Count; index++)
                    {
                        if (Equals(children[index], element))
                        {
                            // Ports pair by position: 0 with 1, 2 with 3, and so on. With five
                            // children, index 4 has no partner and index 1 returns index 0.
                            if (index % 2 == 0 && index + 1 < children.Count)
                            {
                                return children[index + 1];
                            }
                            if (index % 2 == 1 && index - 1 >= 0)
                            {
                                return children[index - 1];
                            }
                        }
                    }
                    return null;
                }

                /// <summary>
                /// Runs the base's port-selection check, then returns the flag last written by
                /// NextPage.
                /// </summary>
                public override bool IsSuccess()
                {
                    DoCheckValidPortSelection();
                    return isSuccess;
                }

                /// <summary>
                /// Verifies with the VerifyPortSelection step against the handler's data. The
                /// returned data is discarded, and the base moves on only if the check succeeds.
                /// </summary>
                public override void NextPage()
                {
                    DataHandler.WizardStep = BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceServiceWizardStep.VerifyPortSelection;
                    BELROBEX.Common.MethodResult result;
                    BELROBEX.GUIModel.Statics.ItsIModel.WizardStep(((IWizardDataHandler)DataHandler).WizardData, out result);
                    if (!result.Success)
                    {
                        string caption = BELROBEX.GuiRD.GuiTranslation.Translate(((BELROBEX.GuiRD.GuiWizardBase)ItsGuiWizard).WizardName) + " " + BELROBEX.GuiRD.GuiTranslation.Translate("TitleActionFailed") + " ";
                        DevExpress.Xpf.Core.DXMessageBox.Show(BELROBEX.GUIModel.Extensions.GetAggregatedLocalizedErrorMessages(result, 4), caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    }
                    else
                    {
                        base.NextPage();
                    }
                    // Records the result for IsSuccess in both cases.
                    isSuccess = result.Success;
                }

                public override int GetNextPageDiff()
                {
                    // ServerLess mode makes Next skip one more page than the base would, mirroring
                    // the extra Back step on the Xtran page.
                    return base.GetNextPageDiff() + (DataHandler.SelectedMode == BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess ? 1 : 0);
                }

                /// <summary>
                /// Both the port-mode settings and MAC table commands are disabled in ServerLess
                /// mode.
                /// </summary>
                protected override bool ShowPortModeSettingsWizardCommandCanExecute()
                {
                    return DataHandler.SelectedMode != BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess;
                }

                protected override bool MacTableCommandCanExecute()
                {
                    return DataHandler.SelectedMode != BELROBEX.NetworkConfigurator.VoiceServiceWizard.Mode.ServerLess;
                }
            }
        }
    }
}
