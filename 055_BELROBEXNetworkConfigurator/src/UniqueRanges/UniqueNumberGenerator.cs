namespace BELROBEX.NetworkConfigurator.UniqueRanges
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;

	/// <summary>
	/// A generator for identifying numbers that are unique within a specific scope,
	/// such as ports or network elements.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Interfaces belong together with implementations.")]
	internal class UniqueNumberGenerator : IUniqueNumberGenerator
	{
		private readonly Dictionary<INode, Dictionary<Guid, List<int>>> reservedNumbers;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">Name of range for debugging purposes</param>
		/// <param name="minValue">Lower boundary (inclusive)</param>
		/// <param name="maxValue">Upper boundary (exclusive)</param>
		public UniqueNumberGenerator(string name, int minValue, int maxValue)
		{
			this.Name = name;
			this.Minimum = minValue;
			this.Maximum = maxValue;
			this.reservedNumbers = new Dictionary<INode, Dictionary<Guid, List<int>>>();
		}

		/// <summary>
		/// Gets all currently used ids for a certain node.
		/// </summary>
		/// <param name="node">Requested node</param>
		/// <returns>List of ids used for network config.</returns>
		private List<int> GetReservedNumbers(INode node)
		{
			var ret = new List<int>();
			if (this.reservedNumbers.ContainsKey(node))
			{
				foreach (var kvp in this.reservedNumbers[node].Values)
				{
					ret.AddRange(kvp);
				}
			}
			return ret;
		}

		/// <summary>
		/// The name of this generator - used for debugging purposes.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Minimum of generated numbers (inclusive)
		/// </summary>
		public int Minimum { get; private set; }

		/// <summary>
		/// Maximum of generated numbers (exclusive)
		/// </summary>
		public int Maximum { get; private set; }

		/// <summary>
		/// Retrieves a specified numbers of unique ids for a certain node.
		/// </summary>
		/// <param name="node">Requested node.</param>
		/// <param name="owner">Id of object owning the requested ids</param>
		/// <param name="number">Requested amount of ids</param>
		/// <returns>List of retrieved unique ids</returns>
		public List<int> RetrieveUniqueIdsForNode(INode node, Guid owner, int number = 1)
		{
			var newIds = new List<int>();
			// The scan runs upward from Minimum, so the lowest free IDs on the node are chosen.
			var currentId = Minimum;
			// Numbers from all owners on the node count as used.
			var usedIds = GetReservedNumbers(node);
			for (; newIds.Count < number && currentId < Maximum; currentId++)
			{
				if (!usedIds.Contains(currentId))
				{
					newIds.Add(currentId);
				}
			}
			if (newIds.Count < number)
			{
				// If not enough IDs are free, nothing is reserved and an empty list is returned.
				newIds.Clear();
			}
			else
			{
				ReserveIds(newIds, node, owner);
			}
			return newIds;
		}

		/// <summary>
		/// Reserves already used ids for the NC by an external NE-Manager
		/// </summary>
		/// <param name="node">Requested node.</param>
		/// <param name="owner">Id of the object that reserves the ids.</param>
		/// <param name="reservation">Ids to be reserved</param>
		public void ReserveUsedIdsForNode(INode node, Guid owner, List<int> reservation)
		{
			// The call throws before anything is stored, so an overlapping request reserves none
			// of its IDs.
			var duplicateReservations = GetReservedNumbers(node).Intersect(reservation);
			if (duplicateReservations.Any())
			{
				throw new ArgumentException("Reservation overlaps with an existing reservation!");
			}
			ReserveIds(reservation, node, owner);
		}

		/// <summary>
		/// Saves reserved ids in an internal dictionary.
		/// </summary>
		/// <param name="ids">Ids to be reserved.</param>
		/// <param name="node">Node on which the ids are reserved.</param>
		/// <param name="owner">Owner who reserves the ids.</param>
		private void ReserveIds(List<int> ids, INode node, Guid owner)
		{
			if (!this.reservedNumbers.ContainsKey(node))
			{
				this.reservedNumbers.Add(node, new Dictionary<Guid, List<int>>());
			}
			if (!this.reservedNumbers[node].ContainsKey(owner))
			{
				this.reservedNumbers[node].Add(owner, new List<int>());
			}
			// IDs add to any the owner already holds on this node.
			this.reservedNumbers[node][owner].AddRange(ids);
		}
		
		/// <summary>
		/// Release all ids owned by a certain object.
		/// </summary>
		/// <param name="owner">Owner id.</param>
		public void ReleaseOwnedIds(Guid owner)
		{
			// The owner is released on every node. Node entries stay even when they become empty.
			foreach (var nodeDict in this.reservedNumbers.Values)
			{
				nodeDict.Remove(owner);
			}
		}
	}
}
