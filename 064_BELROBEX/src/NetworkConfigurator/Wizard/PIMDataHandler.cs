/*
 * Keeps the state of a PIM setup wizard in a PIMWizardData object and exposes it as typed
 * properties. Its methods validate and apply edits to four linked selections: VRFs, interfaces,
 * rendezvous point candidates and bootstrap candidates. The last three are dictionaries keyed by a
 * VRF plus interface pair. Each edit reads a collection through its property, changes it and
 * assigns it back through the setter. Adding or removing a VRF or interface cascades to the other
 * selections, and IsValid checks the collected state before the wizard finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;

namespace BELROBEX.NetworkConfigurator.Wizard
{
	/// <summary>
	/// Failed edits never throw on purpose; they append an NCMethodResult error code to the
	/// caller's MethodResult and leave the selection unchanged.
	/// </summary>
	public class PIMDataHandler : WizardDataHandler, IPIMDataHandler
	{
		public PIMDataHandler(WCFWizardData data)
			: base(data)
		{
			//Nothing to do.
		}

		/// <summary>
		/// Builds its own data through the virtual CreateWizardDataForType, which in this class
		/// yields a PIMWizardData for the PIM wizard type.
		/// </summary>
		public PIMDataHandler()
		{
			WizardData = CreateWizardDataForType(PIMWizard.WizardType);
		}

		public PIMDataHandler(string wizardType)
			: base(wizardType)
		{
			//Nothing to do.
		}

		/// <summary>
		/// The as cast yields null when WizardData is some other type, so every property backed by
		/// it would then throw a NullReferenceException.
		/// </summary>
		private PIMWizardData TheWizardData
		{
			get
			{
				return WizardData as PIMWizardData;
			}
		}

		/// <summary>
		/// Supplies the concrete data type that TheWizardData expects; the parameterless
		/// constructor relies on this override.
		/// </summary>
		public override WCFWizardData CreateWizardDataForType(string type)
		{
			return new PIMWizardData(type);
		}

		/// <summary>
		/// Reads the "Created PIM Feature" involved-element list, which the CreatedProtocol setter
		/// fills, and returns its first entry or null when it is empty.
		/// </summary>
		public override BELROBEX.Common.Address ResultingAddress
		{
			get
			{
				Address createdPim = null;
				List<Address> involvedElements = WizardData.GetInvolvedElements<Address>("Created PIM Feature");
				if (involvedElements.Count > 0)
				{
					createdPim = involvedElements[0];
				}
				return createdPim;
			}
		}
		
		public override string FinishedReport
		{
			get
			{
				return "created or modified PIM: " + ResultingAddress;
			}
		}

		/// <summary>
		/// WizardData stores the step as a plain int, so values pass through a cast in both
		/// directions.
		/// </summary>
		public PIMWizardStep WizardStep
		{
			get { return (PIMWizardStep)WizardData.WizardStep; }
			set { WizardData.WizardStep = (int)value; }
		}

		public bool AllowPorts
		{
			get { return TheWizardData.AllowPorts; }
			set { TheWizardData.AllowPorts = value; }
		}

		public bool ModifyMode
		{
			get { return TheWizardData.ModifyMode; }
			set { TheWizardData.ModifyMode = value; }
		}

		public string Name
		{
			get { return TheWizardData.Name; }
			set { TheWizardData.Name = value; }
		}

		public int ComponentNumber
		{
			get { return TheWizardData.ComponentNumber; }
			set { TheWizardData.ComponentNumber = value; }
		}

		/// <summary>
		/// The out parameter is reset to OK first, so errors the caller collected before are not
		/// carried into this result.
		/// </summary>
		public void SetComponentNumber(int number, out MethodResult result)
		{
			result = MethodResult.OK;
			if (AvailableComponentNumbers.Contains(number))
			{
				ComponentNumber = number;
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMComponentNumberIsNotAvailable, number));
			}
		}

		public List<int> AvailableComponentNumbers
		{
			get { return TheWizardData.AvailableComponentNumbers; }
			set { TheWizardData.AvailableComponentNumbers = value; }
		}

		public List<int> UsedComponentNumbers
		{
			get { return TheWizardData.UsedComponentNumbers; }
			set { TheWizardData.UsedComponentNumbers = value; }
		}

		public int HoldTime
		{
			get { return TheWizardData.HoldTime; }
			set { TheWizardData.HoldTime = value; }
		}
		
		public List<Address> SelectedLoadOwners
		{
			get { return TheWizardData.SelectedLoadOwners; }
			set { TheWizardData.SelectedLoadOwners = value; }
		}

		public List<VRFData> AvailableVrfs
		{
			get { return TheWizardData.AvailableVRFs; }
			set { TheWizardData.AvailableVRFs = value; }
		}

		public List<Address> SelectedVrfs
		{
			get { return TheWizardData.SelectedVRFs; }
			set { TheWizardData.SelectedVRFs = value; }
		}
		
		public Dictionary<ProtocolAndInterfaceAddressKey, PIMInterface> SelectedInterfaces
		{
			get { return TheWizardData.SelectedInterfaces; }
			set { TheWizardData.SelectedInterfaces = value; }
		}
		
		/// <summary>
		/// Does nothing and reports no error when the VRF is already selected or when no available
		/// VRF has the same name.
		/// </summary>
		public void AddVrf(Address vrfAddress, bool addAllInterfaces, ref MethodResult result)
		{
			List<Address> selectedVrfs = SelectedVrfs;
			if (!selectedVrfs.Contains(vrfAddress))
			{
				foreach (VRFData existingVrf in AvailableVrfs)
				{
					// VRFs are matched here by Name, while AddInterface matches its parent VRF
					// with Equals.
					if (existingVrf.VRFAddress.Name == vrfAddress.Name)
					{
						selectedVrfs.Add(vrfAddress);
						// With addAllInterfaces each router port and then each VLAN of the VRF is
						// added through AddInterface, which may add errors to result for entries
						// it refuses.
						if (addAllInterfaces)
						{
							foreach (VRFPort port in existingVrf.RouterPorts)
							{
								AddInterface(vrfAddress, port.PortAddress, ref result);
							}
							
							foreach (VRFVirtualLan vlan in existingVrf.Vlans)
							{
								AddInterface(vrfAddress, vlan.VirtualLanAddress, ref result);
							}
						}					
						SelectedVrfs = selectedVrfs;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Removes the first selected VRF whose name matches, then drops every selected interface
		/// of that VRF through RemoveInterface, which also clears its rendezvous point and
		/// bootstrap entries.
		/// </summary>
		public void RemoveVrf(Address vrfAddress, ref MethodResult result)
		{
			List<Address> selectedVrfs = SelectedVrfs;
			foreach (Address vrf in selectedVrfs)
			{
				if (vrf.Name == vrfAddress.Name)
				{
					// The method returns right after this removal, so the foreach over
					// selectedVrfs is never advanced on the changed list.
					selectedVrfs.Remove(vrf);
					// Iterates over a ToList copy of the keys because RemoveInterface deletes
					// entries from SelectedInterfaces during the loop.
					foreach (ProtocolAndInterfaceAddressKey interfaceKey in SelectedInterfaces.Keys.ToList())
					{
						if (interfaceKey.VRFAddress.Name == vrfAddress.Name)
						{
							RemoveInterface(vrf, interfaceKey.InterfaceAddress, ref result);
						}
					}
					SelectedVrfs = selectedVrfs;
					return;
				}
			}
			// Reached only when no selected VRF has the given name.
			result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMVrfNotAvailable, Name, vrfAddress.ToString()));
		}
		
		/// <summary>
		/// An interface is accepted when its key is not yet selected, its VRF is in AvailableVrfs
		/// and it is either one of that VRF's VLANs or any port address. Every other case, a
		/// duplicate included, reports PIMInterfaceIsNotAvailable.
		/// </summary>
		public void AddInterface(Address vrfAddress, Address interfaceAddress, ref MethodResult result)
		{
			var selectedInterfaces = SelectedInterfaces;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);
			bool wasAdded = false;
			if (!selectedInterfaces.ContainsKey(interfaceKey))
			{
				VRFData parentVrf = AvailableVrfs.FirstOrDefault(v => v.VRFAddress.Equals(vrfAddress));
				if (parentVrf != null)
				{
					if (parentVrf.Vlans.FirstOrDefault(v => v.VirtualLanAddress.Equals(interfaceAddress)) != null
						|| interfaceAddress.AddressType == AddressType.PortAddress)
					{
						selectedInterfaces.Add(interfaceKey, new PIMInterface(vrfAddress, interfaceAddress));
						SelectedInterfaces = selectedInterfaces;
						wasAdded = true;
						// Selecting an interface of an unselected VRF also selects the VRF,
						// without adding its other interfaces.
						if (!SelectedVrfs.Contains(vrfAddress))
						{
							AddVrf(vrfAddress, false, ref result);
						}
					}
				}
			}
			if (!wasAdded)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMInterfaceIsNotAvailable, interfaceAddress.ToString()));
			}
		}

		/// <summary>
		/// Unknown keys are ignored without an error. Removing the last interface of a VRF also
		/// deselects the VRF.
		/// </summary>
		public void RemoveInterface(Address vrfAddress, Address interfaceAddress, ref MethodResult result)
		{
			var selectedInterfaces = SelectedInterfaces;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);
			if (selectedInterfaces.ContainsKey(interfaceKey))
			{
				selectedInterfaces.Remove(interfaceKey);		
				// The ContainsKey checks keep the two candidate setters from reporting a missing
				// entry. With state false their priority arguments, 192 and 1 here, are not used.
				if (SelectedRvPoints.ContainsKey(interfaceKey))
				{
					SetInterfaceAsRvPointCandidate(interfaceKey.VRFAddress, interfaceKey.InterfaceAddress, false, 192, ref result);
				}
				if (SelectedBootstraps.ContainsKey(interfaceKey))
				{
					SetInterfaceAsBootstrapCandidate(interfaceKey.VRFAddress, interfaceKey.InterfaceAddress, false, 1, ref result);
				}
				SelectedInterfaces = selectedInterfaces;
				bool allInterfacesUnselected = true;

				// VRFs are compared by Name here, so an interface under an equally named VRF
				// address keeps the VRF selected.
				foreach (ProtocolAndInterfaceAddressKey iFace in selectedInterfaces.Keys)
				{
					if (iFace.VRFAddress.Name == vrfAddress.Name)
					{
						allInterfacesUnselected = false;
						break;
					}
				}
				// The Any check keeps a removal that RemoveVrf started from calling RemoveVrf
				// again, since that VRF is already gone from the list.
				if (allInterfacesUnselected && SelectedVrfs.Any(v => v.Name == vrfAddress.Name))
				{
					RemoveVrf(vrfAddress, ref result);
				}
			}
		}
		
		public Dictionary<ProtocolAndInterfaceAddressKey, PIMRvPoint> SelectedRvPoints
		{
			get { return TheWizardData.SelectedRvPoints; }
			set { TheWizardData.SelectedRvPoints = value; }
		}

		/// <summary>
		/// With state false the candidate is removed, or an error is added if it was missing. With
		/// state true the interface must already be selected, and the new entry gets the given
		/// priority.
		/// </summary>
		public void SetInterfaceAsRvPointCandidate(Address vrfAddress, Address interfaceAddress, bool state, int priority, ref MethodResult result)
		{
			var selectedRVs = SelectedRvPoints;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);
			if (!state)
			{
				if (selectedRVs.ContainsKey(interfaceKey))
				{
					selectedRVs.Remove(interfaceKey);
				}
				else
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointNotAvailable, Name, vrfAddress.ToString(), vrfAddress.ToString()));
				}
			}
			else
			{
				if (SelectedInterfaces.ContainsKey(interfaceKey))
				{
					if (state)
					{
						var newRv = new PIMRvPoint(vrfAddress, interfaceAddress);
						newRv.Priority = priority;
						// Dictionary.Add throws an ArgumentException if this key is already a
						// candidate.
						selectedRVs.Add(interfaceKey, newRv);
					}
					SelectedRvPoints = selectedRVs;
				}
				else
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMInterfaceIsNotAvailable, vrfAddress.ToString()));
				}
			}
		}
		
		public Dictionary<ProtocolAndInterfaceAddressKey, PIMBootstrap> SelectedBootstraps
		{
			get { return TheWizardData.SelectedBootstraps; }
			set { TheWizardData.SelectedBootstraps = value; }
		}
		
		/// <summary>
		/// Follows the same rules as SetInterfaceAsRvPointCandidate, but for bootstrap candidates.
		/// </summary>
		public void SetInterfaceAsBootstrapCandidate(Address vrfAddress, Address interfaceAddress, bool state, int priority, ref MethodResult result)
		{
			var selectedBootstraps = SelectedBootstraps;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);
			if (!state)
			{
				if (selectedBootstraps.ContainsKey(interfaceKey))
				{
					selectedBootstraps.Remove(interfaceKey);
				}
				else
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMBootstrapNotAvailable, vrfAddress.ToString()));
				}
			}
			else
			{
				if (SelectedInterfaces.ContainsKey(interfaceKey))
				{
					if (state)
					{
						var newBsr = new PIMBootstrap(vrfAddress, interfaceAddress);
						newBsr.Priority = priority;
						selectedBootstraps.Add(interfaceKey, newBsr);
					}
					SelectedBootstraps = selectedBootstraps;
				}
				else
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMInterfaceIsNotAvailable, vrfAddress.ToString()));
				}
			}
		}
		
		/// <summary>
		/// This setter and the three after it change one field of an already selected PIMInterface
		/// in place. A key that is not selected adds PIMInterfaceIsNotAvailable instead.
		/// </summary>
		public void SetInterfaceMessageInterval(Address vrfAddress, Address interfaceAddress, int value, ref MethodResult result)
		{
			var selectedInterfaces = SelectedInterfaces;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);
			if (selectedInterfaces.ContainsKey(interfaceKey))
			{
				selectedInterfaces[interfaceKey].MessageInterval = value;
				SelectedInterfaces = selectedInterfaces;
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMInterfaceIsNotAvailable, vrfAddress.ToString()));
			}
		}

		public void SetInterfaceQueryInterval(Address vrfAddress, Address interfaceAddress, int value, ref MethodResult result)
		{
			var selectedInterfaces = SelectedInterfaces;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);
			if (selectedInterfaces.ContainsKey(interfaceKey))
			{
				selectedInterfaces[interfaceKey].QueryInterval = value;
				SelectedInterfaces = selectedInterfaces;
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMInterfaceIsNotAvailable, vrfAddress.ToString()));
			}
		}

		public void SetInterfaceDrPriority(Address vrfAddress, Address interfaceAddress, int value, ref MethodResult result)
		{
			var selectedInterfaces = SelectedInterfaces;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);
			if (selectedInterfaces.ContainsKey(interfaceKey))
			{
				selectedInterfaces[interfaceKey].DrPriority = value;
				SelectedInterfaces = selectedInterfaces;
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMInterfaceIsNotAvailable, vrfAddress.ToString()));
			}
		}

		public void SetInterfaceHoldTime(Address vrfAddress, Address interfaceAddress, int value, ref MethodResult result)
		{
			var selectedInterfaces = SelectedInterfaces;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);
			if (selectedInterfaces.ContainsKey(interfaceKey))
			{
				var interfaceOfPIMLoadNew = selectedInterfaces[interfaceKey];
				if (interfaceOfPIMLoadNew != null)
				{
					interfaceOfPIMLoadNew.HoldTime = value;
					SelectedInterfaces = selectedInterfaces;
				}
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMInterfaceIsNotAvailable, vrfAddress.ToString()));
			}
		}

		/// <summary>
		/// Changes the priority of an existing rendezvous point candidate. A null entry under an
		/// existing key is skipped without an error.
		/// </summary>
		public void SetRvPointPriority(Address vrfAddress, Address interfaceAddress, int value, ref MethodResult result)
		{
			var selectedRVs = SelectedRvPoints;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);
			if (selectedRVs.ContainsKey(interfaceKey))
			{
				var rvPoint = selectedRVs[interfaceKey];
				if (rvPoint != null)
				{
					rvPoint.Priority = value;
					SelectedRvPoints = selectedRVs;
				}
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointNotAvailable, Name, vrfAddress.ToString(), vrfAddress.ToString()));
			}
		}

		public void SetBootstrapPriority(Address vrfAddress, Address interfaceAddress, int value, ref MethodResult result)
		{
			var selectedBSs = SelectedBootstraps;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);
			if (selectedBSs.ContainsKey(interfaceKey))
			{
				var bootstrap = selectedBSs[interfaceKey];
				if (bootstrap != null)
				{
					bootstrap.Priority = value;
					SelectedBootstraps = selectedBSs;
				}
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMBootstrapNotAvailable, Name, vrfAddress.ToString(), vrfAddress.ToString()));
			}
		}

		/// <summary>
		/// A new range is checked against a per-VRF limit, then parsed as a multicast address, then
		/// its first octet is checked, and finally it is tested for overlap with this candidate's
		/// existing ranges. It is added only if every step passes.
		/// </summary>
		public void AddRvPointRange(Address vrfAddress, Address interfaceAddress, string value, ref MethodResult result)
		{
			var selectedRVs = SelectedRvPoints;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);
			if (selectedRVs.ContainsKey(interfaceKey))
			{
				var rvPoint = selectedRVs[interfaceKey];
				if (rvPoint != null)
				{
					// The limit covers every rendezvous point range of this VRF plus its entry in
					// AmountOfMCRangesPerVRF. For example, 15 ranges plus 5 gives 20 and is
					// refused, while 14 plus 5 gives 19 and allows one more. The indexer throws
					// KeyNotFoundException if the VRF has no entry.
					if (SelectedRvPoints.Where(rv => rv.Key.VRFAddress.Equals(vrfAddress)).SelectMany(rv => rv.Value.Ranges).Count() + AmountOfMCRangesPerVRF[vrfAddress] >= 20)
					{
						result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointNumberOfAllowedRangesExceeded, interfaceAddress, 20));
					}
					else
					{
						IPAddressHelper maxRange = IPAddressHelper.FromStringMulticastAddress(value, ref result);
						if (result.Success)
						{
							// A value whose text before the first dot is 232 is refused even
							// though it parsed as a multicast address.
							if (value.Split('.')[0].Equals("232"))
							{
								result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointRangeHasNoValidIPAddress, value, vrfAddress.ToString(), interfaceAddress.ToString()));
							}
							else
							{
								// The first existing range that overlaps the new one stops the
								// method with PIMRangeOverlaps, and nothing is added.
								foreach (string range in rvPoint.Ranges)
								{
									IPAddressHelper currRange = IPAddressHelper.FromStringMulticastAddress(range, ref result);
									if (currRange.OverlapsWith(maxRange))
									{
										result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRangeOverlaps, maxRange, currRange));
										return;
									}
								}
								rvPoint.Ranges.Add(value);
								SelectedRvPoints = selectedRVs;
							}
						}
						else
						{
							result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointRangeHasNoValidIPAddress, value, vrfAddress.ToString(), interfaceAddress.ToString()));
						}
					}
				}
				else
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointRangeHasNoValidIPAddress, value, vrfAddress.ToString(), interfaceAddress.ToString()));
				}
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointNotAvailable, vrfAddress.ToString()));
			}
		}
		
		/// <summary>
		/// Removes one range by exact string match, so a differently written form of the same range
		/// is reported as not available.
		/// </summary>
		public void RemoveRvPointRange(Address vrfAddress, Address interfaceAddress, string value, ref MethodResult result)
		{
			var selectedRVs = SelectedRvPoints;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);

			if (selectedRVs.ContainsKey(interfaceKey))
			{
				var rvPoint = selectedRVs[interfaceKey];
				if (rvPoint != null)
				{
					if (rvPoint.Ranges.Contains(value))
					{
						rvPoint.Ranges.Remove(value);
						SelectedRvPoints = selectedRVs;
					}
					else
					{
						result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointRangeIsNotAvailable, value, vrfAddress.ToString()));
					}
				}
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointNotAvailable, vrfAddress.ToString()));
			}
		}
		
		/// <summary>
		/// Clears the candidate's ranges but keeps the candidate itself selected.
		/// </summary>
		public void RemoveAllRvPointRanges(Address vrfAddress, Address interfaceAddress, ref MethodResult result)
		{
			var selectedRVs = SelectedRvPoints;
			var interfaceKey = new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress);
			if (selectedRVs.ContainsKey(interfaceKey))
			{
				selectedRVs[interfaceKey].Ranges.Clear();
				SelectedRvPoints = selectedRVs;
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMRvPointNotAvailable, vrfAddress.ToString()));
			}
		}

		/// <summary>
		/// Compares VRFs and interfaces by their ToString forms. Ports are searched before VLANs in
		/// every matching available VRF, and the selected interfaces are searched only when no
		/// match is found there.
		/// </summary>
		public string GetIpAddress(Address vrfAddress, Address interfaceAddress)
		{
			foreach (var vrf in AvailableVrfs)
			{
				if (vrf.VRFAddress.ToString() == vrfAddress.ToString())
				{
					foreach (var port in vrf.RouterPorts)
					{
						if (port.PortAddress.ToString() == interfaceAddress.ToString())
						{
							return port.IPAddress;
						}
					}
					foreach (var vlan in vrf.Vlans)
					{
						if (vlan.VirtualLanAddress.ToString() == interfaceAddress.ToString())
						{
							return vlan.IPAddress;
						}
					}
				}
			}
			foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, PIMInterface> sel in SelectedInterfaces)
			{
				if (sel.Key.VRFAddress.ToString() == vrfAddress.ToString() && sel.Key.InterfaceAddress.ToString() == interfaceAddress.ToString())
				{
					return sel.Value.IpAddress;
				}
			}
			// An empty string means no IP address was found for the pair.
			return string.Empty;
		}
		
		/// <summary>
		/// The setter clears the "LoadOwner" list before adding, so the getter's FirstOrDefault
		/// returns the value last set, or null if none was set.
		/// </summary>
		public Address LoadOwner
		{
			get
			{
				return WizardData.GetInvolvedElements<Address>("LoadOwner").FirstOrDefault();
			}
			set
			{
				WizardData.ClearInvolvedElementList("LoadOwner");
				WizardData.AddInvolvedElement("LoadOwner", value);
			}
		}

		public Dictionary<Address, int> NumberOfSelectableInterfacesPerVRF
		{
			get { return TheWizardData.NumberOfSelectableInterfacesPerVRF; }
			set { TheWizardData.NumberOfSelectableInterfacesPerVRF = value; }
		}

		/// <summary>
		/// Shares the "Created PIM Feature" list with ResultingAddress, so a value set here is what
		/// ResultingAddress and FinishedReport then show.
		/// </summary>
		public Address CreatedProtocol
		{
			get { return ResultingAddress; }
			set
			{
				WizardData.ClearInvolvedElementList("Created PIM Feature");
				WizardData.AddInvolvedElement("Created PIM Feature", value);
			}
		}

		/// <summary>
		/// Counts multicast ranges per VRF, and AddRvPointRange adds them to the rendezvous point
		/// ranges when it checks the 20-range limit.
		/// </summary>
		public Dictionary<Address, int> AmountOfMCRangesPerVRF
		{
			get
			{
				return TheWizardData.AmountOfMCRangesPerVRF;
			}
			set
			{
				TheWizardData.AmountOfMCRangesPerVRF = value;
			}
		}

		/// <summary>
		/// Runs the count check with a throw-away MethodResult, so callers get only the bool and no
		/// error details.
		/// </summary>
		public bool HasValidInterfaceSelection
		{
			get
			{
				MethodResult result = new MethodResult();
				return HasValidInterfaceSelectionCount(SelectedInterfaces, ref result);
			}
		}

		/// <summary>
		/// Fails when any VRF with a limit in NumberOfSelectableInterfacesPerVRF has more selected
		/// interfaces than that limit, and adds an error for the first such VRF. An empty selection
		/// also fails, but adds no error here.
		/// </summary>
		private bool HasValidInterfaceSelectionCount(Dictionary<ProtocolAndInterfaceAddressKey, PIMInterface> selectedInterfaces, ref MethodResult result)
		{
			foreach (KeyValuePair<Address, int> keyPair in NumberOfSelectableInterfacesPerVRF)
			{
				if (selectedInterfaces.Where(i => (i.Key).VRFAddress.Equals(keyPair.Key)).Count() > keyPair.Value)
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMNumberOfInterfacesPerComponentExceeded, keyPair.Value, keyPair.Key, 16));
					return false;
				}
			}
			// Don't allow VRFs with PIM, but without interfaces, they are just a nonsense.
			if (!selectedInterfaces.Any())
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Runs every check and collects all errors instead of stopping at the first one. The
		/// return value is result.Success, so errors already in result before the call also make it
		/// false.
		/// </summary>
		public bool IsValid(ref MethodResult result)
		{
			// The component number must be from 2 to 6, and outside modify mode it must also be in
			// AvailableComponentNumbers.
			if (ComponentNumber > 6 || ComponentNumber < 2)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMInvalidComponentNumber, ComponentNumber, 2, 6));
			}
			if (!AvailableComponentNumbers.Contains(ComponentNumber) && !this.ModifyMode)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMComponentNumberIsNotAvailable, ComponentNumber.ToString()));
			}

			if (SelectedInterfaces.Count == 0)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMNoInterfaceSelected, Name));
			}
			// Its bool result is ignored here. Only its over-limit error counts, since the empty
			// case is already reported just above.
			HasValidInterfaceSelectionCount(SelectedInterfaces, ref result);

			foreach (var selectedInterface in SelectedInterfaces.Values)
			{
				selectedInterface.Validate(ref result);
			}

			List<Address> availableVRFs = new List<Address>();
			foreach (VRFData vrf in AvailableVrfs)
			{
				availableVRFs.Add(vrf.VRFAddress);
			}
			foreach (Address vrf in this.SelectedVrfs)
			{
				if (!availableVRFs.Contains(vrf))
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMVrfNotAvailable, vrf.ToString()));
				}
			}
			// HoldTime is valid from 3 to 255; for example, 2 and 256 are both rejected.
			if ((HoldTime < 3) || (HoldTime > 255))
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMHoldTimeIsNotValid, HoldTime.ToString()));
			}

			// A valid setup needs at least one rendezvous point candidate and at least one
			// bootstrap candidate, and each entry also validates itself.
			if (SelectedRvPoints.Count == 0)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMNoRendezVousPointsSelected, Name));
			}
			foreach (var rv in SelectedRvPoints.Values)
			{
				rv.Validate(ref result);
			}

			if (SelectedBootstraps.Count == 0)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMNoBootstrapsSelected, Name));
			}
			foreach (var selectedBootstrap in SelectedBootstraps.Values)
			{
				selectedBootstrap.Validate(ref result);
			}
			return result.Success;
		}

		/// <summary>
		/// Turns the two known error strings into GUI error codes. Any other non-empty string
		/// leaves result as OK.
		/// </summary>
		public static void CheckErrors(string error, ref MethodResult result)
		{
			result = MethodResult.OK;
			if (error != string.Empty)
			{
				if (error == "NameCannotBeEmpty")
				{
					result.AddErrorCode(new GuiMethodResult(GuiErrorCode.NameCannotBeEmpty, error));
				}
				else if (error == "PIMToMannyInterfacesSelected")
				{
					result.AddErrorCode(new GuiMethodResult(GuiErrorCode.PIMToMannyInterfacesSelected, error));
				}
			}
		}

		/// <summary>
		/// The literal ".../" and an empty string are skipped, so only other input reaches the
		/// multicast parser, which adds any errors to result.
		/// </summary>
		public static void CheckIpAddressAndSubnetMask(string ipAddress, ref MethodResult result)
		{
			if ((ipAddress != ".../") && (ipAddress != ""))
			{
				IPAddressHelper.FromStringMulticastAddress(ipAddress, ref result);
			}
		}
	}
}
