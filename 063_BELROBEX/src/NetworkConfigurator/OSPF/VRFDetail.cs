/*
 * Holds the OSPF process settings of one VRF and keeps dependent settings consistent through its
 * setters. Switching ASBRRouter off clears the redistribute-static, redistribute-connected and
 * default-information flags and the summary list. Switching ABRRouter off resets the default route
 * cost to 1, ABRType to Standard and the range list. The ABRType setter turns any value outside 1
 * to 3 into Standard. Equals and GetHashCode look only at VrfAddress, so two details for the same
 * VRF count as one in hashed collections, whatever their other settings.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    [Serializable]
    [DataContract]
    public class VRFDetail
    {
        #region Private variables
        /// <summary>
        /// Backing fields of ASBRRouter and ABRRouter, whose setters also reset dependent settings
        /// when given false.
        /// </summary>
        private bool asbrRouter;
        private bool abrRouter;

        /// <summary>
        /// Serialized directly because the ABRType property is not a data member, so a deserialized
        /// value is restored without passing the 1-to-3 check in the setter.
        /// </summary>
        [DataMember]
        private ABRType aBRType = Wizard.ABRType.Standard;
        #endregion

        #region Constructors

        /// <summary>
        /// Assigns in a fixed order that decides which arguments survive the role-flag setters.
        /// With asbrRouter false, the ASBRRouter setter clears DefaultInformationOriginateAlways,
        /// which is already set above, so a true argument ends up false. RedistributeConnected,
        /// RedistributeStatic and SummaryAddress are assigned afterwards and keep their arguments.
        /// With abrRouter false, ABRType, Range and DefaultRouteCost are likewise assigned after
        /// the reset and keep their arguments.
        /// </summary>
        public VRFDetail(Address vrfAddress, string routerID, bool defaultInformationOriginateAlways, int defaultInformationOriginateAlwaysCost,
            bool asbrRouter, bool abrRouter, bool redistributeConneted, bool redistributeStatic,
            bool redistributeRIP, bool redistributeBGP, ABRType abrType, List<string> range, int defaultRouteCost, List<string> summaryAddress)
        {
            // Both lists are required here; null for either throws ArgumentNullException before
            // any property is set.
            if (range == null)
                throw new ArgumentNullException("range", "range is null.");

            if (summaryAddress == null)
                throw new ArgumentNullException("summaryAddress", "summaryAddress is null.");

            this.VrfAddress = vrfAddress;
            this.RouterID = routerID;
            this.DefaultInformationOriginateAlways = defaultInformationOriginateAlways;
            this.DefaultInformationOriginateAlwaysCost = defaultInformationOriginateAlwaysCost;
            this.ASBRRouter = asbrRouter;
            this.ABRRouter = abrRouter;
            this.RedistributeConnected = redistributeConneted;
            this.RedistributeStatic = redistributeStatic;
            this.RedistributeRIP = redistributeRIP;
            this.RedistributeBGP = redistributeBGP;
            this.ABRType = abrType;
            this.Range = range;
            this.DefaultRouteCost = defaultRouteCost;
            this.SummaryAddress = summaryAddress;
        }

        /// <summary>
        /// Leaves VrfAddress and RouterID null; a detail built this way equals every other detail
        /// whose address is null.
        /// </summary>
        public VRFDetail()
        {
            this.DefaultInformationOriginateAlways = false;
            this.DefaultInformationOriginateAlwaysCost = 0;
            this.ASBRRouter = false;
            this.ABRRouter = false;
            this.RedistributeConnected = false;
            this.RedistributeStatic = false;
            this.RedistributeRIP = false;
            this.RedistributeBGP = false;
            this.ABRType = Wizard.ABRType.Standard;
            this.Range = new List<string>();
            this.DefaultRouteCost = 1;
            this.SummaryAddress = new List<string>();
        }

        /// <summary>
        /// create instance of class with specified vrf and router ID
        /// </summary>
        /// <param name="vrfAddress">address of vrf</param>
        /// <param name="routerId">Id of the router</param>
        public VRFDetail(Address vrfAddress, string routerId)
        {
            this.VrfAddress = vrfAddress;
            this.RouterID = routerId;
            this.DefaultInformationOriginateAlways = false;
            this.DefaultInformationOriginateAlwaysCost = 0;
            this.ASBRRouter = false;
            this.ABRRouter = false;
            this.RedistributeConnected = false;
            this.RedistributeStatic = false;
            this.RedistributeRIP = false;
            this.RedistributeBGP = false;
            this.ABRType = Wizard.ABRType.Standard;
            this.Range = new List<string>();
            this.DefaultRouteCost = 1;
            this.SummaryAddress = new List<string>();
        }
        #endregion

        #region Public members
        [DataMember]
        public Address VrfAddress { get; set; }
        [DataMember]
        public string RouterID { get; set; }
        [DataMember]
        public bool DefaultInformationOriginateAlways { get; set; }
        [DataMember]
        public int DefaultInformationOriginateAlwaysCost { get; set; }
        [DataMember]
        public bool ASBRRouter
        {
            get { return asbrRouter; }
            set
            {
                asbrRouter = value;
                // Only false triggers the reset. It replaces SummaryAddress with a new list rather
                // than clearing the old one, so a list held elsewhere keeps its items.
                if(!value)
                {
                    this.RedistributeStatic = false;
                    this.RedistributeConnected = false;
                    this.DefaultInformationOriginateAlways = false;
                    this.SummaryAddress = new List<string>();
                }
            }
        }
        [DataMember]
        public bool ABRRouter
        {
            get { return abrRouter; }
            set
            {
                abrRouter = value;
                // Same pattern as ASBRRouter: false restores DefaultRouteCost 1, the Standard ABR
                // type and a new empty Range, matching the defaults of the parameterless
                // constructor.
                if(!value)
                {
                    this.DefaultRouteCost = 1;
                    this.ABRType = Wizard.ABRType.Standard;
                    this.Range = new List<string>();
                }
            }
        }
        [DataMember]
        public bool RedistributeConnected { get; set; }
        [DataMember]
        public bool RedistributeStatic { get; set; }
        [DataMember]
        public bool RedistributeRIP { get; set; }
        [DataMember]
        public bool RedistributeBGP { get; set; }
        public ABRType ABRType
        {
            get
            {
                return aBRType;
            }
            set
            {
                // Accepts 1, 2 or 3 as cast to int; any other value, for example 0 or 4, stores
                // Standard instead, and no error is raised.
                if (((int)value >= 1 && (int)value <= 3) == false)
                    this.aBRType = ABRType.Standard;
                else
                    this.aBRType = value;
            }
        }
        [DataMember]
        public List<string> Range { get; set; }
        [DataMember]
        public int DefaultRouteCost { get; set; }
        [DataMember]
        public List<string> SummaryAddress { get; set; }
        #endregion

        #region Public functions
        /// <summary>
        /// Uses only the VRF address, as Equals does, so details that Equals treats as equal hash
        /// alike; a detail without an address hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return VrfAddress == null ? 0 : VrfAddress.GetHashCode();
        }

        public override string ToString()
        {
            // Joins the fields with '|'. Range and DefaultRouteCost are run together with no
            // separator between them, and the two lists contribute their own ToString text.
            return VrfAddress + "|" + RouterID + "|" + DefaultInformationOriginateAlways.ToString() + "|" +
                DefaultInformationOriginateAlwaysCost.ToString() + "|" + ASBRRouter.ToString() + "|" +
                ABRRouter.ToString() + "|" + RedistributeConnected.ToString() + "|" +
                RedistributeStatic.ToString() + "|" + RedistributeRIP.ToString() + "|" + RedistributeBGP.ToString() + "|" +
                ABRType.ToString() + "|" + Range + DefaultRouteCost.ToString() + "|" + SummaryAddress;
        }

        public override bool Equals(object obj)
        {
            VRFDetail vrfEquality = obj as VRFDetail;
            if (vrfEquality == null)
                return false;
            else
            {
                // Uses the static object.Equals, so two null addresses count as equal and a null
                // against a non-null address does not. This matches GetHashCode, which gives 0 for
                // a null address.
                return Equals(this.VrfAddress, vrfEquality.VrfAddress);
            }
        }
        #endregion
    }
}
