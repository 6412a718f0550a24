/*
 * Drives the CpuQos wizard: it registers the protocol type, picks a step handler for the requested
 * step, and holds per-card settings that the create step later pushes into the protocol.
 * CpuQosWizardData keeps a dictionary of card settings keyed by card address.
 * CpuQosWizardDataHandler wraps that dictionary with setters that validate each value and write it
 * into the card's entry, creating the entry on first write. A failed check adds an error code,
 * usually carrying the allowed range, to the caller's result and leaves the card untouched.
 * CpuQosValueValidationExtensions holds the ranges and parses protocol and priority-type names
 * into enums.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Interface;


namespace BELROBEX.NetworkConfigurator.CpuQos
{
    public class CpuQosWizard : NCWizard<ICpuQosWizardDataHandler, ICpuQosProtocol>
    {
        public static string WizardType { get { return "CpuQosWizard"; } }

        public CpuQosWizard(INetworkConfigurator owner)
            : base(owner)
        {
            // Registration happens on every wizard construction. It ties the CpuQos type name to
            // the CpuQos class and to a CpuQosType bound to this owner.
            owner.ProtocolFactory.RegisterProtocolType(CpuQos.ProtocolTypeName, typeof (CpuQos), new CpuQosType(owner));
        }

        public override WizardStepHandler<ICpuQosWizardDataHandler, ICpuQosProtocol> FindHandler(ICpuQosWizardDataHandler wizardDataHandler)
        {
            // CommitChanges is reset on every lookup and set only for the create step, so
            // retrieving never commits. An unknown step returns null with CommitChanges false.
            CommitChanges = false;
            switch (wizardDataHandler.CpuQosWizardStep)
            {
                case CpuQosWizardStep.CreateCpuQos:
                    CommitChanges = true;
                    return new CreateCpuQosHandler(this.Owner);
                case CpuQosWizardStep.RetreiveCpuQos:
                    return new RetreiveCpuQosHandler(this.Owner);
                default:
                    break;
            }
            return null;
        }

        public override ICpuQosWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new CpuQosWizardDataHandler((CpuQosWizardData)wizardData);
        }

        public override string WizardName { get { return WizardType; } }
    }

    [DataContract(Namespace = "BELROBEX")]
    public class CpuQosWizardData : WCFWizardData
    {
        public CpuQosWizardData()
            : base("CpuQosWizard")
        {
            InitLists();
        }

        private void InitLists(CpuQosWizardData data = null)
        {
              // With a source, the copy reuses the same dictionary instance, so card changes made
              // through either wizard data object show in both. Without a source, a new empty
              // dictionary is made.
              this.CpuQosCards = (data != null) 
                                ? data.CpuQosCards
                                : new Dictionary<Address, CpuQosCardProperty>();
        }

        public override void ClearAllData()
        {
            base.ClearAllData();
            // Replaces the card dictionary with an empty one after the base data is cleared.
            this.InitLists();
        }

        public CpuQosWizardData(CpuQosWizardData sourceData)
            : base(sourceData)
        {
            this.InitLists(sourceData);
        }

        [DataMember]
        public Dictionary<Address, CpuQosCardProperty> CpuQosCards { get; set; }
    }

    public class CpuQosWizardDataHandler : WizardDataHandler, ICpuQosWizardDataHandler
    {
        public CpuQosWizardDataHandler(CpuQosWizardData data)
            : base(data)
        {
        }

        public CpuQosWizardDataHandler()
        {
        }

        public CpuQosWizardDataHandler(string wizardType)
            : base(wizardType)
        {
        }

        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new CpuQosWizardData();
        }

        /// <summary>
        /// Casts the base WizardData to CpuQosWizardData; every card and name accessor below goes
        /// through this cast.
        /// </summary>
        protected CpuQosWizardData TheWizardData
        {
            get
            {
                return (CpuQosWizardData) this.WizardData;
            }
            set
            {
                this.WizardData = value;
            }
        }

        public string Name {
            get
            {
                // The name lives in the generic property bag under "Protocol Name" and reads as an
                // empty string when unset.
                return this.TheWizardData.GetProperty("Protocol Name", "");
            }
            set
            {
                this.TheWizardData.SetProperty("Protocol Name", value);
            }
        }

        public CpuQosWizardStep CpuQosWizardStep
        {
            get
            {
                // The step is stored as an int in the wizard data and cast back to the enum on
                // read.
                return (CpuQosWizardStep)this.TheWizardData.WizardStep;
            }
            set
            {
                this.TheWizardData.WizardStep = (int)value;
                // Choosing the retrieve step also switches on ModifyMode; no step switches it back
                // off here.
                if (value == CpuQosWizardStep.RetreiveCpuQos)
                {
                    this.ModifyMode = true;
                }
            }
        }

        public bool ModifyMode
        {
            get
            {
                // Reads false when the property was never set. CreateCpuQosHandler derives the
                // protocol's CreationMode from it.
                return this.WizardData.GetProperty("ModifyMode", false);
            }
            set
            {
                this.WizardData.SetProperty("ModifyMode", value);
            }
        }

        public void ClearModuleSettings(Address card, ref MethodResult result)
        {
            // Drops the card's whole entry. A card with no entry is left as is, and result is not
            // touched.
            this.CpuQosCards.Remove(card);
        }

        public void SetMaxBurstMaxRate(Address address, int maxBurstValue, int maxRateValue, ref MethodResult result)
        {
            // Both values must lie between MinRateLimit and MaxRateLimit (0 to 16777215). For
            // example, a maxBurst of 20000000 fails: an error code carrying both limits is added
            // and neither value is stored.
            if (!maxBurstValue.IsValidRateOrBurstValue() || !maxRateValue.IsValidRateOrBurstValue())
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidRateValue, CpuQosValueValidationExtensions.MinRateLimit, CpuQosValueValidationExtensions.MaxRateLimit);
                return;
            }

            this.GetCardPropertyForAddress(address).MaxBurst = maxBurstValue;
            this.GetCardPropertyForAddress(address).MaxRate = maxRateValue;
        }

        /// <summary>
        /// Returns the card's entry in CpuQosCards, looked up on every call so that a cleared or
        /// replaced entry is never written to. A card without an entry gets a new, empty property
        /// object, so any setter call creates the card entry.
        /// </summary>
        private CpuQosCardProperty GetCardPropertyForAddress(Address address)
        {
            CpuQosCardProperty cardProp;
            if (!this.CpuQosCards.TryGetValue(address, out cardProp))
            {
                cardProp = new CpuQosCardProperty { Address = address };
                this.CpuQosCards[address] = cardProp;
            }
            return cardProp;
        }

        public void SetRateLimit2QueueMapping(Address address, byte queue, int maxRate, int maxBurst, ref MethodResult result)
        {
            // Rate and burst are checked before the queue, so when both are wrong only the rate
            // error is reported. The byte overload of IsValidQueueValue allows queues 0 to 47.
            if (!maxRate.IsValidRateOrBurstValue() || !maxBurst.IsValidRateOrBurstValue())
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidRateValue, CpuQosValueValidationExtensions.MinRateLimit, CpuQosValueValidationExtensions.MaxRateLimit);
                return;
            }
            if (!queue.IsValidQueueValue())
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidQueueValue, 0, 47);
                return;
            }

            // Item1 holds the rate and Item2 the burst; a second call for the same queue
            // overwrites the pair.
            this.GetCardPropertyForAddress(address).RateLimit2QueueMapping[queue] = new Tuple<int, int>(maxRate, maxBurst);
        }

        public void SetProtocolIngressQueueMapping(Address address, string protocol, int queue, ref MethodResult result)
        {
            if (!protocol.IsValidProtocol())
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidProtocol);
                return;
            }
            // The int overload allows queues 0 to 39, unlike the byte overload used for rate-limit
            // queues.
            if (!queue.IsValidQueueValue())
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidQueueValue, 0, 39);
                return;
            }

            // Protocol names lose their hyphens and are matched case-insensitively, so
            // "Unknown-Uc-Data" and "unknownucdata" both map to UnknownUcData.
            var protocolInternal = protocol.GetProtocolEnum();
            this.GetCardPropertyForAddress(address).ProtocolIngressQueueMapping[protocolInternal] = queue;
        }

        public void SetProtocolEgressQueueMapping(Address address, string protocol, string priorityType, int priority, int queue, ref MethodResult result)
        {
            // Egress accepts any protocol name the ingress check accepts except UnknownMcData and
            // UnknownUcData.
            if (!protocol.IsValidEgressProtocol())
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidProtocol);
                return;
            }
            if (!priorityType.IsValidPriorityType())
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidPriorityType);
                return;
            }
            var protocolInternal = protocol.GetProtocolEnum();
            var priorityTypeInternal = priorityType.GetPriorityTypeEnum();

            // The priority range depends on the type: 0 to 63 for IpDscp and 0 to 7 for any other
            // type. The queue here is limited to 0 to 7.
            if (priorityTypeInternal == CpuQos.PriorityType.IpDscp && !priority.IsValidValue(0, 63))
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidPriorityValue, 0, 63);
                return;
            }
            if (priorityTypeInternal != CpuQos.PriorityType.IpDscp && !priority.IsValidValue(0, 7))
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidPriorityValue, 0, 7);
                return;
            }
            if (!queue.IsValidValue(0, 7))
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidQueueValue, 0, 7);
                return;
            }
            if (!priorityType.IsValidPriorityType())
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidPriorityType);
                return;
            }


            var uniqueKey = new Tuple<CpuQos.Protocols, CpuQos.PriorityType>(protocolInternal, priorityTypeInternal);
            var egressMapping = this.GetCardPropertyForAddress(address).ProtocolEgressQueueMapping;
            var itemsToRemove = new List<Tuple<CpuQos.Protocols, CpuQos.PriorityType>>();
            // Every existing entry for the same protocol is removed whatever its priority type, so
            // each protocol keeps at most one egress mapping. Keys are collected first because the
            // dictionary cannot be changed while it is being enumerated.
            foreach (var kvp in egressMapping)
            {
                if (kvp.Key.Item1 == protocolInternal)
                    itemsToRemove.Add(kvp.Key);
            }
            itemsToRemove.ForEach(x => egressMapping.Remove(x));

            // Item1 holds the priority and Item2 the queue. For example, a later call for the same
            // protocol with a different priority type replaces the earlier entry instead of adding
            // a second one.
            egressMapping[uniqueKey] = new Tuple<int, int>(priority, queue);
        }

        public void SetMacMoveQueue(Address address, int queue, ref MethodResult result)
        {
            if (!queue.IsValidQueueValue())
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidQueueValue, 0, 39);
                return;
            }
            this.GetCardPropertyForAddress(address).MacMoveQueue = queue;
        }

        public void SetRateLimitMacMove(Address address, int maxRate, int maxBurst, ref MethodResult result)
        {
            // MAC-move rate and burst have their own range of 1 to 500, so 0 is rejected here even
            // though it passes the general rate check.
            if (!maxRate.IsValidMacMoveRateOrBurstValue() || !maxBurst.IsValidMacMoveRateOrBurstValue())
            {
                result.AddNcErrorCode(NCErrorCode.CpuQosInvalidRateValue,
                    CpuQosValueValidationExtensions.MinMacMoveRateLimit, CpuQosValueValidationExtensions.MaxMacMoveRateLimit);
                return;
            }

            this.GetCardPropertyForAddress(address).MacMoveMaxRate = maxRate;
            this.GetCardPropertyForAddress(address).MacMoveMaxBurst = maxBurst;
        }

        public Dictionary<Address, CpuQosCardProperty> CpuQosCards {
	        get 
	        { 
		        // Reads and writes go straight to the wizard data's dictionary, so setting this
		        // replaces the card collection that the create step later reads.
		        return TheWizardData.CpuQosCards;
	        }
	        set 
	        { 
                TheWizardData.CpuQosCards = value;
            }
        }

        /// <summary>
        /// The getter ignores what was set and always returns the fixed CpuQos protocol address.
        /// The setter only records the given address as the single involved element under its
        /// label.
        /// </summary>
        public Address CreatedProtocol
        {
            get
            {
                return this.ResultingAddress;
            }
            set
            {
                this.TheWizardData.ClearInvolvedElementList("Created CpuQos Protocol");
                this.TheWizardData.AddInvolvedElement("Created CpuQos Protocol", value);
            }
        }

        public override Address ResultingAddress
        {
            get
            {
                return CpuQos.ProtocolAddress;
            }
        }
    }

    internal static class CpuQosValueValidationExtensions
    {
        public static bool IsValidRateOrBurstValue(this int value)
        { return (value >= MinRateLimit) && (value <= MaxRateLimit); }

        public static bool IsValidMacMoveRateOrBurstValue(this int value)
        { return (value >= MinMacMoveRateLimit) && (value <= MaxMacMoveRateLimit); }

        /// <summary>
        /// The byte overload allows 0 to 47 and the int overload 0 to 39, so the range that applies
        /// depends on the argument's static type.
        /// </summary>
        public static bool IsValidQueueValue(this byte value)
        { return (value >= 0) && (value <= 47); }

        public static bool IsValidQueueValue(this int value)
        { return (value >= 0) && (value <= 39); }

        public static bool IsValidValue(this int value, int min, int max)
        { return (value >= min) && (value <= max); }

        /// <summary>
        /// MAC-move limits are 1 to 500, while the general rate and burst limits are 0 to 16777215.
        /// </summary>
        public static int MinMacMoveRateLimit { get; } = 1;
        public static int MaxMacMoveRateLimit { get; } = 500;

        public static int MinRateLimit { get; } = 0;
        public static int MaxRateLimit { get; } = 16777215;

        public static bool IsValidProtocol(this string protocol)
        {
            CpuQos.Protocols enumElement;
            // Hyphens are stripped and the name is matched against the enum case-insensitively.
            return Enum.TryParse(protocol.Replace("-", string.Empty).ToLower(), true, out enumElement);
        }
        public static bool IsValidEgressProtocol(this string protocol)
        {
            CpuQos.Protocols enumElement;
            return Enum.TryParse(protocol.Replace("-", string.Empty).ToLower(), true, out enumElement) && (enumElement != CpuQos.Protocols.UnknownMcData) && (enumElement != CpuQos.Protocols.UnknownUcData);
        }

        public static int GetProtocolNumber(this string protocol)
        {
            CpuQos.Protocols enumElement;
            // A name that does not parse gives 0.
            return Enum.TryParse(protocol.Replace("-", string.Empty).ToLower(), true, out enumElement) ? (int)enumElement : 0;
        }

        public static CpuQos.Protocols GetProtocolEnum(this string protocol)
        {
            CpuQos.Protocols enumElement;
            // The parse result is ignored, so a name that does not parse yields the enum's default
            // value; the setters validate the name before calling this.
            Enum.TryParse(protocol.Replace("-", string.Empty).ToLower(), true, out enumElement);
            return enumElement;
        }

        public static bool IsValidPriorityType(this string priorityType)
        {
            CpuQos.PriorityType enumElement;
            // Matches the name case-insensitively without stripping hyphens.
            return Enum.TryParse(priorityType, true, out enumElement);
        }

        public static int GetPriorityType(this string priorityType)
        {
            CpuQos.PriorityType enumElement;
            // A name that does not parse gives 0.
            return Enum.TryParse(priorityType, true, out enumElement) ? (int)enumElement : 0;
        }

        public static CpuQos.PriorityType GetPriorityTypeEnum(this string priorityType)
        {
            CpuQos.PriorityType enumElement;
            // Strips hyphens before parsing; a name that does not parse yields the enum's default
            // value.
            Enum.TryParse(priorityType.Replace("-", string.Empty).ToLower(), true, out enumElement);
            return enumElement;
        }

    }
}
