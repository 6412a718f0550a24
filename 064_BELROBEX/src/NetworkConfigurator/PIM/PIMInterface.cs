/*
 * Holds the PIM settings of one interface in a VRF: hold time, query interval, message interval
 * and DR priority. Setting QueryInterval, DrPriority or MessageInterval raises PropertyChanged
 * named after a matching PIM property type, while HoldTime, IpAddress and the addresses change
 * without an event. HasSameContent compares only the four timing and priority values, whereas
 * GetHashCode also mixes in the addresses and IP. Validate reports each out-of-range value into a
 * MethodResult shared with the caller.
 */
using System;
using System.ComponentModel;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.PIM
{
	[Serializable]
	public class PIMInterface : INotifyPropertyChanged
	{
		private Address vrfAddress;
		private Address interfaceAddress;
		private string ipAddress;
		private int holdTime;
		private int queryInterval;
		private int messageInterval;
		private int drPriority;

		/// <summary>
		/// Defaults are a hold time of 0, a query interval of 30, a message interval of 60 and a DR
		/// priority of 1, all inside the ranges Validate accepts.
		/// </summary>
		public PIMInterface()
		{
			ipAddress = "";
			holdTime = 0;
			queryInterval = 30;
			drPriority = 1;
			messageInterval = 60;
		}

		public PIMInterface(Address vrfAddress, Address interfaceAddress)
		{
			this.vrfAddress = vrfAddress;
			this.interfaceAddress = interfaceAddress;
			ipAddress = "";
			holdTime = 0;
			queryInterval = 30;
			drPriority = 1;
			messageInterval = 60;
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

		public int HoldTime
		{
			get { return holdTime; }
			set { holdTime = value; }
		}

		public int QueryInterval
		{
			get { return queryInterval; }
			set
			{
				queryInterval = value;
				OnPropertyChanged(typeof(PIM.QueryIntervalProperty).Name);
			}
		}

		public int DrPriority
		{
			get { return drPriority; }
			set
			{
				drPriority = value;
				OnPropertyChanged(typeof(PIM.DrPriorityProperty).Name);
			}
		}

		public int MessageInterval
		{
			get { return messageInterval; }
			set
			{
				messageInterval = value;
				OnPropertyChanged(typeof(PIM.MessageIntervalProperty).Name);
			}
		}

		public override int GetHashCode()
		{
			// Sums the hashes of all seven values, so the order in which members are added does
			// not affect the result.
			return VrfAddress.GetHashCode() + InterfaceAddress.GetHashCode()
				+ IpAddress.GetHashCode() + HoldTime.GetHashCode()
				+ QueryInterval.GetHashCode() + DrPriority.GetHashCode()
				+ MessageInterval.GetHashCode();
		}

		/// <summary>
		/// Addresses and IpAddress are ignored, and the method returns true only when hold time,
		/// message interval, query interval and DR priority all match, e.g. 0/60/30/1 against
		/// 0/60/30/1.
		/// </summary>
		public bool HasSameContent(PIMInterface pimInterface)
		{
			if (HoldTime.Equals(pimInterface.HoldTime))
			{
				if (MessageInterval.Equals(pimInterface.MessageInterval))
				{
					if (QueryInterval.Equals(pimInterface.QueryInterval))
					{
						if (DrPriority.Equals(pimInterface.DrPriority))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The name passed is a type name such as "QueryIntervalProperty", not the C# property
		/// name, so listeners must match on those type names.
		/// </summary>
		private void OnPropertyChanged(string fieldName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
			}
		}

		public void Validate(ref MethodResult result)
		{
			// Each check is independent, so one call can add several errors. The message interval
			// must lie in 10–600, so 5 or 601 fails while the default 60 passes.
			if (MessageInterval < 10 || MessageInterval > 600)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMInterfaceMessageIntervalIsNotValid,
					InterfaceAddress.ToString(), MessageInterval.ToString()));
			}
			if (QueryInterval < 1 || QueryInterval > 18725)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMInterfaceQueryIntervalIsNotValid,
					InterfaceAddress.ToString(), QueryInterval.ToString()));
			}
			if (DrPriority < 1 || DrPriority > 65535)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMInterfaceDrPriorityIsNotValid,
					InterfaceAddress.ToString(), DrPriority.ToString()));
			}
			if (HoldTime < 0 || HoldTime > int.MaxValue)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMInterfaceHoldTimeIsNotValid,
					InterfaceAddress.ToString(), HoldTime.ToString()));
			}
		}
	}
}
