/*
 * Implements a static routing protocol tied to a single virtual router. The rule list and the
 * maximum rule count are not fields: they are stored as properties on the virtual router's
 * protocol-dependent element, and each rule is kept as a string through StaticRoutingRule.ToString
 * and FromString. Unload and PDE-modification scenarios work out which rules to add and delete,
 * then pass them to IStaticRoutingElement.LoadStaticRouting. Registered instances answer an
 * interface-address domain event by reporting this protocol when an address clashes with a rule.
 * StaticRoutingType is the matching protocol type, and it yields only empty scenarios or null
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.NetworkConfigurator.Routing
{
	public class StaticRouting : NCProtocol, IStaticRouting, IDomainEventHandler<BELROBEX.NetworkConfigurator.VRFWizard.IDoesInterfaceIpAddressModificationInterfereWithOtherProtocols>
	{
		#region Construction

		/// <summary>
		/// Standard constructor.
		/// </summary>
		/// <param name="nc">The network configurator instance.</param>
		/// <param name="virtualRouter">A virtual router instance.</param> 
		public StaticRouting(INetworkElementContainer nc, IVirtualRouter virtualRouter, ref MethodResult result)
			: base(nc, virtualRouter, ProtocolTypeName, ref result, true)
		{
			// Adds the virtual router as a ProtocolAddress dependent element. Any error goes into
			// result instead of stopping the constructor.
			AddElementToProtocol(virtualRouter, ref result);
			
			// Only the first card the virtual router involves is attached. With no cards, the
			// protocol depends on the virtual router alone.
			var applicationVepSide = virtualRouter.GetAllInvolvedCards().FirstOrDefault();
			if (applicationVepSide != null)
			{
				AddElementToProtocol(applicationVepSide, ref result);
			}


			// Instances flagged as MeasuredModel are not registered, so only the other instances
			// receive the interface-address domain event. The other two constructors follow the
			// same rule.
			if (!MeasuredModel)
			{
				BELROBEX.Common.DomainEvents.Register(this);
			}
		}

		/// <summary>
		/// The protocol takes its name from the virtual router rather than from a card.
		/// </summary>
		protected override IElementNc GetElementForProtocolName()
		{
			return VirtualRouter;
		}

		/// <summary>
		/// Create an instance based on its (unique) nc.
		/// </summary>
		/// <param name="nc">The network configurator instance.</param>
		/// <param name="name">The name of the instance.</param>
		/// <param name="guid">The guid of the instance.</param>
		public StaticRouting(INetworkElementContainer nc, string name, Guid guid)
			: base(nc, name, ProtocolTypeName, guid)
		{
			if (!MeasuredModel)
			{
				BELROBEX.Common.DomainEvents.Register(this);
			}
		}

		/// <summary>
		/// Create an instance based on a database id.
		/// </summary>
		/// <param name="nc">The network configurator instance.</param>
		/// <param name="databaseId">The database id.</param>
		public StaticRouting(INetworkElementContainer nc, int databaseId)
			: base(nc, databaseId)
		{
			if (!MeasuredModel)
			{
				BELROBEX.Common.DomainEvents.Register(this);
			}
		}
		#endregion

		#region PropertyNameDefinitions

		/// <summary>
		/// Evaluates to "StaticRouting". Both the constructor and StaticRoutingType use it as the
		/// protocol type name.
		/// </summary>
		public static string ProtocolTypeName
		{
			get { return typeof(StaticRouting).Name; }
		}

		#endregion



		#region Properties

		/// <summary>
		/// Yields null unless exactly one ProtocolAddress dependent element is an IVirtualRouter,
		/// so zero or several matches both give null. Most members below use the result without a
		/// null check, so a virtual router must be attached first.
		/// </summary>
		public IVirtualRouter VirtualRouter
		{
			get
			{
				IVirtualRouter virtualRouter = null;

				var elements = GetDependentNetworkElements<IVirtualRouter>(AddressType.ProtocolAddress);
				if (elements.Count == 1)
				{
					virtualRouter = elements[0];
				}
				return virtualRouter;
			}
		}

		public List<StaticRoutingRule> Rules
		{
			get
			{
				var result = MethodResult.OK;
				// Read errors land in a local result and are dropped. Strings that FromString
				// cannot parse, that is where it returns null, are skipped silently.
				var value = GetPropertyValueList<string>(VirtualRouter, typeof(RoutingTableRules).Name, ref result, false);
				var list = new List<StaticRoutingRule>();
				foreach (var routing in value)
				{
					var rule = StaticRoutingRule.FromString(routing);
					if (rule != null)
					{
						list.Add(rule);
					}
				}
				// Each get builds a new list, so changing the returned list changes nothing
				// stored. Assign the edited list back through the setter.
				return list;

			}
			// Replaces the whole stored list with one ToString entry per rule. Errors written to
			// result are discarded.
			set
			{
				var result = MethodResult.OK;
				var list = new List<string>();
				foreach (var rule in value)
				{
					list.Add(rule.ToString());
				}
				SetPropertyValueList(VirtualRouter, typeof(RoutingTableRules).Name, list, ref result, false);
			}
		}

		public int MaxAllowedRules
		{
			get
			{

				var result = MethodResult.OK;
				// Read from the MaxRoutingRules property on the virtual router's element, and any
				// error is ignored.
				return GetPropertyValue<int>(VirtualRouter, typeof(MaxRoutingRules).Name, ref result, false);

			}
			set
			{
				var result = MethodResult.OK;
				SetPropertyValue<int>(VirtualRouter, typeof(MaxRoutingRules).Name, value, ref result, false);
			}
		}



		#endregion


		#region Overrides

		/// <summary>
		/// These empty classes serve as property definitions, and their type names act as the
		/// property keys used above.
		/// </summary>
		private class RoutingTableRules : NCPropertyImplementation<string>
		{

		}

		private class MaxRoutingRules : NCPropertyImplementation<int>
		{

		}

		public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
		{
			List<IProperty> propertyList = new List<IProperty>();

			//Only one virtual router is allowed
			if (elementList.Count == 1)
			{
				var element = elementList[0];
				if ((element.AddressType == AddressType.ProtocolAddress && element is IVirtualRouter))
				{

					//Static routing is configurable per virtual router
					propertyList.Add(new GenericNCSequentialListProperty<string>(null, (RoutingTableRules)Activator.CreateInstance<RoutingTableRules>()));
                    propertyList.Add(new GenericNCProperty<int>(null, (MaxRoutingRules)Activator.CreateInstance<MaxRoutingRules>(), false));
				}
			}

			return propertyList;
		}


		/// <summary>
		/// Allows one static routing protocol per virtual router and any number per card. Every
		/// other address type gets 0.
		/// </summary>
		public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
		{
			var maxAllowed = 0;
			if (element.AddressType == AddressType.ProtocolAddress)
			{
				maxAllowed = 1;
			}
			if (element.AddressType == AddressType.CardAddress)
			{
				maxAllowed = Int32.MaxValue;
			}
			

			return maxAllowed;
		}





		public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
		{
			IElementNc reArrangedElement = null;
			// Checks that the element's address type matches the interface it implements. A
			// mismatch or an unknown address type leaves reArrangedElement null and reports the
			// same error code as a duplicate add.
			if (element.AddressType == AddressType.ProtocolAddress)
			{
				reArrangedElement = element as IVirtualRouter;
			} else

				if (element.AddressType == AddressType.CardAddress)
			{
				reArrangedElement = element as ICard;
			}

			if (reArrangedElement != null)
			{
				if (!IsDependentElement(reArrangedElement))
				{
                    AddProtocolDependentElement(reArrangedElement, false);
				}
				else
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.elementIsAlreadyDependingOnProtocol, element));
				}
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.elementIsAlreadyDependingOnProtocol, element));
			}
		}

		public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
		{
		    // Removes the element with no checks and leaves result untouched.
		    DeleteProtocolDependentElement(element);
		}

		public override List<string> GetSpecificDDMibPropertyNames()
		{
			// Only the rule list is exposed for D&D to MIB, not the maximum rule count.
			return new List<string>()
			{
				typeof(RoutingTableRules).Name
			};
		}

		/// <summary>
		/// Returns default values used in D&amp;D to MIB operation if no property have been set
		/// </summary>
		/// <typeparam name="T">Expected property type</typeparam>
		/// <param name="pde">The specific ProtocolDependentElement</param>
		/// <param name="propertyName">Expected property name</param>
		/// <param name="ddmibVersion">DDMib version expected (4.1 = 410...)</param>
		/// <returns></returns>
		public override T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName, int ddmibVersion)
		{
			// No defaults exist, so callers get 0 or null depending on T.
			return default(T);
		}
   
		/// <summary>
		/// Check if the protocol can be removed automatically when removing the specified element
		/// </summary>
		/// <param name="elementNc">The element which will be remove</param>
		/// <param name="result">Return error code</param>
		/// <returns>true if the protocol can be removed (automatically from the element)</returns>
		public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
		{
			// Always refuses automatic removal and records the error that tells the caller to
			// remove enabled protocols first.
			result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, elementNc, this));
			return false;
		}

		public override List<INode> GetAllInvolvedNodes()
		{
			List<INode> nodes = new List<INode>();

			// The only involved node is the one owning the virtual router's load.
			INode loadOwnerOfInvolvedVrp = VirtualRouter.LoadOwner.GetNode();
			nodes.Add(loadOwnerOfInvolvedVrp);

			return nodes;
		}

		public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
		{
			// Loading this protocol adds no work of its own and yields an empty scenario for the
			// element.
			Scenario scenario = new Scenario(element.Address, true);

			return scenario;
		}

		protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
		{
			// Unloading deletes every current rule and adds none. Elements that do not implement
			// IStaticRoutingElement get the empty scenario.
			Scenario scenario = new Scenario(element.Address, true);
			var StaticRoutingElement = element as IStaticRoutingElement;
			if (StaticRoutingElement != null)
			{
				var staticRoutingLoadInformation = new StaticRoutingLoadInformation();
				staticRoutingLoadInformation.VrfId = VirtualRouter.VRFId;
				staticRoutingLoadInformation.RulesToDelete = Rules;
				staticRoutingLoadInformation.RulesToAdd = new List<StaticRoutingRule>();
				scenario.Combine(StaticRoutingElement.LoadStaticRouting(staticRoutingLoadInformation));
			}
			return scenario;
		}

		public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
		{
			Scenario scenario = new Scenario(element.Address, true);
			return scenario;
		}

		public override Scenario GetPDEModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
		{
			Scenario scenario = new Scenario(element.Address, true);
			var StaticRoutingElement = element as IStaticRoutingElement;
			if (StaticRoutingElement != null)
			{
				var rulesToAdd = new List<StaticRoutingRule>();
				var rulesToDelete = new List<StaticRoutingRule>();
				// Each newly loaded virtual-router PDE appends the whole current rule list, so two
				// such PDEs would add each rule twice.
				foreach (var pde in pdesToLoad)
				{
                    if (pde.NcElement is IVirtualRouter)
                    {
                        rulesToAdd.AddRange(Rules);
                    }
				}
				// For a modified virtual-router PDE, the code diffs the measured rules against the
				// expected ones using List.Contains and StaticRoutingRule equality. For example,
				// measured {A,B} and expected {B,C} yield add {C} and delete {A}.
				foreach (var pde in pdesToModify)
				{
                    if (pde.MeasuredPDE.NcElement is IVirtualRouter)
                    {
					    var measuredRules = (pde.MeasuredPDE.OwnerProtocol as IStaticRouting).Rules;
					    var expectedRules = (pde.ExpectedPDE.OwnerProtocol as IStaticRouting).Rules;
					    foreach (var rule in expectedRules)
					    {
						    if (!measuredRules.Contains(rule))
						    {
							    rulesToAdd.Add(rule);
						    }
					    }
					    foreach (var rule in measuredRules)
					    {
						    if (!expectedRules.Contains(rule))
						    {
							    rulesToDelete.Add(rule);
						    }
					    }
                    }
				}
				// LoadStaticRouting is called once with both lists, even when both are empty.
				var staticRoutingLoadInformation = new StaticRoutingLoadInformation();
				staticRoutingLoadInformation.VrfId = VirtualRouter.VRFId;
				staticRoutingLoadInformation.RulesToAdd = rulesToAdd;
				staticRoutingLoadInformation.RulesToDelete = rulesToDelete;
				scenario.Combine(StaticRoutingElement.LoadStaticRouting(staticRoutingLoadInformation));
			}
			return scenario;
		}

		public override List<ICard> GetAllInvolvedCards()
		{
			// The list holds exactly one entry: the load owner cast to ICard, which is null if the
			// owner is not a card.
			return new List<ICard>(){VirtualRouter.LoadOwner as ICard};
		}

		#endregion

		/// <summary>
		/// Returns true and records this protocol's address at the first clash, so at most one
		/// address is added per event. The first pass compares each rule destination's network
		/// address with each event address's network address. The second pass compares via IPs
		/// exactly. Parse errors in methodResult are ignored, and the initial IPAddressHelper
		/// values are overwritten before use.
		/// </summary>
		public bool Handle(BELROBEX.NetworkConfigurator.VRFWizard.IDoesInterfaceIpAddressModificationInterfereWithOtherProtocols domainEvent)
		{
			var methodResult = MethodResult.OK;
			var destinationPrefix = new IPAddressHelper();
			var viaAddress = new IPAddressHelper();
			foreach (var networkAddress in Rules.Select(r => r.DestinationAddress))
			{
				destinationPrefix = IPAddressHelper.FromStringNoSuffix(networkAddress, ref methodResult);
				foreach (var ipAddress in domainEvent.IpAddresses)
				{
					
					if (IPAddressHelper.FromStringNoSuffix(ipAddress,ref methodResult).NetworkAddress.Equals(destinationPrefix.NetworkAddress))
					{
						domainEvent.Protocols.Add(this.Address);
						return true;
					}
				}
			}
		    foreach (var via in Rules.Select(r => r.ViaAddress))
			{
				viaAddress = IPAddressHelper.FromStringNoSuffix(via, ref methodResult);
				foreach (var ipAddress in domainEvent.IpAddresses)
				{
					
					if (IPAddressHelper.FromStringNoSuffix(ipAddress, ref methodResult).IP.Equals(viaAddress.IP))
					{
						domainEvent.Protocols.Add(this.Address);
						return true;
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Holds type-level behaviour for the static routing protocol, registered under
	/// StaticRouting.ProtocolTypeName.
	/// </summary>
	public class StaticRoutingType : ProtocolType
	{
		#region Construction

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner">The owner network configurator.</param>
		public StaticRoutingType(INetworkElementContainer owner)
			: base(owner, StaticRouting.ProtocolTypeName)
		{
		}

		/// <summary>
		/// No wizard data is made from a static routing protocol here; the wizard reads it.
		/// </summary>
		public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
		{
			return null;
		}

		/// <summary>
		/// New elements get no default static routing protocol.
		/// </summary>
		public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
		{
			return null;
		}

		#endregion

		#region Overrides

		public override Scenario LoadElement(ILoadableElementNC node)
		{
			// Loading a node through the type yields an empty scenario.
			Scenario scenario = new Scenario(node.Address, true);
			return scenario;
		}



		public override List<string> GetSpecificDDMibPropertyNames()
		{
			// The type reports no DD/MIB property names of its own. Per-protocol names come from
			// StaticRouting.
			return new List<string>();
		}

		#endregion
	}

}
