/*
 * Holds one interface's PIM bootstrap priority together with its VRF, interface and IP address.
 * Only a Priority change raises PropertyChanged, and the reported name is the simple name of the
 * PIM.BootstrapPriorityProperty type rather than "Priority". Validate appends errors to a
 * MethodResult supplied by the caller instead of throwing.
 */
using System;
using System.ComponentModel;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.PIM
{
	[Serializable]
	public class PIMBootstrap : INotifyPropertyChanged
	{
		private Address vrfAddress;
		private Address interfaceAddress;
		private string ipAddress;
		private int priority;

		public PIMBootstrap()
		{
			ipAddress = "";
			priority = 1;
		}

		/// <summary>
		/// Goes through the property setters, so Priority raises PropertyChanged, though no handler
		/// can be attached yet at this point.
		/// </summary>
		public PIMBootstrap(Address vrfAddress, Address interfaceAddress)
		{
			this.vrfAddress = vrfAddress;
			this.interfaceAddress = interfaceAddress;
			IpAddress = "";
			Priority = 1;
		}

		public PIMBootstrap(Address vrfAddress, Address interfaceAddress, string ipAddress, int priority)
		{
			this.vrfAddress = vrfAddress;
			this.interfaceAddress = interfaceAddress;
			this.ipAddress = ipAddress;
			this.priority = priority;
		}

		public Address VrfAddress
		{
			get { return vrfAddress; }
			set { vrfAddress = value; }
		}

		public Address InterfaceAddress
		{
			get { return interfaceAddress; }
			set { interfaceAddress = value; }
		}

		public string IpAddress
		{
			get { return ipAddress; }
			set { ipAddress = value; }
		}

		public int Priority
		{
			get { return priority; }
			set
			{
				priority = value;
				OnPropertyChanged(typeof(PIM.BootstrapPriorityProperty).Name);
			}
		}

		/// <summary>
		/// Only Priority is compared, so entries on different interfaces or addresses with equal
		/// priority count as the same content.
		/// </summary>
		public bool HasSameContent(PIMBootstrap pimBootstrap)
		{
			return Priority.Equals(pimBootstrap.Priority);
		}

		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string fieldName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
			}
		}

		public void Validate(ref MethodResult result)
		{
			// Accepts 1 to 255 inclusive: the default of 1 passes, while 0 or 256 adds one error
			// carrying the interface, the value and both bounds.
			if (Priority < 1 || Priority > 255)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMBootstrapPriorityIsNotValid,
					InterfaceAddress.ToString(), Priority.ToString(), 1.ToString(), 255.ToString()));
			}
		}
	}
}
