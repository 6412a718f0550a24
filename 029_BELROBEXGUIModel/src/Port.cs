namespace BELROBEX.GUIModel
{
    using System;
    using System.ComponentModel;
    using Common;
    using BELROBEX.GuiRD;
    using BELROBEX.Common.Model;
    using System.Text;

    /// <summary>
    /// Class Port that inherits from NetworkElementGui.
    /// </summary>
    public abstract class Port : NetworkElementGui
    {
        private int portNumber;
        /// <summary>
        /// Sets the number of the port.
        /// </summary>
        public int PortNumber
        {
            get
            {
                return portNumber;
            }
            set
            {
                portNumber = value;
            }
        }

        private bool isLag;
        /// <summary>
        /// Sets the Indication that Port is created from Lag
        /// </summary>
        public bool IsLag
        {
            get
            {
                return isLag;
            }
            set
            {
                isLag = value;
            }
        }

        /// <summary>
        /// Sets the iftableindex of this port
        /// </summary>
        public string IfTableIndex
        {
            get;
            protected set;
        }


        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="networkElementData">Interface wcf network element.</param>
        /// <param name="parent">Interface model system.</param>
        public Port(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
            // The port number comes from the address Number, and HardwarePortNumber uses it by
            // default.
            PortNumber = networkElementData.ElementAddress.Number;
            
            var tmpAddress = networkElementData.ElementAddress.ParentAddress;


            ElementParent = parent as IModelElement;

            // Ports start without an owner; services and connections set these later, and
            // GetUsedPorts reads them.
            Service_parent = null;
            Connection_parent = null;
            ElementType = networkElementData.Type;

            SetExtraContent();
            NdacServerId = EnumNdacServerId.Core;
        }

        /// <summary>
        /// Sets the parent of the port from service.
        /// </summary>
        public ElementGui Service_parent { get; set; }

        #region implements IPort

        /// <summary>
        /// Describes the port.
        /// </summary>
        public bool IsPort { get { return !IsLag; } }

        /// <summary>
        /// Describe the frontend port.
        /// </summary>
        /// <returns>True if it is frontend port.</returns>
        public virtual bool IsFrontEndPort()
        {
            return true;
        }

        /// <summary>
        /// Describes vitual port.
        /// </summary>
        /// <returns>True if it is virtual port.</returns>
        public virtual bool IsVirtualPort()
        {
            return false;
        }

        /// <summary>
        /// Description whether user can select port
        /// </summary>
        /// <returns>True if user can select port</returns>
        public virtual bool IsUserSelectable()
        {
            return true;
        }

        /// <summary>
        /// Describes Loopback Interface port.
        /// </summary>
        /// <returns>True if it is loopback port.</returns>
        public virtual bool IsLoopbackInterface()
        {
            return false;
        }

        /// <summary>
        /// Describes IS_BACKENDORT port.
        /// </summary>
        /// <returns>True if it is backend port.</returns>
        public virtual bool IsBackEndPort()
        {
            return false;
        }
        /// <summary>
        /// Describes wether port supports Qos configuration
        /// </summary>
        /// <returns>True if Qos is configurable at port.</returns>
        public virtual bool QosConfigurable()
        {
            return false;
        }

        /// <summary>
        /// To indicate the port is an L2/L3 port
        /// </summary>
        /// <returns></returns>
        public virtual bool IsL2L3Port()
        {
            return false;
        }

        #endregion

        #region implements ports for connections


        /// <summary>
        /// For child ports in connections
        /// </summary>
        public ElementGui Connection_parent { get; set; }

        #endregion


        /// <summary>
        /// Implement IPort interface
        /// </summary>
        /// <param name="enable"></param>
        public void EnableDisablePort(bool enable)
        {
            ElementEnabled = enable;
        }

        /// <summary>
        /// Disposes the Port
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // call remove children
                    MethodResult result = MethodResult.OK;
                    // On disposal the port removes itself from its service and connection owners
                    // and reports the deletion, so those views drop it.
                    if (Service_parent != null)
                    {
                        Service_parent.RemoveFromChildren(this, ref result);
                        Statics.ItsIModel.NcElementsNotifier.ElementDeleted(Service_parent, this);
                    }
                    if (Connection_parent != null)
                    {
                        Connection_parent.RemoveFromChildren(this, ref result);
                        Statics.ItsIModel.NcElementsNotifier.ElementDeleted(Connection_parent, this);
                    }

                    ClearElementProperties();
                }
                IsDisposed = true;
            }
        }

        public virtual int HardwarePortNumber
        {
            get
            {
                // Subclasses may override this where the hardware numbering differs.
                return PortNumber;  // In general Port Number == HardwarePortNumber
            }
        }

        public virtual bool IsLanPortRequiredForLinkType(string linkType)
        {
            // This throws when linkType is null, and the comparison is case sensitive.
            return linkType.Equals("MonitoredLink");
        }


        public override string GetToolTipText()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(GuiTranslation.Translate("Name") + ": " + this.ElementAddress.Name);
            if (!string.IsNullOrWhiteSpace(this.UserDescription))
            {
                sb.AppendLine(GuiTranslation.Translate("UserDescription") + ": " + this.UserDescription);
            }
            return sb.ToString();
        }

        public class GuiAlarmState : PropertyImplementationGUI<int>
        {
            public override void LoadPropertyBehaviours()
            {
                StateChangeProperty = true;
                GuiPropertyBehaviour textblock = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.TextBox,
                    false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOn, EmPropertyType, null, true, false, 80);
                PropertyBehaviours.Add(textblock);

            }
        }

        public class GuiLinkState : PropertyImplementationGUI<int>
        {
            public override void LoadPropertyBehaviours()
            {
                StateChangeProperty = true;
                GuiPropertyBehaviour textblock = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.TextBox,
                    false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOn, EmPropertyType, null, true, false, 80);
                PropertyBehaviours.Add(textblock);

            }
        }


    }
}
