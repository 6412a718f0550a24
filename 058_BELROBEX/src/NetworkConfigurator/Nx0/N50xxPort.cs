#region Using Directives

using System;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.MACACL;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.STP;
using BELROBEX.NetworkConfigurator.VRF;
using System.Windows;


#endregion

namespace BELROBEX.NetworkConfigurator.Nx0
{
    /// <summary>
    /// Base for ports whose node is an Nx0xx; features needing hardware numbers or leave mode
    /// depend on that node type.
    /// </summary>
    public abstract class N50xxPort : NCPort, IRstpPort, IVLanConnectedPort, BELROBEX.NetworkConfigurator.IGMPSnooping.IIGMPSnoopingPort, BELROBEX.NetworkConfigurator.MACACL.IMACACLPort, BELROBEX.NetworkConfigurator.VRF.IVrfPort
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nc"></param>
        /// <param name="networkElementData"></param>
        /// <param name="parent"></param>
        public N50xxPort(BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator nc, NetworkElementData networkElementData, INetworkElement parent)
            : base(nc, networkElementData, parent)
        {
        }
        /// <summary>
        /// Returns null when the node is not an Nx0xx, so callers must check before using the
        /// scenario. The node receives the hardware port number, not the logical PortNumber.
        /// </summary>
        public Scenario AddLeaveMode(int value, bool addrow)
        {
            Nx0xx node = this.Node as Nx0xx;
            if (node != null)
            {
                return node.AddLeaveMode(value, this.HardwarePortNumber, addrow);
            }
            return null;
        }
        #region IgmpSnooping

        /// <summary>
        /// Scenario added during the Load/Unload process of the IGmp Snooping feature
        /// In this instance the product needs specifying the right port
        /// </summary>
        /// <returns></returns>
        public Scenario GetIgmpSnoopingLoadScenario(BELROBEX.NetworkConfigurator.IGMPSnooping.IgmpSnoopingLoadHelper loadHelper)
        {
            // The load scenario depends only on this port's Address, not on the helper's state,
            // and is built the same way as the unload scenario.
            return new Scenario(this.Address, true);
          
        }
        /// <summary>
        /// Scenario added during the Load/Unload process of the IGmp Snooping feature
        /// In this instance the product needs specifying the right port
        /// </summary>
        /// <returns></returns>
        public Scenario GetIgmpSnoopingUnloadScenario(BELROBEX.NetworkConfigurator.IGMPSnooping.IgmpSnoopingLoadHelper loadHelper)
        {
            // Built identically to the load scenario, so a change to one should be mirrored in the
            // other.
            return new Scenario(this.Address, true);
          
        }

        #endregion

        #region Overridden
        /// <summary>
        /// Returns -1 when the owning node is not an Nx0xx; otherwise the node maps the logical
        /// PortNumber to its hardware number, so callers must treat -1 as "no hardware port".
        /// </summary>
        protected override int InternalGetHardwarePortNumber
        {
            get
            {
                Nx0xx nx = this.Node as Nx0xx;
                		int num = -1;
                if (nx != null)
                {
                    num = nx.GetHardwarePortNumber(this.PortNumber);
                }		
                return num;
            }
        }
        /// <summary>
        /// Maximum number of MAC addresses
        /// </summary>
        /// <returns>0</returns>
        public int GetMaxNumberOfMACAddresses()
        {
            // Not virtual, so every N50xx port reports 0 and derived port types cannot change it.
            return 0;
        }



        #endregion

        /// <summary>
        /// Virtual default; derived ports override this to keep themselves out of MAC access lists.
        /// </summary>
        public virtual Boolean CanAddToMacAcl
        {
            get
            {
                return true;
            }
        }
        #region IVLanConnectedPort Members

        /// <summary>
        /// Determines if the port can be an edge port in the VirtualLan
        /// </summary>
        public virtual bool IsVirtualLanEndPort
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region IMACACLPort Members
        /// <summary>
        ///overriden by default
        /// </summary>
        /// <returns>true</returns>
        public virtual bool IsDestinationPort()
        {
            return true;
        }
        /// <summary>
        /// overriden by default
        /// </summary>
        /// <returns>true</returns>
        public virtual bool IsSourcePort()
        {
            return true;
        }
        #endregion
    }
}
