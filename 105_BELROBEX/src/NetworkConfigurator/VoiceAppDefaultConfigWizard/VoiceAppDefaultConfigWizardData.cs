using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard
{
    /// <summary>
    /// Wizard data for the default config wizard, carrying card property values and the cards
    /// available to it.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class VoiceAppDefaultConfigWizardData : WCFWizardData
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="VoiceAppDefaultConfigWizardData" /> class.
        /// </summary>
        /// <param name="wizardType">Type of the wizard like the name of the (parent) class. This becomes essential to distinguish different wizards within the framework</param>
        public VoiceAppDefaultConfigWizardData(string wizardType) : base(wizardType)
        {
            InitLists();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VoiceAppDefaultConfigWizardData"/> class.
        /// </summary>
        /// <param name="sourceData">The source data.</param>
        public VoiceAppDefaultConfigWizardData(WCFWizardData sourceData) : base(sourceData)
        {
            // The lists are created first, so they are never null even when the source is a plain
            // WCFWizardData.
            InitLists();
            var applDefaultWizardData = sourceData as VoiceAppDefaultConfigWizardData;
            if (applDefaultWizardData != null)
            {
                // Takes over the source's instances rather than copying them, so both objects
                // share the same collections.
                CardPropertiesDictionary = applDefaultWizardData.CardPropertiesDictionary;
                AvailableCards = applDefaultWizardData.AvailableCards;
            }
        }

        public override void ClearAllData()
        {
            base.ClearAllData();
            // After clearing, the lists are fresh and empty, not null.
            InitLists();
        }

        private void InitLists()
        {
            CardPropertiesDictionary = new Dictionary<Address, List<ExpertPropertyValue>>();
            AvailableCards = new List<Address>();
        }


        [DataMember]
        public Dictionary<Address, List<ExpertPropertyValue>> CardPropertiesDictionary { get; private set; }
        
        [DataMember]
        public List<Address> AvailableCards { get; private set; }
    }
}
