/*
 * Keeps the state of an MSTP wizard session and lets wizard steps read and change it. Every value
 * is stored in the wrapped wizard data object: scalar settings go in its string-keyed property
 * bag, and selections go in its typed lists and dictionaries. The add, remove and set methods keep
 * those collections consistent with each other. For example, deselecting a card also drops its
 * bridge priority, its port settings and, if no card is left, every VLAN service.
 * ValidateInstanceId checks the requested instance id against the CIST flag, the id range and the
 * ids still free, and reports problems as error codes on the caller's result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.MSTP;

namespace BELROBEX.NetworkConfigurator.Wizard
{
	/// <summary>
	/// Handles the wizard data
	/// </summary>
	public class MstpDataHandler : WizardDataHandler, IMstpDataHandler
	{
		/// <summary>
		/// The current step is stored in the wizard data as an int. Only GetServices is pinned to 0
		/// and the rest count up from it, so inserting or reordering members changes which step a
		/// stored number resumes at.
		/// </summary>
		public enum WizardSteps
		{
			GetServices = 0,
			VerifyName,
			RetrieveMstpInstance,
			RetrieveRegionInstance,
			CreateMstpInstance,
			ModifyMstpInstance,
			ModifyRegion,
			GetRegions,
			GetRegionInfo,
			GetVlanServices,
			RetrievePropertiesForMstpInstanceStep,
			VerifyMstpInstanceStep,
			VerifyRegionStep
		}
		
		public MstpDataHandler()
			: base()
		{}

		/// <summary>
		/// A null data object is rejected with a plain Exception rather than an
		/// ArgumentNullException.
		/// </summary>
		public MstpDataHandler(WCFWizardData data)
			: base(data)
		{
			if(data == null)
			{
				throw new Exception("Invalid WCFWizardData, can not be null");
			}
		}
		
		public MstpDataHandler(string wizardType)
			: base(wizardType)
		{}
		
		/// <summary>
		/// The type argument is ignored. Every new session gets MstpWizardData, which is what
		/// TheWizardData's cast relies on.
		/// </summary>
		public override WCFWizardData CreateWizardDataForType(string type)
		{
			return (new MstpWizardData());
		}
		
		protected MstpWizardData TheWizardData
		{
			// This is a direct cast, so a wizard data object of any other type throws
			// InvalidCastException here on first use.
			get { return (MstpWizardData)this.WizardData; }
			set { this.WizardData = value; }
		}
		
		#region IMstpDataHandler implementation
		public WizardSteps WizardStep
		{
			get{return (WizardSteps)this.TheWizardData.WizardStep;}
			set{this.TheWizardData.WizardStep = (int)value;}
		}
		
		public override Common.Address ResultingAddress
		{
			get
			{
				Common.Address resultingAddress = null;
				// Reads the same "CreatedProtocol" slot that CreatedProtocol writes. It yields
				// null when nothing has been created yet.
				List<Common.Address> theList = this.WizardData.GetInvolvedElements<Common.Address>("CreatedProtocol");
				if(theList.Count > 0)
				{
					resultingAddress = theList[0];
				}
				return resultingAddress;
			}
		}
		
		public override string FinishedReport
		{			
			// When ResultingAddress is null, string concatenation treats it as empty, so the
			// report is just the prefix text.
			get{return "Created or modified MSTP protocol: " + ResultingAddress;}
		}
		
		public Common.Address CreatedProtocol
		{
			get { return (Common.Address) this.GetSingleInvolvedElement<Common.Address>("CreatedProtocol");}
			set { this.SetSingleInvolvedElement("CreatedProtocol", value); }
		}
		
		public string Name
		{
			get { return TheWizardData.GetProperty<string>("Name", ""); }
			set { TheWizardData.SetProperty<string>("Name", value); }
		}
		
		/// <summary>
		/// Defaults to 1 when unset. ValidateInstanceId accepts this id even when it is no longer
		/// in AvailableInstanceIds, so an existing instance can keep its own id.
		/// </summary>
		public int OriginalInstanceId
		{
			get { return WizardData.GetProperty<int>("OriginalInstanceId", 1); }
			set { WizardData.SetProperty<int>("OriginalInstanceId", value); }
		}
		
		/// <summary>
		/// Defaults to 1 when unset. The value 0 is reserved for the CIST and is checked in
		/// ValidateInstanceId.
		/// </summary>
		public int InstanceId
		{
			get { return WizardData.GetProperty<int>("InstanceId", 1); }
			set { WizardData.SetProperty<int>("InstanceId", value); }
		}
		
		public string RegionName
		{
			get { return WizardData.GetProperty<string>("RegionName", ""); }
			set { WizardData.SetProperty<string>("RegionName", value); }
		}
		
		public string NewRegionName
		{
			get { return WizardData.GetProperty<string>("NewRegionName", ""); }
			set { WizardData.SetProperty<string>("NewRegionName", value); }
		}
		
		public int RegionRevision
		{
			get { return WizardData.GetProperty<int>("RegionRevision", 1); }
			set { WizardData.SetProperty<int>("RegionRevision", value); }
		}
		
		public bool CIST
		{
			get { return WizardData.GetProperty<bool>("CIST", false); }
			set { WizardData.SetProperty<bool>("CIST", value); }
		}
		
		public List<MstpService> Services
		{
			get { return TheWizardData.Services; }
			set { TheWizardData.Services = value; }
		}
		
		public List<Common.Address> SelectedServices
		{
			get { return TheWizardData.SelectedServices; }
			set { TheWizardData.SelectedServices = value; }
		}
		
		public List<Common.Address> AllSelectedServices
		{
			// Union already drops duplicate addresses. The result is a fresh list, so adding to it
			// does not change either selection.
			get { return TheWizardData.SelectedServices.Union(TheWizardData.SelectedVlanServices).Distinct().ToList(); }
		}
		
		public List<MstpRegion> Regions
		{
			get { return TheWizardData.Regions; }
			set { TheWizardData.Regions = value; }
		}
		
		public int MaxAvailableInstanceIds
		{
			get { return TheWizardData.MaxAvailableInstanceIds; }
			set { TheWizardData.MaxAvailableInstanceIds = value; }
		}
		
		public List<int> AvailableInstanceIds
		{
			get { return TheWizardData.AvailableInstanceIds; }
			set { TheWizardData.AvailableInstanceIds = value; }
		}
		
		public List<MstpVlanService> VlanServices
		{
			get { return TheWizardData.VlanServices; }
			set { TheWizardData.VlanServices = value; }
		}
		
		public List<Common.Address> SelectedVlanServices
		{
			get { return TheWizardData.SelectedVlanServices; }
			set { TheWizardData.SelectedVlanServices = value; }
		}
		
		public List<Common.Address> SelectedInterfaceModules
		{
			get { return TheWizardData.SelectedInterfaceModules; }
			set { TheWizardData.SelectedInterfaceModules = value; }
		}
		
		public List<Common.Address> SelectedL2CPPorts
		{
			get { return TheWizardData.SelectedL2CPPorts; }
			set { TheWizardData.SelectedL2CPPorts = value; }
		}

		public List<Common.Address> SelectedL2CPBePorts
		{
			get { return TheWizardData.SelectedL2CPBePorts; }
			set { TheWizardData.SelectedL2CPBePorts = value; }
		}
		
		public Dictionary<Common.Address, MstpPortProperties> PortPropertiesDictionary
		{
			get { return TheWizardData.PortProperties; }
		}
		
		public Dictionary<Common.Address, int> BridgePrioritiesDictionary
		{
			get { return TheWizardData.BridgePriorities; }
		}

		public List<Common.Address> AffectedProtocols
		{
			get{ return TheWizardData.AffectedProtocols; }
			set{ TheWizardData.AffectedProtocols = value; }
		}
		
		/// <summary>
		/// This and the other Add and Remove methods skip duplicates and unknown addresses and
		/// leave result unchanged, so calling them twice has no further effect.
		/// </summary>
		public void AddService(Common.Address serviceAddress, ref MethodResult result)
		{
			if(!SelectedServices.Contains(serviceAddress))
			{
				SelectedServices.Add(serviceAddress);
			}
		}
		
		public void RemoveService(Common.Address serviceAddress, ref MethodResult result)
		{
			if(SelectedServices.Contains(serviceAddress))
			{
				SelectedServices.Remove(serviceAddress);
			}
		}
		
		public void AddVlanService(Common.Address vlanServiceAddress, ref MethodResult result)
		{
			if(!SelectedVlanServices.Contains(vlanServiceAddress))
			{
				SelectedVlanServices.Add(vlanServiceAddress);
			}
		}
		
		public void RemoveVlanService(Common.Address vlanServiceAddress, ref MethodResult result)
		{
			if(SelectedVlanServices.Contains(vlanServiceAddress))
			{
				SelectedVlanServices.Remove(vlanServiceAddress);
			}
		}
		
		public void AddInterfaceModule(Common.Address cardAddress, ref MethodResult result)
		{
			if(!SelectedInterfaceModules.Contains(cardAddress))
			{
				SelectedInterfaceModules.Add(cardAddress);
			}
		}
		
		public void RemoveInterfaceModule(Common.Address cardAddress, ref MethodResult result)
		{
			if(SelectedInterfaceModules.Contains(cardAddress))
			{
				// Removing a card also removes the settings that hang off it, so no priority or
				// port entry is left for an unselected card.
				SelectedInterfaceModules.Remove(cardAddress);
				// if we have a priority for this card, remove it
				if(BridgePrioritiesDictionary.ContainsKey(cardAddress))
				{
					BridgePrioritiesDictionary.Remove(cardAddress);
				}
				// Remove port properties as well
				foreach(Common.Address portAddress in PortPropertiesDictionary.Keys.Where( p => p.ParentAddress.Equals(cardAddress)).ToList())
				{
					PortPropertiesDictionary.Remove(portAddress);
				}
			}
			// It's not possible to have selected VLAN Service without having a selected InterfaceModule
			// so, if all the interface modules have been unselected, remove the services as well
			if(SelectedInterfaceModules.Count == 0)
			{
				SelectedVlanServices.Clear();
			}
		}
		
		public void AddL2CPPort(Common.Address portAddress, ref MethodResult result)
		{
			if(!SelectedL2CPPorts.Contains(portAddress))
			{
				SelectedL2CPPorts.Add(portAddress);
			}
		}
		
		public void RemoveL2CPPort(Common.Address portAddress, ref MethodResult result)
		{
			if(SelectedL2CPPorts.Contains(portAddress))
			{
				SelectedL2CPPorts.Remove(portAddress);
			}
		}
		
		/// <summary>
		/// This setter and the ones below it create a default MstpPortProperties entry on first
		/// touch and change one field. Fields never set keep that type's defaults.
		/// </summary>
		public void SetPortPriority(Common.Address address, int newPortPriorityValue)
		{
			if(!PortPropertiesDictionary.ContainsKey(address))
			{
				PortPropertiesDictionary.Add(address, new MstpPortProperties());
			}
			PortPropertiesDictionary[address].PortPriority = newPortPriorityValue;
		}
		
		public void SetLinkType(Common.Address address, MstpLinkType newLinkTypeValue)
		{
			if(!PortPropertiesDictionary.ContainsKey(address))
			{
				PortPropertiesDictionary.Add(address, new MstpPortProperties());
			}
			PortPropertiesDictionary[address].LinkType = newLinkTypeValue;
		}
		
		public void SetPortFast(Common.Address address, bool newPortFastValue)
		{
			if(!PortPropertiesDictionary.ContainsKey(address))
			{
				PortPropertiesDictionary.Add(address, new MstpPortProperties());
			}
			PortPropertiesDictionary[address].PortFast = newPortFastValue;
		}
		
		public void SetRootGuard(Common.Address address, bool newRootGuardValue)
		{
			if(!PortPropertiesDictionary.ContainsKey(address))
			{
				PortPropertiesDictionary.Add(address, new MstpPortProperties());
			}
			PortPropertiesDictionary[address].RootGuard = newRootGuardValue;
		}
		
		public void SetBpduGuard(Common.Address address, bool newBpduGuardValue)
		{
			if(!PortPropertiesDictionary.ContainsKey(address))
			{
				PortPropertiesDictionary.Add(address, new MstpPortProperties());
			}
			PortPropertiesDictionary[address].BpduGuard = newBpduGuardValue;
		}
		
		public void SetBpduTransmit(Common.Address address, bool newBpduTransmitValue)
		{
			if(!PortPropertiesDictionary.ContainsKey(address))
			{
				PortPropertiesDictionary.Add(address, new MstpPortProperties());
			}
			PortPropertiesDictionary[address].BpduTransmit = newBpduTransmitValue;
		}
		
		public void SetBpduReceive(Common.Address address, bool newBpduReceiveValue)
		{
			if(!PortPropertiesDictionary.ContainsKey(address))
			{
				PortPropertiesDictionary.Add(address, new MstpPortProperties());
			}
			PortPropertiesDictionary[address].BpduReceive = newBpduReceiveValue;
		}
		
		public void SetPortHelloTime(Common.Address address, int newPortHelloTimeValue)
		{
			if(!PortPropertiesDictionary.ContainsKey(address))
			{
				PortPropertiesDictionary.Add(address, new MstpPortProperties());
			}
			PortPropertiesDictionary[address].HelloTime = newPortHelloTimeValue;
		}
		
		public void SetPathCost(Common.Address address, int newPathCostValue)
		{
			if(!PortPropertiesDictionary.ContainsKey(address))
			{
				PortPropertiesDictionary.Add(address, new MstpPortProperties());
			}
			PortPropertiesDictionary[address].PathCost = newPathCostValue;
		}
		
		public void SetBridgePriority(Common.Address address, int newBridgePriorityValue)
		{
			// Adds or overwrites, so the last value set for a card wins.
			if(!BridgePrioritiesDictionary.ContainsKey(address))
			{
				BridgePrioritiesDictionary.Add(address, newBridgePriorityValue);
			}
			else
			{
				BridgePrioritiesDictionary[address] = newBridgePriorityValue;
			}
		}
		
		public void ClearPortProperties()
		{
			// Clears the same dictionary that PortPropertiesDictionary exposes.
			// ClearBridgePriorities does the same for BridgePrioritiesDictionary.
			TheWizardData.PortProperties.Clear();
		}
		
		public void ClearBridgePriorities()
		{
			TheWizardData.BridgePriorities.Clear();
		}
		
		public List<MstpServiceElement> GetAvailableElementsForService(Common.Address serviceAddress) 
		{
			List<MstpServiceElement> elementList = new List<MstpServiceElement>();
			// SingleOrDefault throws InvalidOperationException if two loaded services share the
			// address.
			MstpService service = this.Services.SingleOrDefault(s => s.Address.Equals(serviceAddress));
			if(service != null)
			{
				// Returns the service's own Elements list rather than a copy. An unknown address
				// gets a new empty list instead of null.
				elementList = service.Elements;
			}
			return elementList;
		}
		
		// Validates the intended InstanceId according to specifics.
		// An error will be added to result object if deemed necessary.
		public void ValidateInstanceId(ref MethodResult result)
		{
			int instanceId = this.InstanceId;
				
			// there are no available instanceIds for input region name
			// and instanceId is not == 0 (CIST)
			if(!CIST &&
			   (CreatedProtocol == null) &&
			   !AvailableInstanceIds.Any() &&
			   SelectedServices.Any() && VlanServices.Any() )
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpMaxNumberOfInstancesReached,new object[]{MaxAvailableInstanceIds, RegionName}));
			}
			else
			{
				// This covers both id 0 without CIST and CIST with a non-zero id, and both report
				// MstpInstanceId0OnlyForCist. For example, CIST with id 3 is an error, while CIST
				// with id 0 passes.
				if(instanceId == 0 || CIST)
				{
					/// no instance if this is a cistInstance
					if(!CIST)
					{
						result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpInstanceId0OnlyForCist));
					}
					else
					{
						/// We can not have proprties with it
						if(instanceId != 0)
						{
							result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpInstanceId0OnlyForCist));
						}
					}
				}
				else
				{
					/// invalid if it is not between 1 and maxAvailableInstanceIds
					if(instanceId < 1 || instanceId > MaxAvailableInstanceIds)
					{
						result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpInstanceIdOutOfRange,new object[]{1,MaxAvailableInstanceIds, instanceId}));
					}
					/// invalid if is not one of the available ones
					else if(AvailableInstanceIds.Any() &&
					   !AvailableInstanceIds.Contains(instanceId) &&
					   OriginalInstanceId != instanceId)
					{
						result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpInstanceIdNotAvailable, new object[]{instanceId}));
					}
				}
			}
		}
		#endregion
	}
}
