/*
 * Binds the router-level OSPF settings of one VRF row to its VRFDetail and sends every accepted
 * edit to the IOSPFDataHandler under the element's address. Setters compare with the current
 * value, write the detail, call the matching handler method and raise a change event. Turning the
 * ASBR or ABR role off resets the settings tied to that role through the same setters, so the
 * resets also reach the handler. The summary-address and range lists show a translated placeholder
 * entry when they are empty.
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
    /// Row tag with no parent element; every handler call uses only this element's address.
    /// </summary>
    public class OspfVrfParametersRowTag : ElementRowTag
    {
        #region Properties
        public VRFDetail VrfDetail { get; set; }
        public IOSPFDataHandler WizDataHandler { get; set; }

        public string DisplayRouterID
        {
            get
            {
                return VrfDetail.RouterID;
            }
            set
            {
                if (DisplayRouterID != value)
                {
                    VrfDetail.RouterID = value;
                    // The handler receives the value just stored, read back through the getter.
                    WizDataHandler.SetVirtualRouterID(ItsElement.ElementAddress, DisplayRouterID);
                    OnPropertyChanged("DisplayRouterID");
                }
            }
        }

        public bool OspfASBRRouter
        {
            get
            {
                return VrfDetail.ASBRRouter;
            }
            set
            {
                if (OspfASBRRouter != value)
                {
                    VrfDetail.ASBRRouter = value;
                    WizDataHandler.SetVirtualRouterASBRRouter(ItsElement.ElementAddress, OspfASBRRouter);
                    OnPropertyChanged("OspfASBRRouter");
                    // Leaving the ASBR role clears redistribution, default-information and
                    // summaries, and each reset runs through its own setter, so the handler is
                    // updated too.
                    if (VrfDetail.ASBRRouter == false)
                    {
                        OspfRedistributeConnected = false;
                        OspfRedistributeStatic = false;
                        // Setting this to false already zeroes the cost; the explicit zero on the
                        // next line then finds no change and does nothing.
                        OspfDefaultInformationOriginateAlways = false;
                        OspfDefaultInformationOriginateAlwaysCost = 0;
                        // OspfSummaryAddress has no change check, so an empty list is always
                        // pushed to the handler here.
                        OspfSummaryAddress = new List<string>();
                    }
                    // These events fire whether the role was turned on or off, so the view
                    // re-reads the dependent fields in both cases.
                    OnPropertyChanged("OspfRedistributeConnected");
                    OnPropertyChanged("OspfRedistributeStatic");
                    OnPropertyChanged("OspfDefaultInformationOriginateAlways");
                    OnPropertyChanged("OspfSummaryAddress");
                    OnPropertyChanged("OspfDefaultInformationOriginateAlwaysCost");
                }
            }
        }

        public bool OspfASBRRouterEnabled
        {
            // Only enable ASBR routing when Backbone area
            get
            {
                // Compared as text, so the area must be written exactly in this dotted form.
                return (WizDataHandler.AreaNo == "0.0.0.0");
            }
        }

        public bool OspfRedistributeConnected
        {
            get
            {
                return VrfDetail.RedistributeConnected;
            }
            set
            {
                if (OspfRedistributeConnected != value)
                {
                    VrfDetail.RedistributeConnected = value;
                    WizDataHandler.SetVirtualRouterRedistributeConnected(ItsElement.ElementAddress, OspfRedistributeConnected);
                    OnPropertyChanged("OspfRedistributeConnected");
                }
            }
        }

        public bool OspfRedistributeStatic
        {
            get
            {
                return VrfDetail.RedistributeStatic;
            }
            set
            {
                if (OspfRedistributeStatic != value)
                {
                    VrfDetail.RedistributeStatic = value;
                    WizDataHandler.SetVirtualRouterRedistributeStatic(ItsElement.ElementAddress, OspfRedistributeStatic);
                    OnPropertyChanged("OspfRedistributeStatic");
                }
            }
        }

        public bool OspfDefaultInformationOriginateAlways
        {
            get
            {
                return VrfDetail.DefaultInformationOriginateAlways;
            }
            set
            {
                if (OspfDefaultInformationOriginateAlways != value)
                {
                    VrfDetail.DefaultInformationOriginateAlways = value;
                    WizDataHandler.SetVirtualRouterDefaultInformationOriginateAlways(ItsElement.ElementAddress, OspfDefaultInformationOriginateAlways);
                    OnPropertyChanged("OspfDefaultInformationOriginateAlways");
                    // Turning default-information off also zeroes its cost; turning it on leaves
                    // the cost unchanged.
                    if (VrfDetail.DefaultInformationOriginateAlways == false)
                    {
                        OspfDefaultInformationOriginateAlwaysCost = 0;
                    }
                }
            }
        }

        public int OspfDefaultInformationOriginateAlwaysCost
        {
            get
            {
                return VrfDetail.DefaultInformationOriginateAlwaysCost;
            }
            set
            {
                if (OspfDefaultInformationOriginateAlwaysCost != value)
                {
                    VrfDetail.DefaultInformationOriginateAlwaysCost = value;
                    WizDataHandler.SetVirtualRouterDefaultInformationOriginateAlwaysCost(ItsElement.ElementAddress, OspfDefaultInformationOriginateAlwaysCost);
                    OnPropertyChanged("OspfDefaultInformationOriginateAlwaysCost");
                }
            }
        }

        public List<string> OspfSummaryAddress
        {
            get
            {
                // An empty list shows as one translated placeholder entry, created on each read
                // and never stored in VrfDetail; otherwise the detail's own list is returned.
                if (VrfDetail.SummaryAddress.Count == 0)
                {
                    return new List<string> { GuiTranslation.Translate("OspfNoEntries") };
                }
                return VrfDetail.SummaryAddress;
            }
            set
            {
                // No change check: every assignment writes the detail, replaces the handler's list
                // and raises the event.
                VrfDetail.SummaryAddress = value;
                WizDataHandler.UpdateVRFSummaryAddresses(ItsElement.ElementAddress, value);
                OnPropertyChanged("OspfSummaryAddress");
            }
        }
        public List<string> OspfRange
        {
            get
            {
                // Same placeholder rule as OspfSummaryAddress.
                if (VrfDetail.Range.Count == 0)
                {
                    return new List<string> { GuiTranslation.Translate("OspfNoEntries") };
                }
                return VrfDetail.Range;
            }
            set
            {
                VrfDetail.Range = value;
                WizDataHandler.UpdateVRFRanges(ItsElement.ElementAddress, value);
                OnPropertyChanged("OspfRange");
            }
        }

        public bool OspfABRRouter
        {
            get
            {
                return VrfDetail.ABRRouter;
            }
            set
            {
                if (OspfABRRouter != value)
                {
                    VrfDetail.ABRRouter = value;
                    WizDataHandler.SetVirtualRouterABRRouter(ItsElement.ElementAddress, OspfABRRouter);
                    OnPropertyChanged("OspfABRRouter");
                    // Leaving the ABR role restores type Standard, default route cost 1 and an
                    // empty range list, each through its setter so the handler is updated.
                    if (VrfDetail.ABRRouter == false)
                    {
                        OspfSelectedABRTypeString = GuiTranslation.Translate("OspfStandard");
                        OspfDefaultRouteCost = 1;
                        OspfRange = new List<string>();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilt with translated texts on each access; OspfSelectedABRTypeString's getter expects
        /// VrfDetail.ABRType to be one of these three keys.
        /// </summary>
        public static Dictionary<ABRType, string> ABRTypeItemsDict
        {
            get
            {
                return new Dictionary<ABRType, string>
                {
                    {ABRType.Standard, GuiTranslation.Translate("OspfStandard")},
                    {ABRType.Cisco, GuiTranslation.Translate("OspfCISCO")},
                    {ABRType.IBM, GuiTranslation.Translate("OspfIBM")}
                };
            }
        }

        public static List<string> ABRTypeItemsList { get { return ABRTypeItemsDict.Values.ToList(); } }

        public string OspfSelectedABRTypeString
        {
            get
            {
                return ABRTypeItemsDict[VrfDetail.ABRType];
            }
            set
            {
                if (value == null) return;
                if (OspfSelectedABRTypeString != value)
                {
                    // Turns the text into the enum by taking the first entry whose text contains
                    // the value; with no match the enum's default value is used.
                    ABRType selectedEnumValue = (ABRTypeItemsDict.FirstOrDefault(x => x.Value != null && x.Value.Contains(value)).Key);
                    WizDataHandler.SetVirtualRouterABRType(ItsElement.ElementAddress, selectedEnumValue);
                    VrfDetail.ABRType = selectedEnumValue;
                    OnPropertyChanged("OspfSelectedABRTypeString");
                }
            }
        }

        public int OspfDefaultRouteCost
        {
            get
            {
                return VrfDetail.DefaultRouteCost;
            }
            set
            {
                if (OspfDefaultRouteCost != value)
                {
                    VrfDetail.DefaultRouteCost = value;
                    WizDataHandler.SetVirtualRouterDefaultRouteCost(ItsElement.ElementAddress, OspfDefaultRouteCost);
                    OnPropertyChanged("OspfDefaultRouteCost");
                }
            }
        }
        #endregion

        /// <summary>
        /// Passes null as the parent, so this row has no parent VRF; the detail and the handler are
        /// stored as given.
        /// </summary>
        public OspfVrfParametersRowTag(IElement itsElement, VRFDetail vrfDetail, IOSPFDataHandler wizHandlerData) :
            base(itsElement, null, false, false, "", "")
        {
            VrfDetail = vrfDetail;
            WizDataHandler = wizHandlerData;
        }

        /// <summary>
        /// Raises change events only for the two list properties, so bound views re-read them from
        /// VrfDetail; other fields are not refreshed here.
        /// </summary>
        public override void UpdateRow()
        {
            OnPropertyChanged("OspfRange");
            OnPropertyChanged("OspfSummaryAddress");
        }
    }
}
