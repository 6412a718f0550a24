/*
 * Serializable wizard data shared by protocol wizards. It carries the created protocol's address
 * and makes each subclass name its protocol type. New and cleared instances start with no address.
 */
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Protocol
{
	[DataContract(Namespace = "BELROBEX")]
	public abstract class ProtocolWizardData : WCFWizardData
	{
		[DataMember]
		public Address CreatedProtocolAddress { get; set; }

		public abstract string ProtocolType { get; }

		public ProtocolWizardData(string wizardType) : base(wizardType)
		{
			InitLists();
		}

		public ProtocolWizardData(WCFWizardData sourceData)
			: base(sourceData)
		{
			// The cast throws InvalidCastException when the source is another wizard data type.
			ProtocolWizardData source = (ProtocolWizardData)sourceData;
			CreatedProtocolAddress = source.CreatedProtocolAddress;
		}

		/// <summary>
		/// Clear all the fields only in the derived class.
		/// </summary>
		public override void ClearAllData()
		{
			base.ClearAllData();
			InitLists();
		}

		/// <summary>
		/// Init Lists 
		/// </summary>
		private void InitLists()
		{
			CreatedProtocolAddress = null;
		}

	}
}
