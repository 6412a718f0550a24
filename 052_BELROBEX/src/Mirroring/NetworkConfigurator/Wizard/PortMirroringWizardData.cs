/*
 * Defines the serializable data that the port mirroring wizard passes between its GUI and network
 * configurator sides. PortMirroringWizardData holds the active session, the selected node and
 * destination, the edited and retrieved session lists, and the addresses offered for selection.
 * SessionObjectIdentifier names a session by owner address and id. SessionObject adds the
 * destination and the ingress and egress port addresses, with its own equality rule.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.Mirroring.NetworkConfigurator.Wizard
{
	[DataContract( Namespace = "BELROBEX" )]
	public class PortMirroringWizardData : WCFWizardData
	{
		public PortMirroringWizardData(String wizardType)
			: base(wizardType)
		{
		}

		public PortMirroringWizardData(WCFWizardData sourceData)
			: base(sourceData)
		{
		}

		public override void ClearAllData()
		{
			// Every list is replaced with a new empty one after the base reset, so readers after a
			// clear get empty lists, not null.
			base.ClearAllData();
			SessionElements = new List< SessionObject >();
			RetrievedSessionElements = new List< SessionObject >();
			AvailableDestinationPorts = new List< Address >();
			AvailableNodes = new List< Address >();
			AvailableSourcePorts = new List< Address >();
		}

		[DataMember]
		public SessionObjectIdentifier ActiveSession { get; set; }

		[DataMember]
		public Address SelectedNode { get; set; }

		[DataMember]
		public Address SelectedDestinationPort { get; set; }

		[DataMember]
		public List< SessionObject > SessionElements { get; set; }

		[DataMember]
		public List< SessionObject > RetrievedSessionElements { get; set; }

		[DataMember]
		public List< Address > AvailableDestinationPorts { get; set; }

		[DataMember]
		public List< Address > AvailableSourcePorts { get; set; }

		[DataMember]
		public List< Address > AvailableNodes { get; set; }
	}

	/// <summary>
	/// Use to select a session id and view it.
	/// </summary>
	[DataContract( Namespace = "BELROBEX" )]
	[KnownType(typeof(SessionObject))]
	[DebuggerDisplay("{Owner} #{SessionId}")]
	public class SessionObjectIdentifier
	{
		public SessionObjectIdentifier()
		{
			Owner = null;
			SessionId = 0;
		}

		/// <summary>
		/// Copies the owner and id from value. A null value keeps the defaults of a null owner and
		/// id 0.
		/// </summary>
		public SessionObjectIdentifier(SessionObjectIdentifier value) : this()
		{
			if (value != null)
			{
				Owner = value.Owner;
				SessionId = value.SessionId;
			}
		}

		[DataMember]
		public Address Owner { get; set; }

		[DataMember]
		public int SessionId { get; set; }


		public override bool Equals( object other )
		{
			var item = other as SessionObjectIdentifier;
			return item != null && Equals( item );
		}

		/// <summary>
		/// The static object.Equals is used for Owner, so two null owners compare equal.
		/// </summary>
		private bool Equals( SessionObjectIdentifier other )
		{
			return Equals( Owner, other.Owner ) && SessionId == other.SessionId;
		}

		public override int GetHashCode()
		{
			// The hash is built from the same two values that Equals compares, so equal
			// identifiers get equal hashes.
			return new { Owner, SessionId }.GetHashCode();
		}
	}



	/// <summary>
	/// Smallest comparable and viewable unit.
	/// </summary>
	[DataContract( Namespace = "BELROBEX" )]
	[DebuggerDisplay("{Owner} #{SessionId} -- {DestinationPort}")]
	public class SessionObject : SessionObjectIdentifier
	{
		public SessionObject()
		{
			EgressPorts = new List< Address >();
			IngressPorts = new List< Address >();
			DestinationPort = null;
		}

		[DataMember]
		public Address DestinationPort { get; set; }

		[DataMember]
		public List< Address > IngressPorts { get; set; }

		[DataMember]
		public List< Address > EgressPorts { get; set; }

		public override bool Equals( Object obj )
		{
			var other = obj as SessionObject;

			// When obj is not a SessionObject, the comparison falls back to the identifier rule of
			// Owner plus SessionId.
			if (other == null)
			{
				return base.Equals( obj );
			}

			if (!DestinationPort.Equals( other.DestinationPort ) || !Owner.Equals( other.Owner ))
			{
				return false;
			}

			// SessionId is not compared here. Equality needs a matching destination and owner plus
			// at least one shared ingress and one shared egress address, not identical lists. For
			// example, ingress {A,B} vs {B} with egress {X} vs {X,Y} compare equal. Any side with
			// no egress ports compares unequal.
			var existsIngressPort = false;
			var existsEgressPort = false;

			foreach (var myIngressPort in IngressPorts)
			{
				foreach (var otherIngressPort in other.IngressPorts)
				{
					if (myIngressPort.Equals( otherIngressPort ))
					{
						existsIngressPort = true;
					}
				}
			}

			foreach (var myEgressPort in EgressPorts)
			{
				foreach (var otherEgressPort in other.EgressPorts)
				{
					if (myEgressPort.Equals( otherEgressPort ))
					{
						existsEgressPort = true;
					}
				}
			}

			if (!(existsEgressPort && existsIngressPort))
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			// Only DestinationPort feeds the hash. This agrees with Equals, because sessions that
			// compare equal share a destination.
			return DestinationPort.GetHashCode();
		}
	}
}
