using BELROBEX.NetworkConfigurator.MRP;
using System;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// A data handler class for the <see cref="RGERPWizard"/>.
    /// </summary>
    /// <seealso cref="IRGERPDataHandler" />
    /// <seealso cref="IRingProtectionDataHandler" />
    public class RGERPDataHandler : RingProtectionDataHandler<RGERPWizardData>, IRGERPDataHandler
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RGERPDataHandler"/> class.
        /// </summary>
        public RGERPDataHandler()
            : this("RGERPWizard")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RGERPDataHandler"/> class.
        /// </summary>
        /// <param name="data">The wizard data.</param>
        public RGERPDataHandler(WCFWizardData data = null)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RGERPDataHandler"/> class.
        /// </summary>
        /// <param name="wizardType">Type of the wizard.</param>
        public RGERPDataHandler(string wizardType)
            : base(wizardType)
        {
        }

        /// <inheritdoc />
        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new RGERPWizardData();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Passes straight through to the wizard data, which is the copy serialized over WCF.
        /// </summary>
        public int RingId
        {
            get
            {
                return this.TheWizardData.RingId;
            }
            set
            {
                this.TheWizardData.RingId = value;
            }
        }

        #endregion
    }
    /// <summary>
    /// The wizard data class for <see cref="RGERPWizard"/>.
    /// </summary>
    /// <seealso cref="BELROBEX.NetworkConfigurator.Wizard.RingProtectionBaseWizardData" />
    [DataContract(Namespace = "BELROBEX")]
    public class RGERPWizardData : RingProtectionBaseWizardData
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RGERPWizardData"/> class.
        /// </summary>
        public RGERPWizardData()
            : base(typeof(RGERPWizard).Name)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RGERPWizardData"/> class.
        /// </summary>
        /// <param name="wizardType">Type of the wizard.</param>
        public RGERPWizardData(string wizardType)
            : base(wizardType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RGERPWizardData"/> class.
        /// </summary>
        /// <param name="sourceData">The source data.</param>
        public RGERPWizardData(RGERPWizardData sourceData)
            : base(sourceData)
        {
            RingId = sourceData.RingId;
        }
        #endregion

        #region Properties

        public override string ProtocolType
        {
            get { return RGERP.ProtocolTypeName; }
        }

        [DataMember]
        public int RingId { set; get; }
        #endregion

        #region Public methods

        /// <inheritdoc />
        public override void ClearAllData()
        {
            base.ClearAllData();

            // Reset to 0, which is inside the accepted ring ID range 0..31.
            RingId = 0;
        }
        #endregion
    }

}
