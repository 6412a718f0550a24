/*
 * Tags attached to diagram edges: each holds the edge style, the source and target tags and LSP
 * info, and the subclasses add a display status. NetworkLinkTag keeps counters for the
 * connections, connection infos, services, protocols and arrow ends that run over one link. Each
 * Add/Remove call updates those counters, sets ReRenderElement and moves EdgeStatus through a
 * small state machine. DisableEdge and AsFootprint put the counters and lists back to empty, and
 * GetCopy rebinds a fresh tag of the same kind to another element. Equality differs by type: the
 * base compares source and target addresses, while the subclasses compare their own element
 * address.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using yWorks.yFiles.UI.Drawing;

namespace BELROBEX.EvveLia
{
    public class DefaultLinkTag : ModelItemTag
    {
        public IEdgeStyle DefaultLinkStyle
        {
            get;
            set;
        }
        /// <summary>
        /// Equals and GetHashCode read SourceTag.ItsElement and TargetTag.ItsElement, so both
        /// endpoint tags and their elements must be set before a tag is compared or hashed.
        /// </summary>
        public ModelItemTag SourceTag
        {
            get; set;
        }
        public ModelItemTag TargetTag
        {
            get; set;
        }
        public LSPInfo LspInfoFollowMe
        {
            get; set;
        }
        /// <summary>
        /// Created empty by the constructor and emptied by DisableEdge and AsFootprint, so the
        /// Clear calls in those resets can rely on a list being present unless a caller assigns
        /// null.
        /// </summary>
        public List<LSPInfo> LspInfoList
        {
            get; set;
        }
        public Connection LinkConnection
        {
            get; set;
        }
        /// <summary>
        /// Turned on only by SetExternalLink and turned off by both resets.
        /// </summary>
        public bool LabelVisible
        {
            get; set;
        }

        /// <summary>
        /// Allg. Konstruktor: Setzt den Darstellungsstil des LinkTag Elements
        /// </summary>
        /// <param name="typeStyle">Darstellung des Links</param>
        public DefaultLinkTag(IEdgeStyle typeStyle)
        {
            DefaultLinkStyle = typeStyle;
            LspInfoList = new List<LSPInfo>();
        }

        /// <summary>
        /// Markierung als Fremd-Link 
        /// </summary>
        public void SetExternalLink()
        {
            LabelVisible = true;
        }

        /// <summary>
        /// Link zurücksetzen
        /// </summary>
        public virtual void DisableEdge()
        {
            // Sets ReRenderElement so the view redraws the edge after the LSP data, FollowElement
            // and the label flag have been cleared.
            ReRenderElement = true;
            LspInfoList.Clear();
            LspInfoFollowMe = null;
            FollowElement = false;
            LabelVisible = false;
        }

        /// <summary>
        /// Create a Copy with new Element
        /// </summary>
        /// <param name="element">Element as New Base</param>
        /// <returns>new TypeTag</returns>
        public virtual DefaultLinkTag GetCopy(IElement element)
        {
            // Only the style and the new element carry over. SourceTag, TargetTag, the LSP data
            // and LabelVisible stay at their defaults on the copy.
            return new DefaultLinkTag(DefaultLinkStyle) { ItsElement = element };
        }

        public override bool Equals(object obj)
        {
            DefaultLinkTag tag = obj as DefaultLinkTag;
            if (tag == null)
            {
                return false;
            }

            // Endpoints are compared in order, so two tags for A→B and B→A are not equal even
            // though their hash codes match.
            if (!this.SourceTag.ItsElement.ElementAddress.Equals(tag.SourceTag.ItsElement.ElementAddress))
            {
                return false;
            }

            if (!this.TargetTag.ItsElement.ElementAddress.Equals(tag.TargetTag.ItsElement.ElementAddress))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // The sum is order-independent, so swapped endpoints land in the same bucket. Int
            // addition wraps rather than throws in the default unchecked context.
            return this.SourceTag.ItsElement.ElementAddress.GetHashCode() + this.TargetTag.ItsElement.ElementAddress.GetHashCode();
        }
    }

    /// <summary>
    /// Link tag with its own EnumEdgeStatus, separate from NetworkLinkTag's. Both constructors
    /// start it disabled, as a footprint, with labels not allowed.
    /// </summary>
    public class DetailLinkTag : DefaultLinkTag
    {
        /// <summary>
        /// Without an argument, the edge is drawn with a detail style built on a white brush.
        /// </summary>
        public DetailLinkTag()
            : base(new MyDetailEdgeStyle(Brushes.White))
        {
            EdgeStatus = EnumEdgeStatus.eDisabled;
            AsFootprint = true;
            LabelAllowed = false;
        }

        public DetailLinkTag(IEdgeStyle edgeStyle)
            : base(edgeStyle)
        {
            EdgeStatus = EnumEdgeStatus.eDisabled;
            AsFootprint = true;
            LabelAllowed = false;
        }

        public enum EnumEdgeDashedStatus { eDisabled = 0, eDashed, eDashedDot, eDot }

        /// <summary>
        /// Zustände des Links
        /// </summary>
        public enum EnumEdgeStatus { eDisabled = 0, eNode, eLink, eConnection, eService }

        public  EnumEdgeStatus EdgeStatus { get; set; }

        public bool AsFootprint
        {
            get;
            set;
        }

        public bool LabelAllowed
        {
            get; set;
        }

        public bool EdgeReversed { get; set; }

        public bool ShowElement { get; set; }

        /// <summary>
        /// Create a Copy with new Element
        /// </summary>
        /// <param name="element">Element as New Base</param>
        /// <returns>new TypeTag</returns>
        public override DefaultLinkTag GetCopy(IElement element)
        {
            // The copy gets the constructor defaults (eDisabled, AsFootprint true, LabelAllowed
            // false, EdgeReversed and ShowElement false) rather than this tag's current values.
            return new DetailLinkTag(DefaultLinkStyle) { ItsElement = element };
        }
     
        public override bool Equals(object obj)
        {
            DetailLinkTag tag = obj as DetailLinkTag;
            if (tag == null)
            {
                return false;
            }
            // Only another DetailLinkTag with the same element address counts as equal. SourceTag
            // and TargetTag play no part here.
            return this.ItsElement.ElementAddress.Equals(tag.ItsElement.ElementAddress);
        }

        public override int GetHashCode()
        {
            return this.ItsElement.ElementAddress.GetHashCode();
        }

        /// <summary>
        /// Detail edges never show a tooltip, whatever the base class would decide.
        /// </summary>
        public override bool ShowToolTip
        {
            get { return false; }
        }
    }

    public class NetworkLinkTag : DefaultLinkTag
    {
        /// <summary>
        /// Zustände des Links
        /// </summary>
        public enum EnumEdgeStatus
        {
            /// <summary>
            /// States with an X prefix are reached when a second item of the same kind is added
            /// while the single-item state is active. Removing down to one item leads back to the
            /// single-item state.
            /// </summary>
            eDisabled = 0,
            eSelectableLink,
            eLink,
            eLinkStatus,
            eConnection,
            eXConnection,
            eService,
            eXService,

            /// <summary>
            /// Plus Zustand
            /// </summary>
            eProtocol,

            /// <summary>
            /// Plus Zustand
            /// </summary>
            eXProtocol,

            eConnectionInfo,
            eRedConnectionInfo,
            eXConnectionInfo,
            eOverrideBrush,
            esubRingbrush
        }

        /// <summary>
        /// Both arrow counters are shared by connections, connection infos, services and protocols.
        /// Each Add call raises them only when its flag is true, and each Remove call lowers them
        /// only when its flag is true and the count is above zero.
        /// </summary>
        private int sourceArrowCounter;
        private int targetArrowCounter;
        /// <summary>
        /// Shared by AddConnection and every ConnectionInfo variant, so a link carrying one plain
        /// connection and one connection info counts 2.
        /// </summary>
        private int connectionCounter;
        private int serviceCounter;

        /// <summary>
        /// Plus Zustand
        /// </summary>
        private int protocolCounter;

        /// <summary>
        /// The status DisableEdge restores. It starts as eDisabled (the enum's zero) and is
        /// assigned only when a subring or override brush is applied from an idle state.
        /// </summary>
        private EnumEdgeStatus initialEdgeStatus;

        /// <summary>
        /// The constructor sets this directly and does not set initialEdgeStatus, so a tag built as
        /// eLink still falls back to eDisabled on DisableEdge unless a subring or brush was applied
        /// first.
        /// </summary>
        public EnumEdgeStatus EdgeStatus
        {
            get;
            set;
        }

        /// <summary>
        /// Picks the idle state the ConnectionInfo removers fall back to when connectionCounter
        /// reaches 0: eSelectableLink if true, eDisabled if false.
        /// </summary>
        public bool CanSelectEdge
        {
            get;
            set;
        }

        /// <summary>
        /// Set by the subring and override-brush paths, and set back to Transparent by AsFootprint
        /// and DisableEdge. The status-based removers leave it as it is.
        /// </summary>
        public Brush EdgeOverrideBrush
        {
            get;
            set;
        }

        /// <summary>
        /// Cleared by RemoveConnectionInfo and DisableEdge. Nothing shown here sets it to true.
        /// </summary>
        public bool IsRingRedundant
        {
            get;
            set;
        }

        public NetworkLinkTag(IEdgeStyle typeStyle, EnumEdgeStatus edgeStatus) : base(typeStyle)
        {
            this.EdgeStatus = edgeStatus;
        }

        /// <summary>
        /// Create a Copy with new Element
        /// </summary>
        /// <param name="element">Element as New Base</param>
        /// <returns>new TypeTag</returns>
        public override DefaultLinkTag GetCopy(IElement element)
        {
            return new NetworkLinkTag(DefaultLinkStyle, this.EdgeStatus) { ItsElement = element };
        }

        /// <summary>
        /// Als Platzhalter fuer Verbindung in Diensten nutzen
        /// </summary>
        public void AsFootprint()
        {
            // Unlike DisableEdge, this forces eDisabled instead of initialEdgeStatus, and leaves
            // FollowElement and IsRingRedundant untouched.
            connectionCounter = 0;
            serviceCounter = 0;
            protocolCounter = 0;
            this.EdgeStatus = EnumEdgeStatus.eDisabled;
            LabelVisible = false;
            sourceArrowCounter = 0;
            targetArrowCounter = 0;
            connectionCounter = 0;
            ReRenderElement = true;
            EdgeOverrideBrush = Brushes.Transparent;
            LspInfoList.Clear();
            LspInfoFollowMe = null;
        }

        /// <summary>
        /// Verbindung hinzufuegen
        /// </summary>
        /// <param name="sourceArrow">Quell-Radiobox</param>
        /// <param name="targetArrow">Ziel-Radiobox</param>
        public void AddConnection(bool sourceArrow, bool targetArrow)
        {
            // Trace: from eDisabled, a first call gives eConnection with count 1 and a second
            // gives eXConnection with count 2. Any other state, such as eService, keeps its status
            // and only the counters move.
            ReRenderElement = true;
            connectionCounter++;
            switch (EdgeStatus)
            {
                case EnumEdgeStatus.eDisabled:
                    this.EdgeStatus = EnumEdgeStatus.eConnection;
                    break;
                case EnumEdgeStatus.eConnection:
                    this.EdgeStatus = EnumEdgeStatus.eXConnection;
                    break;
                default:
                    break;
            }
            if (sourceArrow)
            {
                sourceArrowCounter++;
            }
            if (targetArrow)
            {
                targetArrowCounter++;
            }
        }

        /// <summary>
        /// Verbindung entfernen
        /// </summary>
        /// <param name="sourceArrow">Quell-Radiobox</param>
        /// <param name="targetArrow">Ziel-Radiobox</param>
        public void RemoveConnection(bool sourceArrow, bool targetArrow)
        {
            ReRenderElement = true;
            // The counters are clamped at zero. The caller must pass the same arrow flags it used
            // on the matching Add, or the arrow counts drift from connectionCounter.
            if (connectionCounter > 0)
            {
                connectionCounter--;
            }
            if (sourceArrow && sourceArrowCounter > 0)
            {
                sourceArrowCounter--;
            }
            if (targetArrow && targetArrowCounter > 0)
            {
                targetArrowCounter--;
            }
            // Continuing the trace: eXConnection at count 2, one remove gives count 1 and
            // eConnection, and a second remove gives count 0 and eDisabled.
            switch (this.EdgeStatus)
            {
                case EnumEdgeStatus.eConnection:
                    if (connectionCounter == 0)
                    {
                        this.EdgeStatus = EnumEdgeStatus.eDisabled;
                    }
                    break;
                case EnumEdgeStatus.eXConnection:
                    if (connectionCounter == 1)
                    {
                        this.EdgeStatus = EnumEdgeStatus.eConnection;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fehlt die Quell-Radiobox wird sie ergänzt
        /// </summary>
        /// <returns>true: Quell-Radiobox y/n</returns>
        public bool NoSourceArrow()
        {
            // True unless every counted connection added a source arrow. With 3 connections and 3
            // source arrows it is false; with 3 and 2, or 0 and 0, it is true. Arrows from
            // services or protocols also raise sourceArrowCounter, so 1 connection plus 1 service,
            // each with an arrow, gives 2 against 1 and returns true.
            return sourceArrowCounter == 0 || !(connectionCounter == sourceArrowCounter);
        }

        /// <summary>
        /// Fehlt die Ziel-Radiobox wird sie ergänzt
        /// </summary>
        /// <returns>true: Ziel-Radiobox y/n</returns>
        public bool NoTargetArrow()
        {
            // Same test as NoSourceArrow, using the target-end counter.
            return targetArrowCounter == 0 || !(connectionCounter == targetArrowCounter);
        }

        /// <summary>
        /// Gibt es nur ein Element: true
        /// </summary>
        /// <returns></returns>
        public bool SingleElement()
        {
            // Only connectionCounter is checked, so services and protocols do not count toward the
            // single element.
            return connectionCounter == 1;
        }

        /// <summary>
        /// Verbindung hinzufügen
        /// </summary>
        /// <param name="sourceArrow">Quell-Radiobox</param>
        /// <param name="targetArrow">Ziel-Radiobox</param>
        /// <param name="asSubRing">Subring</param>
        public void AddConnectionInfo(bool sourceArrow, bool targetArrow, bool asSubRing = false)
        {
            ReRenderElement = true;
            connectionCounter++;
            if (sourceArrow)
            {
                sourceArrowCounter++;
            }
            if (targetArrow)
            {
                targetArrowCounter++;
            }
            // The counters are updated before the status switch. The status step does not read
            // them, but the Remove counterparts do.
            SetEdgeStatusAddConnectionInfo(asSubRing);
        }

        /// <summary>
        /// Verbindung entfernen
        /// </summary>
        /// <param name="sourceArrow">Quell-Radiobox</param>
        /// <param name="targetArrow">Ziel-Radiobox</param>
        public void RemoveConnectionInfo(bool sourceArrow, bool targetArrow)
        {
            ReRenderElement = true;
            if (connectionCounter > 0)
            {
                connectionCounter--;
            }
            if (sourceArrow && sourceArrowCounter > 0)
            {
                sourceArrowCounter--;
            }
            if (targetArrow && targetArrowCounter > 0)
            {
                targetArrowCounter--;
            }
            // Runs after the decrement, so the counts it tests are the ones left after this
            // removal.
            SetEdgeStatusRemoveConnectionInfo();
        }

        /// <summary>
        /// Verbindung hinzufügen
        /// </summary>
        /// <param name="sourceArrow">Quell-Radiobox</param>
        /// <param name="targetArrow">Ziel-Radiobox</param>
        public void AddRedConnectionInfo(bool sourceArrow, bool targetArrow)
        {
            ReRenderElement = true;
            connectionCounter++;
            if (sourceArrow)
            {
                sourceArrowCounter++;
            }
            if (targetArrow)
            {
                targetArrowCounter++;
            }
            // From an idle state this gives eRedConnectionInfo. Over an existing plain or red info
            // it gives eXConnectionInfo.
            SetEdgeStatusAddRedConnectionInfo();
        }

        /// <summary>
        /// Verbindung entfernen
        /// </summary>
        /// <param name="sourceArrow">Quell-Radiobox</param>
        /// <param name="targetArrow">Ziel-Radiobox</param>
        public void RemoveRedConnectionInfo(bool sourceArrow, bool targetArrow)
        {
            ReRenderElement = true;
            if (connectionCounter > 0)
            {
                connectionCounter--;
            }
            if (sourceArrow && sourceArrowCounter > 0)
            {
                sourceArrowCounter--;
            }
            if (targetArrow && targetArrowCounter > 0)
            {
                targetArrowCounter--;
            }
            // Same clamped decrements as RemoveConnectionInfo, but IsRingRedundant stays as it is.
            SetEdgeStatusRemoveRedConnectionInfo();
        }
        /// <summary>
        /// overrideBrush is typed Brush, so the Brush overload is always chosen, even when null. A
        /// null brush then behaves like AddConnectionInfo without a subring.
        /// </summary>
        public void AddBrushConnectionInfo(bool sourceArrow, bool targetArrow, Brush overrideBrush = null)
        {
            ReRenderElement = true;
            connectionCounter++;
            if (sourceArrow)
            {
                sourceArrowCounter++;
            }
            if (targetArrow)
            {
                targetArrowCounter++;
            }
            SetEdgeStatusAddConnectionInfo(overrideBrush);
        }

        /// <summary>
        /// Link auf Ausgangszustand zurücksetzen
        /// </summary>
        public override void DisableEdge()
        {
            // The base call clears the LSP data, FollowElement and LabelVisible and sets
            // ReRenderElement before the link counters are zeroed.
            base.DisableEdge();
            sourceArrowCounter = 0;
            targetArrowCounter = 0;
            connectionCounter = 0;
            // Restores the idle status saved before the last subring or override brush was
            // applied. Otherwise this is eDisabled.
            EdgeStatus = initialEdgeStatus;
            EdgeOverrideBrush = Brushes.Transparent;
            IsRingRedundant = false;
        }

        /// <summary>
        /// From any of the three idle states, a subring saves the current state, switches to
        /// esubRingbrush and sets the subring brush; without a subring it goes to eConnectionInfo.
        /// </summary>
        protected virtual void SetEdgeStatusAddConnectionInfo(bool subRing)
        {
            switch (EdgeStatus)
            {
                case EnumEdgeStatus.eDisabled:
                case EnumEdgeStatus.eSelectableLink:
                case EnumEdgeStatus.eLink:
                    if (subRing)
                    {
                        // Inside this case EdgeStatus is always one of the three idle states, so
                        // that state is the one stored for DisableEdge.
                        initialEdgeStatus = EdgeStatus != EnumEdgeStatus.eOverrideBrush ? EdgeStatus : initialEdgeStatus;
                        this.EdgeStatus = EnumEdgeStatus.esubRingbrush;
                        EdgeOverrideBrush = MyBrushes.SubRingBrush();
                    }
                    else
                        EdgeStatus = EnumEdgeStatus.eConnectionInfo;
                    break;
                // In both branches the status stays eConnectionInfo. A subring over an existing
                // info does not switch to the subring brush.
                case EnumEdgeStatus.eConnectionInfo:
                    if (subRing)
                        break;
                    this.EdgeStatus = EnumEdgeStatus.eConnectionInfo;
                    break;
                case EnumEdgeStatus.eRedConnectionInfo:
                    this.EdgeStatus = EnumEdgeStatus.eXConnectionInfo;
                    break;
                // States such as esubRingbrush, eOverrideBrush, eXConnectionInfo or eConnection
                // keep their status, so only the counters change.
                default:
                    break;
            }
        }

        /// <summary>
        /// eXConnectionInfo drops to eConnectionInfo at count 1. Any other state, including
        /// esubRingbrush, falls back to the CanSelectEdge idle state only at count 0.
        /// </summary>
        protected virtual void SetEdgeStatusRemoveConnectionInfo()
        {
            switch (EdgeStatus)
            {
                case EnumEdgeStatus.eXConnectionInfo:
                    if (connectionCounter == 1)
                    {
                        EdgeStatus = EnumEdgeStatus.eConnectionInfo;
                    }
                    break;
                default:
                    if (connectionCounter == 0)
                    {
                        EdgeStatus = CanSelectEdge ? EnumEdgeStatus.eSelectableLink : EnumEdgeStatus.eDisabled;
                    }
                    break;
            }

            // Reset on every removal, whatever the count or status.
            this.IsRingRedundant = false;
        }

        /// <summary>
        /// Unlike the plain path, an existing eConnectionInfo is promoted to eXConnectionInfo, so
        /// mixing plain and red infos shows the combined state.
        /// </summary>
        protected virtual void SetEdgeStatusAddRedConnectionInfo()
        {
            switch (EdgeStatus)
            {
                case EnumEdgeStatus.eDisabled:
                case EnumEdgeStatus.eSelectableLink:
                case EnumEdgeStatus.eLink:
                    this.EdgeStatus = EnumEdgeStatus.eRedConnectionInfo;
                    break;
                case EnumEdgeStatus.eConnectionInfo:
                case EnumEdgeStatus.eRedConnectionInfo:
                    this.EdgeStatus = EnumEdgeStatus.eXConnectionInfo;
                    break;
                default:
                    break;
            }
        }

        protected virtual void SetEdgeStatusRemoveRedConnectionInfo()
        {
            switch (EdgeStatus)
            {
                case EnumEdgeStatus.eXConnectionInfo:
                    if (connectionCounter == 1)
                    {
                        EdgeStatus = EnumEdgeStatus.eConnectionInfo;
                    }
                    break;
                default:
                    if (connectionCounter == 0)
                    {
                        EdgeStatus = CanSelectEdge ? EnumEdgeStatus.eSelectableLink : EnumEdgeStatus.eDisabled;
                    }
                    break;
            }
        }

        /// <summary>
        /// Same shape as the subring overload: from an idle state a non-null brush saves that
        /// state, switches to eOverrideBrush and stores the brush.
        /// </summary>
        protected virtual void SetEdgeStatusAddConnectionInfo(Brush overrideBrush)
        {
            switch (EdgeStatus)
            {
                case EnumEdgeStatus.eDisabled:
                case EnumEdgeStatus.eSelectableLink:
                case EnumEdgeStatus.eLink:
                    if (overrideBrush != null)
                    {
                        initialEdgeStatus = EdgeStatus != EnumEdgeStatus.eOverrideBrush ? EdgeStatus : initialEdgeStatus;
                        this.EdgeStatus = EnumEdgeStatus.eOverrideBrush;
                        EdgeOverrideBrush = overrideBrush;
                    }
                    else
                        this.EdgeStatus = EnumEdgeStatus.eConnectionInfo;
                    break;
                case EnumEdgeStatus.eConnectionInfo:
                    if (overrideBrush != null)
                        break;
                    EdgeStatus = EnumEdgeStatus.eConnectionInfo;
                    break;
                case EnumEdgeStatus.eRedConnectionInfo:
                    this.EdgeStatus = EnumEdgeStatus.eXConnectionInfo;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Dienst hinzufuegen
        /// </summary>
        /// <param name="sourceArrow">Quell-Radiobox</param>
        /// <param name="targetArrow">Ziel-Radiobox</param>
        public void AddService(bool sourceArrow, bool targetArrow)
        {
            // Moves eDisabled to eService and eService to eXService using serviceCounter. Other
            // states, such as eConnection, keep their status.
            ReRenderElement = true;
            serviceCounter++;
            switch (EdgeStatus)
            {
                case EnumEdgeStatus.eDisabled:
                    this.EdgeStatus = EnumEdgeStatus.eService;
                    break;
                case EnumEdgeStatus.eService:
                    this.EdgeStatus = EnumEdgeStatus.eXService;
                    break;
                default:
                    break;
            }
            if (sourceArrow)
            {
                sourceArrowCounter++;
            }
            if (targetArrow)
            {
                targetArrowCounter++;
            }
        }

        /// <summary>
        /// Dienst entfernen
        /// </summary>
        /// <param name="sourceArrow">Quell-Radiobox</param>
        /// <param name="targetArrow">Ziel-Radiobox</param>
        public void RemoveService(bool sourceArrow, bool targetArrow)
        {
            ReRenderElement = true;
            if (serviceCounter > 0)
            {
                serviceCounter--;
            }
            if (sourceArrow && sourceArrowCounter > 0)
            {
                sourceArrowCounter--;
            }
            if (targetArrow && targetArrowCounter > 0)
            {
                targetArrowCounter--;
            }
            // With 2 services in eXService, one removal leaves count 1 and eService, and the next
            // leaves 0 and eDisabled. Disabled is the fallback here, whatever CanSelectEdge says.
            switch (this.EdgeStatus)
            {
                case EnumEdgeStatus.eService:
                    if (serviceCounter == 0)
                    {
                        this.EdgeStatus = EnumEdgeStatus.eDisabled;
                    }
                    break;
                case EnumEdgeStatus.eXService:
                    if (serviceCounter == 1)
                    {
                        this.EdgeStatus = EnumEdgeStatus.eService;
                    }
                    break;
                default:
                    break;
            }
        }
   
        /// <summary>
        /// Plus Methode
        /// </summary>
        /// <param name="sourceArrow"></param>
        /// <param name="targetArrow"></param>
        public void AddProtocol(bool sourceArrow, bool targetArrow)
        {
            // Same scheme as AddService, with protocolCounter and the eProtocol and eXProtocol
            // states.
            ReRenderElement = true;
            protocolCounter++;
            switch (EdgeStatus)
            {
                case EnumEdgeStatus.eDisabled:
                    EdgeStatus = EnumEdgeStatus.eProtocol;
                    break;
                case EnumEdgeStatus.eProtocol:
                    EdgeStatus = EnumEdgeStatus.eXProtocol;
                    break;
                default:
                    break;
            }
            if (sourceArrow)
            {
                sourceArrowCounter++;
            }
            if (targetArrow)
            {
                targetArrowCounter++;
            }
        }

        /// <summary>
        /// Plus Methode
        /// </summary>
        /// <param name="sourceArrow"></param>
        /// <param name="targetArrow"></param>
        public void RemoveProtocol(bool sourceArrow, bool targetArrow)
        {
            ReRenderElement = true;
            if (protocolCounter > 0)
            {
                protocolCounter--;
            }
            if (sourceArrow && sourceArrowCounter > 0)
            {
                sourceArrowCounter--;
            }
            if (targetArrow && targetArrowCounter > 0)
            {
                targetArrowCounter--;
            }

            // eXProtocol falls to eProtocol at count 1, and eProtocol falls to eDisabled at count
            // 0. Other statuses are not touched.
            switch (EdgeStatus)
            {
                case EnumEdgeStatus.eProtocol:
                    if (protocolCounter == 0)
                    {
                        EdgeStatus = EnumEdgeStatus.eDisabled;
                    }
                    break;
                case EnumEdgeStatus.eXProtocol:
                    if (protocolCounter == 1)
                    {
                        EdgeStatus = EnumEdgeStatus.eProtocol;
                    }
                    break;
                default:
                    break;
            }
        }

        public override bool Equals(object obj)
        {
            NetworkLinkTag tag = obj as NetworkLinkTag;
            if (tag == null)
            {
                return false;
            }
            // Equal only to another NetworkLinkTag bound to an element with the same address. The
            // counters and status play no part.
            return this.ItsElement.ElementAddress.Equals(tag.ItsElement.ElementAddress);
        }

        public override int GetHashCode()
        {
            return this.ItsElement.ElementAddress.GetHashCode();
        }
    }
}
