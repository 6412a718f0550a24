/*
 * Declares the VLAN wizard's data contract on top of the port-dependent handler. It holds two
 * parallel sets of external LAN lists, one for tagging and one plain, each with add, remove, clear
 * and insert operations. It also carries the VLAN name and ID, the selected wizard step, the
 * available VLAN IDs and the address of the created VLAN.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.WizardVirtualLan
{
	/// <summary>
	/// Specific interface for data handling in vlan wizard.
	/// </summary>
	public interface IVirtualLanWizardDataHandler : IPortDependentWizardDataHandler
	{
		List<Address> AvailableExternalLansForTagging { get; }
		bool IsExternalLanAvailableForTagging(Address elanAddress);
		bool IsExternalLanlectedForTagging(Address elanAddress);
		void RemoveAvailableExternalLanForTagging(Address externalLanAddress);
		void AddAvailableExternalLanForTagging(Address externalLanAddress);
		void ClearAvailableExternalLansForTagging();
		void RemoveExternalLanForTagging(Address externalLanAddress);
		void InsertConnectionForTagging(Address externalLanAddress);
		bool HasLoops { get; set; }
		List<Address> InsertedExternalLansForTagging { get; }
		#region
		/// <summary>
		/// Gets or Sets the Vlan Name
		/// </summary>
		string VirtualLanName { get; set; }
		int UsedVLanID {get; set;}
		/// <summary>
		/// The step type is nested in the concrete VirtualLanWizardDataHandler class, so this
		/// interface depends on that class.
		/// </summary>
		VirtualLanWizardDataHandler.VirtualLanWizardStep VirtualLanWizardStepSelection { get; set; }
		/// <summary>
		/// Unlike the external LAN lists, this list has a setter; those lists are get-only and
		/// change only through the methods below.
		/// </summary>
		List<Int32> AvailableVIDs { get; set; }
		List<Address> AvailableExternalLans { get; }
		List<Address> InsertedExternalLans { get; }
		/// <summary>
		/// Gets or Sets the Vlan created via the wizard
		/// </summary>
		Address CreatedVirtualLan {
			get;
			set;
		}
		#region
		void ClearAvailableExternalLans();
		void AddAvailableExternalLan(Address externalLanAddress);
		void RemoveAvailableExternalLan(Address externalLanAddress);
		void ClearInsertedExternalLans();
		void InsertConnection(Address externalLanAddress);
		void RemoveExternalLan(Address externalLanAddress);
		#endregion
		#endregion
	}
}
