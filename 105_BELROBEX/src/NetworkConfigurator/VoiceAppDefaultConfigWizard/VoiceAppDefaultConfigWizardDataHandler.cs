/*
 * Keeps the default voice-app wizard's state as per-card lists of expert properties, and finds
 * which properties have the same value on every card. ExpertPropertyValue is one named property,
 * optionally tied to a table row. The handler exposes the card addresses and property lists of the
 * wrapped wizard data, which the wizard steps fill and read.
 */
using BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard.WizardSteps;
using BELROBEX.Common;
using System;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard;
using System.Resources;
using BELROBEX.Common.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard
{
    /// <summary>
    /// Serializable property entry; two entries are equal when Name and RowIndex match, so Value
    /// has no part in equality or hashing.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("{" + nameof(Name) + "}.{" + nameof(RowIndex) + "}={" + nameof(Value) + "}")]
    public class ExpertPropertyValue
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Value { get; set; }
        [DataMember]
        public string RowIndex { get; set; }

        /// <summary>
        /// Row-qualified name used to match properties across cards, e.g. Name "Gain" with RowIndex
        /// "2" gives "Gain.2", and a null RowIndex gives "Gain".
        /// </summary>
        public string FullName
        {
            get =>
                Name + (RowIndex == null ? "" : "." + RowIndex);
        }

        public override bool Equals(object other)
        {
            return other is ExpertPropertyValue && Equals((ExpertPropertyValue) other);
        }

        public bool Equals(ExpertPropertyValue other)
        {
            return Equals(Name, other.Name) && Equals(RowIndex, other.RowIndex);
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so lookups agree with equality.
            return new {Name, RowIndex}.GetHashCode();
        }

    }

    public class VoiceAppDefaultConfigWizardDataHandler : WizardDataHandler, IVoiceAppDefaultConfigWizardDataHandler
    {
        public VoiceAppDefaultConfigWizardDataHandler()
        {
            WizardData = new VoiceAppDefaultConfigWizardData(VoiceAppDefaultConfigWizard.WizardType);
        }

        public VoiceAppDefaultConfigWizardDataHandler(VoiceAppDefaultConfigWizardData data) : base(data)
        {
            if (data == null)
            {
                throw new Exception("Invalid WCFWizardData, can not be null");
            }
        }

        public static VoiceAppDefaultConfigWizardData CreateWizardData()
        {
            return new VoiceAppDefaultConfigWizardData(VoiceAppDefaultConfigWizard.WizardType);
        }

        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new VoiceAppDefaultConfigWizardData(type);
        }

        public VoiceAppDefaultConfigWizardData VoiceAppDefaultConfigWizardData => WizardData as VoiceAppDefaultConfigWizardData;

        public VoiceAppDefaultConfigWizardStep WizardStep
        {
            // The step is stored in the data as an int and cast to and from the enum here.
            get { return (VoiceAppDefaultConfigWizardStep)VoiceAppDefaultConfigWizardData.WizardStep; }
            set { VoiceAppDefaultConfigWizardData.WizardStep = (int) value; }
        }

        public Dictionary<Address, List<ExpertPropertyValue>> CardPropertiesDictionary => VoiceAppDefaultConfigWizardData.CardPropertiesDictionary;
        public List<Address> AvailableCards => VoiceAppDefaultConfigWizardData.AvailableCards;

        /// <summary>
        /// Returns one entry for each full name whose Value string is equal on all available cards,
        /// taken from the first card in that name's per-card dictionary. A card lacking the
        /// property contributes null, so Gain "3" on card A and absent on card B is dropped, while
        /// "3" on both is kept.
        /// </summary>
        public List<ExpertPropertyValue> GetCommonProperties()
        {
            return AvailableCards.ToSelectManyReverseDictionary(card => CardPropertiesDictionary[card].Select(prop => prop.FullName), (card, propName) => propName, (card, propName) => GetPropertyValuePerCardDictionary(propName))
                .Where(kvp => kvp.Value.Values.AllEqual((x, y) => string.Equals(x?.Value, y?.Value)))
                .Select(x => x.Value.First().Value)
                .ToList();
        }

        private Dictionary<Address, ExpertPropertyValue> GetPropertyValuePerCardDictionary(string propertyName)
        {
            // SingleOrDefault yields null when the card lacks the name and throws if the card
            // holds it twice.
            return AvailableCards.ToDictionary(c => c, c => CardPropertiesDictionary[c].SingleOrDefault(prop => prop.FullName.Equals(propertyName)));
        }
    }
}
