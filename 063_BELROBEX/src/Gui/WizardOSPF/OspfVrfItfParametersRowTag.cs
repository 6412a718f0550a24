/*
 * Binds one OSPF interface row of a VRF grid to its VrfInterfaceDetail and copies every accepted
 * edit into the IOSPFDataHandler, keyed by the parent VRF address and the element's own address.
 * Each setter checks for a real change, writes the detail object, passes the stored value to the
 * handler and raises a property-changed event for the bound view. Timer setters refuse changes
 * while the interface is passive, and switching to passive first restores fixed timer values. The
 * authentication type is held as a translated display string that decides which of the two key
 * fields is active and which one is cleared.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.Gui.VRF;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Row tag whose parent element is a VRF and whose element is a port or VLAN interface of it;
    /// both addresses go into every handler call.
    /// </summary>
    public class OspfVrfItfParametersRowTag : ElementRowTag
    {
        #region Properties
        /// <summary>
        /// Every getter reads straight from this object, so the row shows whatever the detail holds
        /// rather than a copy.
        /// </summary>
        public VrfInterfaceDetail VrfItfDetail { get; set; }
        /// <summary>
        /// Receives each accepted edit and also supplies AvailableVRFs for building the display
        /// name.
        /// </summary>
        public IOSPFDataHandler WizDataHandler { get; set; } 

        public int OspfRetransmitInterval
        {
            get
            {
                return VrfItfDetail.RetransmitInterval;
            }
            set
            {
                // A row without a parent VRF cannot address the handler, so the edit is dropped
                // and no event is raised.
                if (ItsParentElement == null)
                    return;

                // Passive interfaces keep fixed timers; OspfPassiveInterface sets them before
                // turning passive, because after that this guard rejects every change.
                if (OspfPassiveInterface == true)
                    return;

                if (OspfRetransmitInterval != value)
                {
                    VrfItfDetail.RetransmitInterval = value;
                    // The handler receives the value just stored, read back through the getter.
                    WizDataHandler.SetInterfaceRetransmitInterval(ItsParentElement.ElementAddress, ItsElement.ElementAddress, OspfRetransmitInterval);
                    OnPropertyChanged("OspfRetransmitInterval");
                }
            }
        }

        public int OspfTransmitDelay
        {
            get
            {
                return VrfItfDetail.TransmitDelay;
            }
            set
            {
                if (ItsParentElement == null)
                    return;

                // Same passive guard as the retransmit interval; priority and cost below have no
                // such guard and stay editable while passive.
                if (OspfPassiveInterface == true)
                    return;

                if (OspfTransmitDelay != value)
                {
                    VrfItfDetail.TransmitDelay = value;
                    WizDataHandler.SetInterfaceTransmitDelay(ItsParentElement.ElementAddress, ItsElement.ElementAddress, OspfTransmitDelay);
                    OnPropertyChanged("OspfTransmitDelay");
                }
            }
        }

        public int OspfHelloInterval
        {
            get
            {
                return VrfItfDetail.HelloInterval;
            }
            set
            {
                if (ItsParentElement == null)
                    return;

                if (OspfPassiveInterface == true)
                    return;

                if (OspfHelloInterval != value)
                {
                    VrfItfDetail.HelloInterval = value;
                    WizDataHandler.SetInterfaceHelloInterval(ItsParentElement.ElementAddress, ItsElement.ElementAddress, OspfHelloInterval);
                    OnPropertyChanged("OspfHelloInterval");
                }
            }
        }

        public int OspfDeadInterval
        {
            get
            {
                return VrfItfDetail.DeadInterval;
            }
            set
            {
                if (ItsParentElement == null)
                    return;

                if (OspfPassiveInterface == true)
                    return;

                if (OspfDeadInterval != value)
                {
                    VrfItfDetail.DeadInterval = value;
                    WizDataHandler.SetInterfaceDeadInterval(ItsParentElement.ElementAddress, ItsElement.ElementAddress, OspfDeadInterval);
                    OnPropertyChanged("OspfDeadInterval");
                }
            }
        }

        public int OspfPriority
        {
            get
            {
                return VrfItfDetail.Priority;
            }
            set
            {
                if (ItsParentElement == null)
                    return;

                if (OspfPriority != value)
                {
                    VrfItfDetail.Priority = value;
                    WizDataHandler.SetInterfacePriority(ItsParentElement.ElementAddress, ItsElement.ElementAddress, OspfPriority);
                    OnPropertyChanged("OspfPriority");
                }
            }
        }

        public int OspfCost
        {
            get
            {
                return VrfItfDetail.Cost;
            }
            set
            {
                if (ItsParentElement == null)
                    return;

                if (OspfCost != value)
                {
                    VrfItfDetail.Cost = value;
                    WizDataHandler.SetInterfaceCost(ItsParentElement.ElementAddress, ItsElement.ElementAddress, OspfCost);
                    OnPropertyChanged("OspfCost");
                }
            }
        }

        /// <summary>
        /// Built anew on each access from translated texts, and the selected type is stored as one
        /// of these texts, not as the enum, so every comparison below is against the current
        /// translation.
        /// </summary>
        public static Dictionary<AuthField, string> AuthFieldTypeItemsDict
        {
            get
            {
                return new Dictionary<AuthField, string>
                {
                    {AuthField.None, GuiTranslation.Translate("None")},
                    {AuthField.AuthText, GuiTranslation.Translate("Auth Text")},
                    {AuthField.MessageDigest, GuiTranslation.Translate("Message Digest")}
                };
            }
        }

        /// <summary>
        /// Item source for the authentication-type choice, built from the translated texts.
        /// </summary>
        public static List<string> AuthenticationTypeItemsList { get { return AuthFieldTypeItemsDict.Values.ToList(); } }

        /// <summary>
        /// Starts empty, which OspfAuthenticationFieldEnabled treats like None until the
        /// constructor or the view picks a type.
        /// </summary>
        private string ospfSelectedOspfAuthenticationTypeString = string.Empty;
        public string OspfSelectedOspfAuthenticationTypeString
        {
            get
            {
                return ospfSelectedOspfAuthenticationTypeString;
            }
            set
            {
                if (ItsParentElement == null)
                    return;

                if (OspfSelectedOspfAuthenticationTypeString != value)
                {
                    ospfSelectedOspfAuthenticationTypeString = value;
                    // None: both keys are cleared in the handler and in the detail, and
                    // authentication is switched off.
                    if (OspfSelectedOspfAuthenticationTypeString == AuthFieldTypeItemsDict[AuthField.None])
                    {
                        WizDataHandler.SetInterfaceAuthenticationKey(ItsParentElement.ElementAddress, ItsElement.ElementAddress, string.Empty);
                        WizDataHandler.SetInterfaceMessageDigestKey(ItsParentElement.ElementAddress, ItsElement.ElementAddress, string.Empty);
                        VrfItfDetail.AuthenticationKey = string.Empty;
                        VrfItfDetail.MessageDigestKey = string.Empty;
                        VrfItfDetail.Authentication = false;
                    }
                    else if (OspfSelectedOspfAuthenticationTypeString == AuthFieldTypeItemsDict[AuthField.AuthText])
                    {
                        // Auth Text: the stored plain key is sent again and the digest key is
                        // cleared, so after this setter at most one of the two keys is non-empty.
                        WizDataHandler.SetInterfaceAuthenticationKey(ItsParentElement.ElementAddress, ItsElement.ElementAddress, VrfItfDetail.AuthenticationKey);
                        WizDataHandler.SetInterfaceMessageDigestKey(ItsParentElement.ElementAddress, ItsElement.ElementAddress, string.Empty);
                        VrfItfDetail.MessageDigestKey = string.Empty;
                        VrfItfDetail.Authentication = true;
                    }
                    else
                    {
                        // Any other text, normally Message Digest, keeps the digest key and clears
                        // the plain key.
                        WizDataHandler.SetInterfaceAuthenticationKey(ItsParentElement.ElementAddress, ItsElement.ElementAddress, string.Empty);
                        WizDataHandler.SetInterfaceMessageDigestKey(ItsParentElement.ElementAddress, ItsElement.ElementAddress, VrfItfDetail.MessageDigestKey);
                        VrfItfDetail.AuthenticationKey = string.Empty;
                        VrfItfDetail.Authentication = true;
                    }

                    // The key field's enabled state and its shown key both depend on the type, so
                    // both are refreshed.
                    OnPropertyChanged("OspfAuthenticationFieldEnabled");
                    OnPropertyChanged("OspfAuthenticationField");
                }
            }
        }

        public bool OspfAuthenticationFieldEnabled
        {
            get
            {
                // False for an empty selection as well as for None.
                return !(string.IsNullOrEmpty(OspfSelectedOspfAuthenticationTypeString) || OspfSelectedOspfAuthenticationTypeString == AuthFieldTypeItemsDict[AuthField.None]);
            }
        }

        public string OspfAuthenticationField
        {
            get
            {
                // Shows the plain key or the digest key according to the selected type; with None
                // or no type it shows an empty string.
                if (OspfSelectedOspfAuthenticationTypeString == AuthFieldTypeItemsDict[AuthField.AuthText])
                {
                    return VrfItfDetail.AuthenticationKey;
                }
                else if (OspfSelectedOspfAuthenticationTypeString == AuthFieldTypeItemsDict[AuthField.MessageDigest])
                {
                    return VrfItfDetail.MessageDigestKey;
                }
                return string.Empty;
            }
            set
            {
                // Under None or no type the new value is stored nowhere, yet the event is still
                // raised, so the view re-reads an empty string.
                if (OspfAuthenticationField != value)
                {
                    if (OspfSelectedOspfAuthenticationTypeString == AuthFieldTypeItemsDict[AuthField.AuthText])
                    {
                        WizDataHandler.SetInterfaceAuthenticationKey(ItsParentElement.ElementAddress, ItsElement.ElementAddress, value);
                        VrfItfDetail.AuthenticationKey = value;
                    }
                    else if (OspfSelectedOspfAuthenticationTypeString == AuthFieldTypeItemsDict[AuthField.MessageDigest])
                    {
                        WizDataHandler.SetInterfaceMessageDigestKey(ItsParentElement.ElementAddress, ItsElement.ElementAddress, value);
                        VrfItfDetail.MessageDigestKey = value;
                    }
                    OnPropertyChanged("OspfAuthenticationField");
                }
            }
        }

        public bool OspfPassiveInterface
        {
            get
            {
                return VrfItfDetail.Passive;
            }
            set
            {
                if (ItsParentElement == null)
                    return;

                if (OspfPassiveInterface != value)
                {
                    // Timers are reset before Passive is stored, because each timer setter returns
                    // early once the interface is passive. Example: hello 30 becomes 10 and dead
                    // 120 becomes 40, each sent to the handler; values already equal are skipped.
                    if (value == true)
                    {
                        OspfRetransmitInterval = 5;
                        OspfTransmitDelay = 1;
                        OspfHelloInterval = 10;
                        OspfDeadInterval = 40;
                    }

                    VrfItfDetail.Passive = value;
                    WizDataHandler.SetInterfacePassive(ItsParentElement.ElementAddress, ItsElement.ElementAddress, OspfPassiveInterface);
                    OnPropertyChanged("OspfPassiveInterface");
                }
            }
        }

        /// <summary>
        /// Only Broadcast and PointToPoint have a text; SelectedInterfaceTypeString's getter
        /// expects the detail's type to be one of these two keys, since the indexer has no
        /// fallback.
        /// </summary>
        public static Dictionary<OSPFInterfaceType, string> InterfaceTypeItemsDict
        {
            get
            {
                return new Dictionary<OSPFInterfaceType, string>
                {
                    {OSPFInterfaceType.Broadcast, GuiTranslation.Translate("OspfBroadcast")},
                    {OSPFInterfaceType.PointToPoint, GuiTranslation.Translate("OspfPointToPoint")}
                };
            }
        }

        public static List<string> InterfaceTypeItemsList { get { return InterfaceTypeItemsDict.Values.ToList(); } }

        public string SelectedInterfaceTypeString
        {
            get
            {
                return InterfaceTypeItemsDict[VrfItfDetail.InterfaceType];
            }
            set
            {
                if (value == null) return;
                if (SelectedInterfaceTypeString != value)
                {
                    // Maps the chosen text back to the enum by taking the first entry whose text
                    // contains it; if nothing matches, the enum's default value is used.
                    OSPFInterfaceType selectedEnumValue = (InterfaceTypeItemsDict.FirstOrDefault(x => x.Value != null && x.Value.Contains(value)).Key);
                    WizDataHandler.SetInterfaceType(ItsParentElement.ElementAddress, ItsElement.ElementAddress, selectedEnumValue);
                    VrfItfDetail.InterfaceType = selectedEnumValue;
                    OnPropertyChanged("SelectedInterfaceTypeString");
                }
            }
        }
        #endregion

        /// <summary>
        /// vrfItfDetail may be null here; then the authentication type stays empty and no key is
        /// sent to the handler.
        /// </summary>
        public OspfVrfItfParametersRowTag(IElement itsElement, IElement itsParentElement, VrfInterfaceDetail vrfItfDetail, IOSPFDataHandler wizHandlerData) :
            base(itsElement, itsParentElement, true, false, "", "")
        {
            VrfItfDetail = vrfItfDetail;
            WizDataHandler = wizHandlerData;

            if (vrfItfDetail != null)
            {
                // Set Authentication Type
                if (vrfItfDetail.AuthenticationKey != string.Empty)
                {
                    // A plain key wins when both keys are set: with plain key k1 and digest key
                    // d1, Auth Text is chosen and the setter clears d1. Going through the setter
                    // also pushes both keys to the handler, but only when a parent element is
                    // present.
                    OspfSelectedOspfAuthenticationTypeString = AuthFieldTypeItemsDict[AuthField.AuthText];
                }
                else if (vrfItfDetail.MessageDigestKey != string.Empty)
                {
                    OspfSelectedOspfAuthenticationTypeString = AuthFieldTypeItemsDict[AuthField.MessageDigest];
                }
                else
                {
                    OspfSelectedOspfAuthenticationTypeString = AuthFieldTypeItemsDict[AuthField.None];
                }
            }            

            // Runs after the detail and the handler are assigned, because the display-name lookups
            // need both.
            UpdateElementDisplayName();
        }

        public override void UpdateElementDisplayName()
        {
            // Ports and VLANs are looked up in the parent VRF's lists to append their IP address;
            // First requires a VRF whose address equals the parent's address and throws when there
            // is none.
            if (this.ItsElement.ElementAddress.AddressType == AddressType.PortAddress)
            {
                if (this.VrfItfDetail != null && this.WizDataHandler != null)
                {
                    List<VRFPort> portInfo = this.WizDataHandler.AvailableVRFs.First(v => v.VRFAddress.Equals(this.ItsParentElement.ElementAddress)).RouterPorts.Where(vl => vl.PortAddress.Equals(this.ItsElement.ElementAddress)).ToList();
                    if (portInfo.Count > 0 && portInfo[0] != null)
                    {
                        // Produces the port address followed by its IP address in parentheses.
                        this.ElementDisplayName = this.ItsElement.ElementAddress + " (" + portInfo[0].IPAddress + ")";
                    }
                }
            }
            else if (this.ItsElement.ElementAddress.AddressType == AddressType.ServiceAddress)
            {
                if (this.VrfItfDetail != null && this.WizDataHandler != null)
                {
                    List<VRFVirtualLan> vlanInfo = this.WizDataHandler.AvailableVRFs.First(v => v.VRFAddress.Equals(this.ItsParentElement.ElementAddress)).Vlans.Where(vl => vl.VirtualLanAddress.Equals(this.ItsElement.ElementAddress)).ToList();
                    if (vlanInfo.Count > 0 && vlanInfo[0] != null)
                    {
                        // Same form for a VLAN: its address followed by its IP address in
                        // parentheses.
                        this.ElementDisplayName = vlanInfo[0].VirtualLanAddress + " (" + vlanInfo[0].IPAddress + ")";
                    }
                }
            }
            else if (this.ItsElement.ElementAddress.AddressType == AddressType.PortAddress)
            {
                this.ElementDisplayName = this.ItsElement?.GetElementName() + " (" 
                    + ((this.ItsElement as VirtualRouter).GetDatahandler(false) as IVrfDataHandler).SelectedOwner + ")";
            }
        }

        public override bool CellEnabled
        {
            get
            {
                // Cells are editable only while the interface is not passive.
                return OspfPassiveInterface == false;
            }
        }
    }
}
