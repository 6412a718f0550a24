namespace BELROBEX.NetworkConfigurator.UniqueRanges
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	using BELROBEX.IocContainer;

	/// <summary>
	/// Handler that provides unique numbers for several resources.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Interfaces belong together with implementations.")]
	internal class UniqueRangeHandler : IUniqueRangeHandler
	{
		public static readonly string L2CP_RANGE = "L2CP";

		private Dictionary<string, IUniqueNumberGenerator> knownRanges = new Dictionary<string, IUniqueNumberGenerator>();

		/// <summary>
		/// Adds a range of unique numbers under a certain name.
		/// </summary>
		/// <param name="resourceName">Name of range.</param>
		/// <param name="minValue">Minimum (inclusive)</param>
		/// <param name="maxValue">Maximum (exclusive)</param>
		public void AddRange(string resourceName, int minValue, int maxValue)
		{
			// A name that already exists is ignored, so the bounds from the first call stay in
			// effect.
			if (!this.knownRanges.ContainsKey(resourceName))
			{
				var constructorParameters = new Dictionary<string, object> { { "name", resourceName }, { "minValue", minValue }, { "maxValue", maxValue } };
				var newRange = IoContainer.Container.GetInstanceOf<IUniqueNumberGenerator>(constructorParameters);
				// If the container provides no generator, the name stays unknown and later calls
				// do nothing.
				if (newRange != null)
				{
					this.knownRanges.Add(resourceName, newRange);
				}
			}
		}

		/// <summary>
		/// Retrieves a specified amount of unique ids for a node and an owner from a range.
		/// </summary>
		/// <param name="resourceName">Name of range</param>
		/// <param name="node">Node</param>
		/// <param name="owner">Owner</param>
		/// <param name="number">Amount of ids requested</param>
		/// <returns>List of unique ids</returns>
		public List<int> RetrieveUniqueIdsForNode(string resourceName, INode node, Guid owner, int number = 1)
		{
			var ret = new List<int>();
			// An unknown range name returns an empty list instead of throwing.
			if (this.knownRanges.ContainsKey(resourceName))
			{
				ret = this.knownRanges[resourceName].RetrieveUniqueIdsForNode(node, owner, number);
			}
			return ret;
		}

		/// <summary>
		/// Reserves ids on nodes within a certain range.
		/// </summary>
		/// <param name="resourceName">Range name</param>
		/// <param name="node">Node whose ids are reserved</param>
		/// <param name="owner">Object which reserves the ids.</param>
		/// <param name="reservation">Ids which are to be reserved.</param>
		public void ReserveUsedIdsForNode(string resourceName, INode node, Guid owner, List<int> reservation)
		{
			// An unknown range name is silently ignored.
			if (this.knownRanges.ContainsKey(resourceName))
			{
				this.knownRanges[resourceName].ReserveUsedIdsForNode(node, owner, reservation);
			}
		}

		/// <summary>
		/// Releases all ids owned by a certain object in a range, making them available again.
		/// </summary>
		/// <param name="resourceName">Range name.</param>
		/// <param name="owner">Owner whose ids are to be released.</param>
		public void ReleaseOwnedIds(string resourceName, Guid owner)
		{
			if (this.knownRanges.ContainsKey(resourceName))
			{
				this.knownRanges[resourceName].ReleaseOwnedIds(owner);
			}
		}

		/// <summary>
		/// Retrieves an instance of the unique range builder over which all id reservations are made.
		/// </summary>
		/// <returns>Unique range builder instance</returns>
		public static IUniqueRangeHandler Handler
		{
			get
			{
				// Every access asks the container again and adds the L2CP range. If the same
				// instance is returned, the repeated AddRange has no effect.
				var handler = IoContainer.Container.GetInstanceOf<IUniqueRangeHandler>();
				// L2CP IDs run from 100 to 998 under the exclusive-maximum contract.
				handler.AddRange(L2CP_RANGE, 100, 999);
				return handler;
			}
		}
	}
}
