using BELROBEX.Common;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using yWorks.yFiles.UI.Drawing;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Display tag for a diagram node. The border state follows the first kind of use (connection,
    /// service or protocol) added while the node is normal; later kinds only raise their own
    /// counter.
    /// </summary>
    public class NetworkNodeTag : DefaultElementTag
    {
        /// <summary>
        /// Each counter counts adds minus removes of its kind and never drops below zero.
        /// </summary>
        private int connectionCounter;
        private int serviceCounter;

        /// <summary>
        /// Plus Zustand
        /// </summary>
        private int protocolCounter;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="nodeStyle">Darstellung des Elements</param>
        /// <param name="nodeStatus">Allgemeiner Zustand (Normal, Verbindung, Dienst) des Elements</param>
        public NetworkNodeTag(IDefaultNodeStyle nodeStyle, bool nodeEnabled = true, bool showElementStatus = false, EnumNodeStatus nodeStatus = EnumNodeStatus.eNormal)
            : base(nodeStyle)
        {
            // The initial border state is taken as given. The counters start at zero, so a
            // non-normal start state is only reset by a remove when its counter is already zero.
            NodeBorderStatus = nodeStatus;
            this.NodeEnabledStatus = nodeEnabled;
            ShowElementStatus = showElementStatus;
            // Both dictionaries start empty so callers can add entries without a null check; a
            // copy made by GetCopy gets new, empty ones.
            this.LsrPointsTest = new Dictionary<LspNodePair, EdgeRenderInfo>();
            this.LsrPointsFollowMeTest = new Dictionary<LspNodePair, EdgeRenderInfo>();
        }

        /// <summary>
        /// Allgemeiner Zustand (Normal, Verbindung, Dienst) des Elements
        /// </summary>
        public EnumNodeStatus NodeBorderStatus { get; set; }

        public bool NodeRePlaceInServiceLayer { get; set; }

        /// <summary>
        /// Testing FollowMe und Forward/BackwardTest
        /// </summary>
        public Dictionary<LspNodePair, EdgeRenderInfo> LsrPointsTest { get; set; }

        public Dictionary<LspNodePair, EdgeRenderInfo> LsrPointsFollowMeTest { get; set; }

        /// <summary>
        /// Zustände des Elements
        /// </summary>
        public enum EnumNodeStatus
        {
            eNormal = 0,
            eDevice = 1,
            eConnection = 2,
            eService = 3,

            /// <summary>
            /// Plus Zustand
            /// </summary>
            eProtocol = 4
        }

        /// <summary>
        /// Zurücksetzen des Elements als Platzhalter für einen Verbindungspfad im Dienst
        /// </summary>
        public void AsFootprint()
        {
            // The protocol counter is not reset here, so protocol adds from before still count
            // toward a later RemoveProtocol.
            DisableElement();
            connectionCounter = 0;
            serviceCounter = 0;
            // The border goes back to normal even if protocol visualisations are still counted.
            NodeBorderStatus = EnumNodeStatus.eNormal;
        }

        /// <summary>
        /// Hinzufügen einer Verbindung
        /// </summary>
        public void AddConnection()
        {
            connectionCounter++;
            // The border only changes from normal, so a node already showing a service or protocol
            // keeps that border while connections are added.
            if (NodeBorderStatus == EnumNodeStatus.eNormal)
            {
                NodeBorderStatus = EnumNodeStatus.eConnection;
            }
        }

        /// <summary>
        /// Entfernen einer Verbindung
        /// </summary>
        public void RemoveConnection()
        {
            // Extra removes are ignored, so the counter cannot go negative.
            if (connectionCounter > 0)
            {
                connectionCounter--;
            }
            // The border only returns to normal when it was set by a connection and no connection
            // is left. A border set by another kind is left alone.
            if (NodeBorderStatus == EnumNodeStatus.eConnection && connectionCounter == 0)
            {
                NodeBorderStatus = EnumNodeStatus.eNormal;
            }
        }

        /// <summary>
        /// Hinzufügen eines Dienstes
        /// </summary>
        public void AddService()
        {
            serviceCounter++;
            if (NodeBorderStatus == EnumNodeStatus.eNormal)
            {
                NodeBorderStatus = EnumNodeStatus.eService;
            }
        }

        /// <summary>
        /// Entfernen eines Dienstes
        /// </summary>
        public void RemoveService()
        {
            if (serviceCounter > 0)
            {
                serviceCounter--;
            }
            // With two services and one extra remove, the counter goes 2, 1, 0, 0 and the border
            // turns normal on the second remove.
            if (NodeBorderStatus == EnumNodeStatus.eService && serviceCounter == 0)
            {
                NodeBorderStatus = EnumNodeStatus.eNormal;
            }
        }

        /// <summary>
        /// Hinzufügen von Protokoll-Visualisierung
        /// </summary>
        public void AddProtocol()
        {
            protocolCounter++;
            if (NodeBorderStatus == EnumNodeStatus.eNormal)
            {
                NodeBorderStatus = EnumNodeStatus.eProtocol;
            }
        }

        /// <summary>
        /// Entfernen von Protokoll-Visualisierung
        /// </summary>
        public void RemoveProtocol()
        {
            if (protocolCounter > 0)
            {
                protocolCounter--;
            }
            // Same rule as for connections: only a protocol border is cleared, and only at a count
            // of zero.
            if (NodeBorderStatus == EnumNodeStatus.eProtocol && protocolCounter == 0)
            {
                NodeBorderStatus = EnumNodeStatus.eNormal;
            }
        }

        /// <summary>
        /// Create a Copy with new Element
        /// </summary>
        /// <param name="element">Element as New Base</param>
        /// <returns>new TypeTag</returns>
        public override DefaultElementTag GetCopy(IElement element)
        {
            // The copy keeps style, enabled flag, status display and border state, but not the
            // counters or the LSP dictionaries, so it starts with zero uses.
            return new NetworkNodeTag(this.DefaultNodeStyle, this.NodeEnabledStatus, ShowElementStatus, this.NodeBorderStatus) { ItsElement = element };
        }
    }

    /// <summary>
    /// Tag für Ports und Slot (Plus neu: (jetzt auch) für Karten)
    /// </summary>
    public class PortAsNodeTag : NetworkNodeTag
    {
        public Brush BackgroundColor
        {
            get;
            set;
        }

        public string ExtraInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Ports and cards never show the element status, because false is passed to the base.
        /// </summary>
        public PortAsNodeTag(IDefaultNodeStyle nodeStyle, bool nodeEnabled, EnumNodeStatus nodeStatus = EnumNodeStatus.eNormal)
            : base(nodeStyle, nodeEnabled, false, nodeStatus)
        {
            BackgroundColor = MyBrushes.ServiceLayerBrush();
            ExtraInfo = string.Empty;
        }

        protected override string GetToolTipText()
        {
            // Without an element there is no text to show, so an empty tooltip is returned.
            if (ItsElement == null) { return string.Empty; }
            return ItsElement.GetToolTipText();
        }
    }

    /// <summary>
    /// Tag für Karten (Vorerst von PortAsNodeTag geerbt; für spätere Entwicklung freigehalten?)
    /// Unterscheidung, ob Controller oder ExtensionCard.
    /// </summary>
    public class CardAsNodeTag : PortAsNodeTag
    {
        /// <summary>
        /// property to identify whether its extension or Controller card.
        /// </summary>
        public bool ExtensionCard
        {
            get;
            set;
        }

        public CardAsNodeTag(IDefaultNodeStyle nodeStyle, bool nodeEnabled, EnumNodeStatus nodeStatus = EnumNodeStatus.eNormal)
            : base(nodeStyle, nodeEnabled, nodeStatus)
        {
            // The white background replaces the service layer brush set by the base constructor.
            BackgroundColor = Brushes.White;
            ExtraInfo = string.Empty;
        }
    }

    public class GroupPortsTag : ModelItemTag
    {
        public bool IsExpanded { get; set; }
        
        public override bool ShowToolTip
        {
            get
            {
                return false;
            }
        }
    }
    public class HierarchyNodeTag : ModelItemTag
    {
        public IElement ItsLink { get; set; }
        /// <summary>
        /// ToNode is another name for ItsElement; setting one sets the other.
        /// </summary>
        public IElement ToNode { get { return this.ItsElement; } set { this.ItsElement = value; } }
        public HierarchyNodeTag()
        {
            ItsName = "HierarchyNode";

        }

    }

    /// <summary>
    /// Tag für Dcn nodes
    /// </summary>
    public class DcnNodeTag : NetworkNodeTag
    {
        public string DcnEntryPointName { get; set; }

        public DcnNodeTag(IDefaultNodeStyle nodeStyle, bool nodeEnabled, EnumNodeStatus nodeStatus)
            : base(nodeStyle, nodeEnabled, false, nodeStatus)
        {
            this.DcnEntryPointName = string.Empty;
        }

        /// <summary>
        /// Create a Copy with new Element
        /// </summary>
        /// <param name="element">Element as New Base</param>
        /// <returns>new TypeTag</returns>
        public override DefaultElementTag GetCopy(IElement element)
        {
            // The copy keeps the border state but not DcnEntryPointName, which starts empty again.
            return new DcnNodeTag(this.DefaultNodeStyle, this.NodeEnabledStatus, this.NodeBorderStatus) { ItsElement = element };
        }

        public override bool ShowToolTip
        {
            get { return false; }
        }
    }

    public class DefaultPortTag : ModelItemTag
    {
        /// <summary>
        /// Initial creation of a DefaultPortTag
        /// </summary>
        /// <param name="portStyle">Port Style for this defaultPort</param>
        public DefaultPortTag(IPortStyle portStyle)
        {
            DefaultPortStyle = portStyle;
        }

        /// <summary>
        /// Type Style for this type
        /// </summary>
        public IPortStyle DefaultPortStyle
        {
            get;
            set;
        }
        
        /// <summary>
        /// Crop edge to end at port boundary instead
        /// of extending to node boundary.
        /// </summary>
        public bool CropEdgeOnPort
        {
            get;
            set;
        }

        /// <summary>
        /// Create a Copy with new Element
        /// </summary>
        /// <param name="element">Element as New Base</param>
        /// <returns>new TypeTag</returns>
        public virtual DefaultPortTag GetCopy(IElement element)
        {
            return new DefaultPortTag(DefaultPortStyle)
            {
                ItsElement = element,
                ItsName = element.ElementAddress.ToString()
            };
        }
    }

    public class ProtocolPortTag : ModelItemTag
    {
        /// <summary>
        /// The default is None, which no switch branch handles, so IExtraVisual stays null until a
        /// visual is set.
        /// </summary>
        public ProtocolPortTag(EnumExtraVisual extraVisual = ProtocolPortTag.EnumExtraVisual.None)
        {
            SetExtraVisual(extraVisual);
            OnlyOneChar = string.Empty;
            PortEnabled = false;
        }

        public enum EnumExtraVisual
        {
            None = 0,
            CheckSign = 1,
            GreenPlus = 2,
            Orange = 3,
            Red = 4,
            Green = 5,
            Cross = 6,
            RedWithCross = 7,
            Region = 8
        }

        public EnumExtraVisual EExtraVisual { get; set; }
        public IExtraVisual IExtraVisual { get; private set; }
        public string OnlyOneChar { get; set; }
        public bool PortEnabled { get; set; }

        public void SetExtraVisual(EnumExtraVisual extraVisual)
        {
            EExtraVisual = extraVisual;
            // None has no case here. Switching back to None this way keeps the previous
            // IExtraVisual object in place.
            switch (extraVisual)
            {
                case ProtocolPortTag.EnumExtraVisual.CheckSign:
                    IExtraVisual = MyExtraVisuals.CheckSign();
                    break;

                case EnumExtraVisual.GreenPlus:
                    IExtraVisual = MyExtraVisuals.GreenPlus();
                    break;

                case ProtocolPortTag.EnumExtraVisual.Orange:
                    IExtraVisual = MyExtraVisuals.OrangeVisual();
                    break;
                case ProtocolPortTag.EnumExtraVisual.Red:
                    IExtraVisual = MyExtraVisuals.RedVisual();
                    break;
                case ProtocolPortTag.EnumExtraVisual.Green:
                    IExtraVisual = MyExtraVisuals.GreenVisual();
                    break;
                case ProtocolPortTag.EnumExtraVisual.Region:
                    IExtraVisual = MyExtraVisuals.Region();
                    break;
                case ProtocolPortTag.EnumExtraVisual.Cross:
                    IExtraVisual = MyExtraVisuals.Cross();
                    break;
                case ProtocolPortTag.EnumExtraVisual.RedWithCross:
                    IExtraVisual = MyExtraVisuals.RedWithVisual();
                    break;
            }
        }

        public void ClearExtraVisual()
        {
            // Only the enum is reset, and IExtraVisual keeps the last visual, so readers must
            // check EExtraVisual first.
            EExtraVisual = EnumExtraVisual.None;
        }
    }
}
