using System.Text;

namespace BELROBEX.GuiRD.Wizards
{
    /// <summary>
    /// Translation class
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal partial class TranslationsWizards
    {

        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TranslationsWizards()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.Wizards.TranslationsWizards", typeof(TranslationsWizards).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string AcceptWizardConfirmDisplayName
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardConfirmDisplayName", resourceCulture);
            }
        }

        internal static string AcceptWizardConfirmNextButtonCustomContent
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardConfirmNextButtonCustomContent", resourceCulture);
            }
        }

        internal static string AcceptWizardInfoBodyText1
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardInfoBodyText1", resourceCulture);
            }
        }

        internal static string AcceptWizardInfoBodyText2
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardInfoBodyText2", resourceCulture);
            }
        }

        internal static string AcceptWizardInfoDisplayName
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardInfoDisplayName", resourceCulture);
            }
        }

        internal static string AcceptWizardModuleSelection
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardModuleSelection", resourceCulture);
            }
        }

        internal static string AcceptWizardModuleSelectionReview
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardModuleSelectionReview", resourceCulture);
            }
        }

        internal static string AcceptWizardName
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardName", resourceCulture);
            }
        }

        internal static string AcceptWizardResultDisplayName
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardResultDisplayName", resourceCulture);
            }
        }

        internal static string AcceptWizardSelectCardsContentSelectCard
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardSelectCardsContentSelectCard", resourceCulture);
            }
        }

        internal static string AcceptWizardSelectCardsContentUnselectCard
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardSelectCardsContentUnselectCard", resourceCulture);
            }
        }

        internal static string AcceptWizardSelectCardsDisplayName
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardSelectCardsDisplayName", resourceCulture);
            }
        }

        internal static string AcceptWizardSelectCardsTooltipSelectCard
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardSelectCardsTooltipSelectCard", resourceCulture);
            }
        }

        internal static string AcceptWizardSelectCardsTooltipUnselectCard
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardSelectCardsTooltipUnselectCard", resourceCulture);
            }
        }

        internal static string AcceptWizardSendingAcceptCommand
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardSendingAcceptCommand", resourceCulture);
            }
        }

        internal static string AcceptWizardSendingAcceptFailed
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardSendingAcceptFailed", resourceCulture);
            }
        }

        internal static string AcceptWizardSendingAcceptSuccess
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardSendingAcceptSuccess", resourceCulture);
            }
        }

        internal static string AcceptWizardSendingAcceptSuccess2
        {
            get
            {
                return ResourceManager.GetString("AcceptWizardSendingAcceptSuccess2", resourceCulture);
            }
        }

        internal static string ACEnabled
        {
            get
            {
                return ResourceManager.GetString("ACEnabled", resourceCulture);
            }
        }

        internal static string AdvancedModeNumberOfBytesUnit
        {
            get
            {
                return ResourceManager.GetString("AdvancedModeNumberOfBytesUnit", resourceCulture);
            }
        }

        internal static string AlarmMgrAlarmTable
        {
            get
            {
                return ResourceManager.GetString("AlarmMgrAlarmTable", resourceCulture);
            }
        }

        internal static string All
        {
            get
            {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }

        internal static string Apply
        {
            get
            {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }

        internal static string AreaNumberFormatError
        {
            get
            {
                return ResourceManager.GetString("AreaNumberFormatError", resourceCulture);
            }
        }

        internal static string ASMeasurementScheduleViewPropsContent
        {
            get
            {
                return ResourceManager.GetString("ASMeasurementScheduleViewPropsContent", resourceCulture);
            }
        }

        internal static string ASMeasurementViewGraphContent
        {
            get
            {
                return ResourceManager.GetString("ASMeasurementViewGraphContent", resourceCulture);
            }
        }

        internal static string ASMeasurementViewPropsContent
        {
            get
            {
                return ResourceManager.GetString("ASMeasurementViewPropsContent", resourceCulture);
            }
        }

        internal static string AssuranceGraphDestNode
        {
            get
            {
                return ResourceManager.GetString("AssuranceGraphDestNode", resourceCulture);
            }
        }

        internal static string AssuranceGraphSourceNode
        {
            get
            {
                return ResourceManager.GetString("AssuranceGraphSourceNode", resourceCulture);
            }
        }

        internal static string AssuranceNameDmMeasurement
        {
            get
            {
                return ResourceManager.GetString("AssuranceNameDmMeasurement", resourceCulture);
            }
        }

        internal static string AssuranceNameLmMeasurement
        {
            get
            {
                return ResourceManager.GetString("AssuranceNameLmMeasurement", resourceCulture);
            }
        }

        internal static string AssuranceNameLspPingMeasurement
        {
            get
            {
                return ResourceManager.GetString("AssuranceNameLspPingMeasurement", resourceCulture);
            }
        }

        internal static string AssuranceNameLspTraceMeasurement
        {
            get
            {
                return ResourceManager.GetString("AssuranceNameLspTraceMeasurement", resourceCulture);
            }
        }

        internal static string AssuranceWizardDestNode
        {
            get
            {
                return ResourceManager.GetString("AssuranceWizardDestNode", resourceCulture);
            }
        }

        internal static string AssuranceWizardLabelMeasureName
        {
            get
            {
                return ResourceManager.GetString("AssuranceWizardLabelMeasureName", resourceCulture);
            }
        }

        internal static string AssuranceWizardLabelMeasureType
        {
            get
            {
                return ResourceManager.GetString("AssuranceWizardLabelMeasureType", resourceCulture);
            }
        }

        internal static string AssuranceWizardLSPHeader
        {
            get
            {
                return ResourceManager.GetString("AssuranceWizardLSPHeader", resourceCulture);
            }
        }

        internal static string AssuranceWizardSelectADestNode
        {
            get
            {
                return ResourceManager.GetString("AssuranceWizardSelectADestNode", resourceCulture);
            }
        }

        internal static string AssuranceWizardSelectASourceNode
        {
            get
            {
                return ResourceManager.GetString("AssuranceWizardSelectASourceNode", resourceCulture);
            }
        }

        internal static string AssuranceWizardSelectLsp
        {
            get
            {
                return ResourceManager.GetString("AssuranceWizardSelectLsp", resourceCulture);
            }
        }

        internal static string AssuranceWizardSelectTwoNodes
        {
            get
            {
                return ResourceManager.GetString("AssuranceWizardSelectTwoNodes", resourceCulture);
            }
        }

        internal static string AssuranceWizardSourceDestHeader
        {
            get
            {
                return ResourceManager.GetString("AssuranceWizardSourceDestHeader", resourceCulture);
            }
        }

        internal static string AssuranceWizardSourceNode
        {
            get
            {
                return ResourceManager.GetString("AssuranceWizardSourceNode", resourceCulture);
            }
        }

        internal static string AssuranceWizardSourceNodeLER
        {
            get
            {
                return ResourceManager.GetString("AssuranceWizardSourceNodeLER", resourceCulture);
            }
        }

        internal static string AssuranceWizardSourceNoLSPFound
        {
            get
            {
                return ResourceManager.GetString("AssuranceWizardSourceNoLSPFound", resourceCulture);
            }
        }

        internal static string Asynchronous
        {
            get
            {
                return ResourceManager.GetString("Asynchronous", resourceCulture);
            }
        }

        internal static string AutoQL
        {
            get
            {
                return ResourceManager.GetString("AutoQL", resourceCulture);
            }
        }

        internal static string BandWidth
        {
            get
            {
                return ResourceManager.GetString("BandWidth", resourceCulture);
            }
        }

        internal static string BasePropertyWizardCommit
        {
            get
            {
                return ResourceManager.GetString("BasePropertyWizardCommit", resourceCulture);
            }
        }

        internal static string BasePropertyWizardLoad
        {
            get
            {
                return ResourceManager.GetString("BasePropertyWizardLoad", resourceCulture);
            }
        }

        internal static string BaseWizardConfirmDisplayName
        {
            get
            {
                return ResourceManager.GetString("BaseWizardConfirmDisplayName", resourceCulture);
            }
        }

        internal static string BaseWizardPropertiesDisplayName
        {
            get
            {
                return ResourceManager.GetString("BaseWizardPropertiesDisplayName", resourceCulture);
            }
        }

        internal static string BaseWizardResultDisplayName
        {
            get
            {
                return ResourceManager.GetString("BaseWizardResultDisplayName", resourceCulture);
            }
        }

        internal static string ButtonAdd
        {
            get
            {
                return ResourceManager.GetString("ButtonAdd", resourceCulture);
            }
        }

        internal static string Cancel
        {
            get
            {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        internal static string CircuitEmulation
        {
            get
            {
                return ResourceManager.GetString("CircuitEmulation", resourceCulture);
            }
        }

        internal static string CircuitEmulationType
        {
            get
            {
                return ResourceManager.GetString("CircuitEmulationType", resourceCulture);
            }
        }

        internal static string Clearconfig
        {
            get
            {
                return ResourceManager.GetString("Clearconfig", resourceCulture);
            }
        }

        internal static string CommentLoadPage
        {
            get
            {
                return ResourceManager.GetString("CommentLoadPage", resourceCulture);
            }
        }

        internal static string CommentNextPage
        {
            get
            {
                return ResourceManager.GetString("CommentNextPage", resourceCulture);
            }
        }

        internal static string CommentPrevPage
        {
            get
            {
                return ResourceManager.GetString("CommentPrevPage", resourceCulture);
            }
        }

        internal static string CommitWizardCommitText
        {
            get
            {
                return ResourceManager.GetString("CommitWizardCommitText", resourceCulture);
            }
        }

        internal static string CommitWizardCommitTitle
        {
            get
            {
                return ResourceManager.GetString("CommitWizardCommitTitle", resourceCulture);
            }
        }

        internal static string CommitWizardCommitWarningText
        {
            get
            {
                return ResourceManager.GetString("CommitWizardCommitWarningText", resourceCulture);
            }
        }

        internal static string CommitWizardConfirmDisplayName
        {
            get
            {
                return ResourceManager.GetString("CommitWizardConfirmDisplayName", resourceCulture);
            }
        }

        internal static string CommitWizardConfirmNextButtonCustomContent
        {
            get
            {
                return ResourceManager.GetString("CommitWizardConfirmNextButtonCustomContent", resourceCulture);
            }
        }

        internal static string CommitWizardInfoBodyText1
        {
            get
            {
                return ResourceManager.GetString("CommitWizardInfoBodyText1", resourceCulture);
            }
        }

        internal static string CommitWizardInfoBodyText2
        {
            get
            {
                return ResourceManager.GetString("CommitWizardInfoBodyText2", resourceCulture);
            }
        }

        internal static string CommitWizardInfoBodyText3
        {
            get
            {
                return ResourceManager.GetString("CommitWizardInfoBodyText3", resourceCulture);
            }
        }

        internal static string CommitWizardInfoDisplayName
        {
            get
            {
                return ResourceManager.GetString("CommitWizardInfoDisplayName", resourceCulture);
            }
        }

        internal static string CommitWizardModuleSelection
        {
            get
            {
                return ResourceManager.GetString("CommitWizardModuleSelection", resourceCulture);
            }
        }

        internal static string CommitWizardModuleSelectionReview
        {
            get
            {
                return ResourceManager.GetString("CommitWizardModuleSelectionReview", resourceCulture);
            }
        }

        internal static string CommitWizardName
        {
            get
            {
                return ResourceManager.GetString("CommitWizardName", resourceCulture);
            }
        }

        internal static string CommitWizardResultDisplayName
        {
            get
            {
                return ResourceManager.GetString("CommitWizardResultDisplayName", resourceCulture);
            }
        }

        internal static string CommitWizardSelectCardsContentSelectCard
        {
            get
            {
                return ResourceManager.GetString("CommitWizardSelectCardsContentSelectCard", resourceCulture);
            }
        }

        internal static string CommitWizardSelectCardsContentUnselectCard
        {
            get
            {
                return ResourceManager.GetString("CommitWizardSelectCardsContentUnselectCard", resourceCulture);
            }
        }

        internal static string CommitWizardSelectCardsDisplayName
        {
            get
            {
                return ResourceManager.GetString("CommitWizardSelectCardsDisplayName", resourceCulture);
            }
        }

        internal static string CommitWizardSelectCardsTooltipSelectCard
        {
            get
            {
                return ResourceManager.GetString("CommitWizardSelectCardsTooltipSelectCard", resourceCulture);
            }
        }

        internal static string CommitWizardSelectCardsTooltipUnselectCard
        {
            get
            {
                return ResourceManager.GetString("CommitWizardSelectCardsTooltipUnselectCard", resourceCulture);
            }
        }

        internal static string CommitWizardSendingCommitCommand
        {
            get
            {
                return ResourceManager.GetString("CommitWizardSendingCommitCommand", resourceCulture);
            }
        }

        internal static string CommitWizardSendingCommitFailed
        {
            get
            {
                return ResourceManager.GetString("CommitWizardSendingCommitFailed", resourceCulture);
            }
        }

        internal static string CommitWizardSendingCommitSuccess
        {
            get
            {
                return ResourceManager.GetString("CommitWizardSendingCommitSuccess", resourceCulture);
            }
        }

        internal static string CommitWizardSendingCommitSuccess2
        {
            get
            {
                return ResourceManager.GetString("CommitWizardSendingCommitSuccess2", resourceCulture);
            }
        }

        internal static string CommonLoadingChecking
        {
            get
            {
                return ResourceManager.GetString("CommonLoadingChecking", resourceCulture);
            }
        }

        internal static string CommonLoadingGraph
        {
            get
            {
                return ResourceManager.GetString("CommonLoadingGraph", resourceCulture);
            }
        }

        internal static string CommonLoadingSettings
        {
            get
            {
                return ResourceManager.GetString("CommonLoadingSettings", resourceCulture);
            }
        }

        internal static string CommonLoadingStep
        {
            get
            {
                return ResourceManager.GetString("CommonLoadingStep", resourceCulture);
            }
        }

        internal static string CommonLoadingTable
        {
            get
            {
                return ResourceManager.GetString("CommonLoadingTable", resourceCulture);
            }
        }

        internal static string CommonNewForwardLabelColumnHeader
        {
            get
            {
                return ResourceManager.GetString("CommonNewForwardLabelColumnHeader", resourceCulture);
            }
        }

        internal static string CommonNewReversLabelColumnHeader
        {
            get
            {
                return ResourceManager.GetString("CommonNewReversLabelColumnHeader", resourceCulture);
            }
        }

        internal static string CommonOriginalForwardLabelColumnHeader
        {
            get
            {
                return ResourceManager.GetString("CommonOriginalForwardLabelColumnHeader", resourceCulture);
            }
        }

        internal static string CommonOriginalReversLabelColumnHeader
        {
            get
            {
                return ResourceManager.GetString("CommonOriginalReversLabelColumnHeader", resourceCulture);
            }
        }

        internal static string CommonWizardLabelSelectConnection
        {
            get
            {
                return ResourceManager.GetString("CommonWizardLabelSelectConnection", resourceCulture);
            }
        }

        internal static string CommonWizardLabelSelectService
        {
            get
            {
                return ResourceManager.GetString("CommonWizardLabelSelectService", resourceCulture);
            }
        }

        internal static string CommonWizardLabelSelectServiceFilter
        {
            get
            {
                return ResourceManager.GetString("CommonWizardLabelSelectServiceFilter", resourceCulture);
            }
        }

        internal static string CommonWizardLabelSelectTunnel
        {
            get
            {
                return ResourceManager.GetString("CommonWizardLabelSelectTunnel", resourceCulture);
            }
        }

        internal static string ConnectionAction
        {
            get
            {
                return ResourceManager.GetString("ConnectionAction", resourceCulture);
            }
        }

        internal static string ConnectionActionActive
        {
            get
            {
                return ResourceManager.GetString("ConnectionActionActive", resourceCulture);
            }
        }

        internal static string ConnectionActionClear
        {
            get
            {
                return ResourceManager.GetString("ConnectionActionClear", resourceCulture);
            }
        }

        internal static string ConnectionActionColumnHeader
        {
            get
            {
                return ResourceManager.GetString("ConnectionActionColumnHeader", resourceCulture);
            }
        }

        internal static string ConnectionActionForceSwitch
        {
            get
            {
                return ResourceManager.GetString("ConnectionActionForceSwitch", resourceCulture);
            }
        }

        internal static string ConnectionActionForceSwitchToProtection
        {
            get
            {
                return ResourceManager.GetString("ConnectionActionForceSwitchToProtection", resourceCulture);
            }
        }

        internal static string ConnectionActionManualSwitch
        {
            get
            {
                return ResourceManager.GetString("ConnectionActionManualSwitch", resourceCulture);
            }
        }

        internal static string ConnectionActionManualSwitchToProtection
        {
            get
            {
                return ResourceManager.GetString("ConnectionActionManualSwitchToProtection", resourceCulture);
            }
        }

        internal static string ConnectionActionManualSwitchToWorking
        {
            get
            {
                return ResourceManager.GetString("ConnectionActionManualSwitchToWorking", resourceCulture);
            }
        }

        internal static string ConnectionActionProtectionPath
        {
            get
            {
                return ResourceManager.GetString("ConnectionActionProtectionPath", resourceCulture);
            }
        }

        internal static string ConnectionActionSendToNode
        {
            get
            {
                return ResourceManager.GetString("ConnectionActionSendToNode", resourceCulture);
            }
        }

        internal static string ConnectionActionWorkingPath
        {
            get
            {
                return ResourceManager.GetString("ConnectionActionWorkingPath", resourceCulture);
            }
        }

        internal static string ConnectionAddress
        {
            get
            {
                return ResourceManager.GetString("ConnectionAddress", resourceCulture);
            }
        }

        internal static string ConnectionRingStatusColumnHeader
        {
            get
            {
                return ResourceManager.GetString("ConnectionRingStatusColumnHeader", resourceCulture);
            }
        }

        internal static string ConnectionStatusColumnHeader
        {
            get
            {
                return ResourceManager.GetString("ConnectionStatusColumnHeader", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap ConnectionWizard_Info
        {
            get
            {
                object obj = ResourceManager.GetObject("ConnectionWizard_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ConnectionWizardBarItemVerifyContent
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardBarItemVerifyContent", resourceCulture);
            }
        }

        internal static string ConnectionWizardBarItemVerifyTooltip
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardBarItemVerifyTooltip", resourceCulture);
            }
        }

        internal static string ConnectionWizardDeselectLinkContent
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardDeselectLinkContent", resourceCulture);
            }
        }

        internal static string ConnectionWizardDeselectLinkTooltip
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardDeselectLinkTooltip", resourceCulture);
            }
        }

        internal static string ConnectionWizardDeselectNodeContent
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardDeselectNodeContent", resourceCulture);
            }
        }

        internal static string ConnectionWizardDeselectNodeTooltip
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardDeselectNodeTooltip", resourceCulture);
            }
        }

        internal static string ConnectionWizardDeselectProtectionLinkTooltip
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardDeselectProtectionLinkTooltip", resourceCulture);
            }
        }

        internal static string ConnectionWizardHQosAppPriority
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardHQosAppPriority", resourceCulture);
            }
        }

        internal static string ConnectionWizardHQosAppPrioTooltip
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardHQosAppPrioTooltip", resourceCulture);
            }
        }

        internal static string ConnectionWizardIconSortStringNodeSelected
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardIconSortStringNodeSelected", resourceCulture);
            }
        }

        internal static string ConnectionWizardIconSortStringNoNodeSelected
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardIconSortStringNoNodeSelected", resourceCulture);
            }
        }

        internal static string ConnectionWizardIsLSPProtected
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardIsLSPProtected", resourceCulture);
            }
        }

        internal static string ConnectionWizardLabeIsRevertive
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardLabeIsRevertive", resourceCulture);
            }
        }

        internal static string ConnectionWizardLabelBfdInterval
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardLabelBfdInterval", resourceCulture);
            }
        }

        internal static string ConnectionWizardLabelConnectionName
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardLabelConnectionName", resourceCulture);
            }
        }

        internal static string ConnectionWizardLabelProtection
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardLabelProtection", resourceCulture);
            }
        }

        internal static string ConnectionWizardLabelTopologyTypeSelect
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardLabelTopologyTypeSelect", resourceCulture);
            }
        }

        internal static string ConnectionWizardLabelUseHQos
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardLabelUseHQos", resourceCulture);
            }
        }

        internal static string ConnectionWizardLabelUseSharedLsp
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardLabelUseSharedLsp", resourceCulture);
            }
        }

        internal static string ConnectionWizardLabelWtrTime
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardLabelWtrTime", resourceCulture);
            }
        }

        internal static string ConnectionWizardLinkNameHeader
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardLinkNameHeader", resourceCulture);
            }
        }

        internal static string ConnectionWizardMPLSLabelColumnHeader
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardMPLSLabelColumnHeader", resourceCulture);
            }
        }

        internal static string ConnectionWizardRingPriority
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardRingPriority", resourceCulture);
            }
        }

        internal static string ConnectionWizardSelectLinkContent
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardSelectLinkContent", resourceCulture);
            }
        }

        internal static string ConnectionWizardSelectLinkTooltip
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardSelectLinkTooltip", resourceCulture);
            }
        }

        internal static string ConnectionWizardSelectLspToProtect
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardSelectLspToProtect", resourceCulture);
            }
        }

        internal static string ConnectionWizardSelectneighborNodeContent
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardSelectneighborNodeContent", resourceCulture);
            }
        }

        internal static string ConnectionWizardSelectNodeContent
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardSelectNodeContent", resourceCulture);
            }
        }

        internal static string ConnectionWizardSelectNodeTooltip
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardSelectNodeTooltip", resourceCulture);
            }
        }

        internal static string ConnectionWizardSelectProtectionLinkTooltip
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardSelectProtectionLinkTooltip", resourceCulture);
            }
        }

        internal static string ConnectionWizardSelectProtectionMode
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardSelectProtectionMode", resourceCulture);
            }
        }

        internal static string ConnectionWizardSelectprotectNodeContent
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardSelectprotectNodeContent", resourceCulture);
            }
        }

        internal static string ConnectionWizardTooltipIsProtectionPath
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardTooltipIsProtectionPath", resourceCulture);
            }
        }

        internal static string ConnectionWizardTooltipProtectionPath
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardTooltipProtectionPath", resourceCulture);
            }
        }

        internal static string ConnectionWizardTooltipRingPriority
        {
            get
            {
                return ResourceManager.GetString("ConnectionWizardTooltipRingPriority", resourceCulture);
            }
        }

        internal static string ContentNextError
        {
            get
            {
                return ResourceManager.GetString("ContentNextError", resourceCulture);
            }
        }

        internal static string ContentPrevError
        {
            get
            {
                return ResourceManager.GetString("ContentPrevError", resourceCulture);
            }
        }

        internal static string ContentSetAllToLan
        {
            get
            {
                return ResourceManager.GetString("ContentSetAllToLan", resourceCulture);
            }
        }

        internal static string CutLinkInsertLinkWizardInfoBodyText1
        {
            get
            {
                return ResourceManager.GetString("CutLinkInsertLinkWizardInfoBodyText1", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap CutLinkInsertNode_Info
        {
            get
            {
                object obj = ResourceManager.GetObject("CutLinkInsertNode_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string CutLinkInsertNodeWizard
        {
            get
            {
                return ResourceManager.GetString("CutLinkInsertNodeWizard", resourceCulture);
            }
        }

        internal static string CutLinkInsertNodeWizardInvalidateTunnelMeasurement
        {
            get
            {
                return ResourceManager.GetString("CutLinkInsertNodeWizardInvalidateTunnelMeasurement", resourceCulture);
            }
        }

        internal static string CutLinkInsertNodeWizardLabelCutLink
        {
            get
            {
                return ResourceManager.GetString("CutLinkInsertNodeWizardLabelCutLink", resourceCulture);
            }
        }

        internal static string CutLinkInsertNodeWizardLabelInsertNode
        {
            get
            {
                return ResourceManager.GetString("CutLinkInsertNodeWizardLabelInsertNode", resourceCulture);
            }
        }

        internal static string CutLinkInsertNodeWizardLabelModifyNode
        {
            get
            {
                return ResourceManager.GetString("CutLinkInsertNodeWizardLabelModifyNode", resourceCulture);
            }
        }

        internal static string Delete
        {
            get
            {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        internal static string DelimiterLineTerminationCharacter
        {
            get
            {
                return ResourceManager.GetString("DelimiterLineTerminationCharacter", resourceCulture);
            }
        }

        internal static string DelimiterTimeout
        {
            get
            {
                return ResourceManager.GetString("DelimiterTimeout", resourceCulture);
            }
        }

        internal static string DhcpExcludeRanges
        {
            get
            {
                return ResourceManager.GetString("DhcpExcludeRanges", resourceCulture);
            }
        }

        internal static string DhcpNetbiosTypeBNode
        {
            get
            {
                return ResourceManager.GetString("DhcpNetbiosTypeBNode", resourceCulture);
            }
        }

        internal static string DhcpNetbiosTypeHNode
        {
            get
            {
                return ResourceManager.GetString("DhcpNetbiosTypeHNode", resourceCulture);
            }
        }

        internal static string DhcpNetbiosTypeMNode
        {
            get
            {
                return ResourceManager.GetString("DhcpNetbiosTypeMNode", resourceCulture);
            }
        }

        internal static string DhcpNetbiosTypeNone
        {
            get
            {
                return ResourceManager.GetString("DhcpNetbiosTypeNone", resourceCulture);
            }
        }

        internal static string DhcpNetbiosTypePNode
        {
            get
            {
                return ResourceManager.GetString("DhcpNetbiosTypePNode", resourceCulture);
            }
        }

        internal static string DhcpOptions
        {
            get
            {
                return ResourceManager.GetString("DhcpOptions", resourceCulture);
            }
        }

        internal static string DhcpOptionTypeascii
        {
            get
            {
                return ResourceManager.GetString("DhcpOptionTypeascii", resourceCulture);
            }
        }

        internal static string DhcpOptionTypehex
        {
            get
            {
                return ResourceManager.GetString("DhcpOptionTypehex", resourceCulture);
            }
        }

        internal static string DhcpOptionTypeip
        {
            get
            {
                return ResourceManager.GetString("DhcpOptionTypeip", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap DHCPRelay_Info
        {
            get
            {
                object obj = ResourceManager.GetObject("DHCPRelay_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string DHCPRelayAddButton
        {
            get
            {
                return ResourceManager.GetString("DHCPRelayAddButton", resourceCulture);
            }
        }

        internal static string DHCPRelayDHCPServers
        {
            get
            {
                return ResourceManager.GetString("DHCPRelayDHCPServers", resourceCulture);
            }
        }

        internal static string DHCPRelayInformationOption
        {
            get
            {
                return ResourceManager.GetString("DHCPRelayInformationOption", resourceCulture);
            }
        }

        internal static string DHCPRelayIPAddressLabel
        {
            get
            {
                return ResourceManager.GetString("DHCPRelayIPAddressLabel", resourceCulture);
            }
        }

        internal static string DHCPRelayReforwardPolicyColumnHeader
        {
            get
            {
                return ResourceManager.GetString("DHCPRelayReforwardPolicyColumnHeader", resourceCulture);
            }
        }

        internal static string DHCPRelayReforwardPolicyLabel
        {
            get
            {
                return ResourceManager.GetString("DHCPRelayReforwardPolicyLabel", resourceCulture);
            }
        }

        internal static string DHCPRelayRemoveButton
        {
            get
            {
                return ResourceManager.GetString("DHCPRelayRemoveButton", resourceCulture);
            }
        }

        internal static string DHCPRelaySelectedVRF
        {
            get
            {
                return ResourceManager.GetString("DHCPRelaySelectedVRF", resourceCulture);
            }
        }

        internal static string DHCPRelayServerIP
        {
            get
            {
                return ResourceManager.GetString("DHCPRelayServerIP", resourceCulture);
            }
        }

        internal static string DHCPRelayWizardInfoPageText1
        {
            get
            {
                return ResourceManager.GetString("DHCPRelayWizardInfoPageText1", resourceCulture);
            }
        }

        internal static string DHCPRelayWizardInfoPageTitle
        {
            get
            {
                return ResourceManager.GetString("DHCPRelayWizardInfoPageTitle", resourceCulture);
            }
        }

        internal static string DhcpSaveDhcpPoolCaption
        {
            get
            {
                return ResourceManager.GetString("DhcpSaveDhcpPoolCaption", resourceCulture);
            }
        }

        internal static string DhcpSaveDhcpPoolText
        {
            get
            {
                return ResourceManager.GetString("DhcpSaveDhcpPoolText", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap DHCPServer_Info
        {
            get
            {
                object obj = ResourceManager.GetObject("DHCPServer_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string DHCPServerPools
        {
            get
            {
                return ResourceManager.GetString("DHCPServerPools", resourceCulture);
            }
        }
    }
}
