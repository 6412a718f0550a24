/*
 * Keeps the voice service wizard's state in a VoiceServiceWizardData object and exposes it as
 * typed properties on top of the Ethernet service wizard data handler. Most properties pass
 * straight through to that object. The port and LSP QoS results stored in the data are derived
 * from other inputs. They are cleared whenever one of those inputs changes: the selected ports,
 * the per-port Ethernet QoS settings or the average frame size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.VoiceService;


namespace BELROBEX.NetworkConfigurator.VoiceServiceWizard
{
	public class VoiceServiceWizardDataHandler : DatahandlerServiceWizardEthernet, IVoiceServiceWizardDataHandler
	{
		
		public VoiceServiceWizardDataHandler()
		{
			WizardData = new VoiceServiceWizardData(VoiceServiceWizard.WizardType);
		}

		
		/// <summary>
		/// The base constructor receives the data before the null check runs, so a null argument
		/// fails here only after the base has already been called.
		/// </summary>
		public VoiceServiceWizardDataHandler(VoiceServiceWizardData data) : base(data)
		{
			if (data == null)
			{
				throw new Exception("Invalid WCFWizardData, can not be null");
			}
		}

		public static VoiceServiceWizardData CreateWizardData()
		{
			return new VoiceServiceWizardData(VoiceServiceWizard.WizardType);
		}

		public override WCFWizardData CreateWizardDataForType(string type)
		{
			return new VoiceServiceWizardData(type);
		}

		#region Fields

		

		/// <summary>
		/// Every property below reads through this cast. It yields null when WizardData holds some
		/// other type.
		/// </summary>
		public VoiceServiceWizardData VoiceServiceWizardData
		{
			get
			{
				return WizardData as VoiceServiceWizardData;
			}
		}

		
		/// <summary>
		/// A stored step number that is not a defined enum value is returned as null rather than
		/// cast. Assigning null leaves the stored step unchanged.
		/// </summary>
		public VoiceServiceServiceWizardStep? WizardStep
		{
			get
			{
				return System.Enum.IsDefined(typeof (VoiceServiceServiceWizardStep), VoiceServiceWizardData.WizardStep) ? (VoiceServiceServiceWizardStep?)VoiceServiceWizardData.WizardStep : null;
			}
			set
			{
				if (value != null)
				{
					VoiceServiceWizardData.WizardStep = (int)(value.Value);
				}
			} 
		}

		
		public Mode SelectedMode
		{
			get
			{
				return VoiceServiceWizardData.SelectedMode;
			}

			set
			{
				VoiceServiceWizardData.SelectedMode = value;
			}
		}

		
		public bool UseDhcpIpConfiguration
		{
			get
			{
				return VoiceServiceWizardData.UseDhcpIpConfiguration;
			}

			set
			{
				VoiceServiceWizardData.UseDhcpIpConfiguration = value;
			}
		}

		
		public bool IsRoutableService
		{
			get
			{
				return VoiceServiceWizardData.IsRoutableService;
			}

			set
			{
				VoiceServiceWizardData.IsRoutableService = value;
			}
		}

		
		public IPAddress GatewayIpAddress
		{
			get
			{
				return VoiceServiceWizardData.GatewayIpAddress;
			}

			set
			{
				VoiceServiceWizardData.GatewayIpAddress = value;
			}
		}		

		
		public bool AutoGenerateIpAssignments
		{
			get
			{
				return VoiceServiceWizardData.AutoGenerateIpAssignments;
			}

			set
			{
				VoiceServiceWizardData.AutoGenerateIpAssignments = value;
			}
		}

		
		public IPAddress IpRangeStart
		{
			get
			{
				return VoiceServiceWizardData.IpRangeStart;
			}

			set
			{
				VoiceServiceWizardData.IpRangeStart = value;
			}
		}
		
		
		public IPAddress IpAssignmentRangeNetworkMask
		{
			get
			{
				return VoiceServiceWizardData.IpAssignmentRangeNetworkMask;
			}

			set
			{
				VoiceServiceWizardData.IpAssignmentRangeNetworkMask = value;
			}
		}

		
		public IEnumerable<KeyValuePair<Address, IPAddress>> CardIpAddressAssignments
		{
			get
			{
				// Only cards that are parents of inserted ports are kept. Entries for cards whose
				// ports have left the service stay in the dictionary but are not returned.
				var cards = InsertedPorts.Select(p => p.ParentAddress).Distinct().ToList();
				return VoiceServiceWizardData.CardIpAddressAssignmentDictionary.Where(kvp => cards.Contains(kvp.Key));
			}
		}

		public Dictionary<Address, IPAddress> CardIpAddressAssignmentDictionary
		{
			get
			{
				return VoiceServiceWizardData.CardIpAddressAssignmentDictionary;
			}
		}

		
		public Dictionary<Address, EthernetPortQosSettings> EthernetPortQoSSettingsDictionary
		{
			get
			{
				return VoiceServiceWizardData.EthernetPortQoSSettingsDictionary;
			}
		}

		
		public void ClearEthernetPortQosSettings()
		{
			VoiceServiceWizardData.EthernetPortQoSSettingsDictionary.Clear();
			ClearQos();
		}

		
		public void AddEthernetPortQosSettings(Address port, EthernetPortQosSettings qos)
		{
			// If the port already has settings, the indexer replaces the entry rather than merging
			// it.
			VoiceServiceWizardData.EthernetPortQoSSettingsDictionary[port] = qos;
			ClearQos();
		}

		
		public void RemoveEthernetPortQosSettings(Address port)
		{
			VoiceServiceWizardData.EthernetPortQoSSettingsDictionary.Remove(port);
			ClearQos();
		}

		
		public int AdditionalUserBandwidthAverageFrameSize
		{
			get
			{
				return VoiceServiceWizardData.AdditionalUserBandwidthAverageFrameSize;
			}

			set
			{
				// QoS results are cleared only when the value really changes, so writing the same
				// frame size keeps them.
				if (VoiceServiceWizardData.AdditionalUserBandwidthAverageFrameSize != value)
				{
					VoiceServiceWizardData.AdditionalUserBandwidthAverageFrameSize = value;
					ClearQos();
				}
			}
		}

		
		public Dictionary<Address, int> CardServiceInstanceDictionary
		{
			get
			{
				return VoiceServiceWizardData.CardServiceInstanceDictionary;
			}
		}

		
		public int GetServiceInstanceForCard(Address card)
		{
			// -1 marks a card with no stored service instance.
			return CardServiceInstanceDictionary.GetOrDefault(card, -1);
		}

		#endregion

		#region Methods

		
		public override void AddSelectedPorts(Address portAddress)
		{
			base.AddSelectedPorts(portAddress);
			ClearQos();
		}

		
		public override void RemoveSelectedPorts(Address portAddress)
		{
			base.RemoveSelectedPorts(portAddress);
			// Passing the removed port lets ClearQos keep the computed QoS when none of it refers
			// to that port.
			ClearQos(portAddress);
		}

		
		public override void ClearSelectedPorts()
		{
			base.ClearSelectedPorts();
			ClearQos();
		}

		/// <summary>
		/// With no port given, all derived QoS is cleared. With a port, both the port and LSP QoS
		/// lists are cleared only if some port QoS entry names that port.
		/// </summary>
		private void ClearQos(Address portAddress = null)
		{
			if (portAddress == null || VoiceServiceWizardData.PortQosSettings.Any(p => p.PortAddress.Equals(portAddress)))
			{
				VoiceServiceWizardData.PortQosSettings.Clear();
				VoiceServiceWizardData.LspQosSettings.Clear();
			}
		}

		#endregion
	}
}
