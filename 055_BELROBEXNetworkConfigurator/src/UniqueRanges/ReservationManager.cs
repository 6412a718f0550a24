namespace BELROBEX.NetworkConfigurator.UniqueRanges
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;

	using BELROBEX.Common;
	using BELROBEX.NetworkConfigurator.Connection.Xtran;
	using BELROBEX.NetworkConfigurator.Interface;

	/// <summary>
	/// The reservation manager takes care of the reservation of unique IDs. Internally it also maintains a list
	/// of currently available IDs.
	/// As different kind of IDs have a different range of valid numbers, implementations need to take care of that.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "Using before static initalization to initialize static dictionary.")]
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Using before static initalization to initialize static dictionary.")]
	public abstract class ReservationManager : IReservationManager
	{
		/// <summary>
		/// A list of all currently available labels for reservation. Internally sorted.
		/// </summary>
		private List<int> availableLabels;
		/// <summary>
		/// A dictionary to keep track of all reservations.
		/// Key = Owner ID, value = List of all reservations for that owner.
		/// </summary>
		private readonly Dictionary<Guid, List<int>> reservations;

		/// <summary>
		/// The minimum number of the valid range of this reservation manager
		/// </summary>
		public abstract int MinLabel { get; }

		/// <summary>
		/// the maximum number of the valid range of this reservation manager
		/// </summary>
		public abstract int Maxabel { get; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public ReservationManager()
		{
			//Init dictionary for reservations
			this.reservations = new Dictionary<Guid, List<int>>();
			//Add all valid numbers to the list of free labels.
			InitAvailableLabels();
		}

		/// <summary>
		/// Adds all valid labels to the list of all available labels.
		/// </summary>
		private void InitAvailableLabels()
		{
			// Enumerable.Range takes a count, so the list holds MinLabel up to Maxabel - 1. For
			// example, 1 and 100000 give the labels 1..99999. IsValidLabel uses the same exclusive
			// upper bound.
			this.availableLabels = Enumerable.Range(this.MinLabel, (this.Maxabel - this.MinLabel)).ToList();
		}

		/// <summary>
		/// Adds an errorcode to the result object that represents the state that the label requested
		/// is not available because it is already assigned.
		/// Allows sub-types to change the error message for sub-types.
		/// </summary>
		/// <param name="label">The requested label</param>
		/// <param name="result">The result to add the error to.</param>
		protected virtual void AddLabelInUseErrorCode(int label, MethodResult result)
		{
			result.AddErrorCode(new NCMethodResult(NCErrorCode.ReservationManagerLabelIsInUse, label));
		}

		/// <summary>
		/// Adds an errorcode to the result object that represents the state that the label requested
		/// is outside the valid range.
		/// Allows sub-types to change the error message for sub-types.
		/// </summary>
		/// <param name="label">The requested label</param>
		/// <param name="result">The result to add the error to.</param>
		protected virtual void AddOutOfRangeErrorCode(int label, MethodResult result)
		{
			result.AddErrorCode(new NCMethodResult(NCErrorCode.ReservationManagerLabelOutOfRange, label, this.MinLabel, this.Maxabel));
		}

		/// <summary>
		/// Determines, whether a label is valid for certain source and destination nodes. It does not reserve the label though.
		/// If it is not, the reason resp. information for the caller is passed in a given MethodResult instance.
		/// </summary>
		/// <param name="label">Requested label</param>
		/// <param name="sourceNode">the source node over which the connection to be established runs</param>
		/// <param name="destinationNode">the destination node over which the connection to be established runs</param>
		/// <param name="result">A methodresult instance that will contair ErrorCodes if the function returns false</param>
		/// <returns>True, if the label is still available, false if not.</returns>
		public bool IsValidLabel(int label, INode sourceNode, INode destinationNode, ref MethodResult result)
		{
			var returnValue = true;

			// The range is checked first, so a label outside the range always reports
			// out-of-range, never in-use.
			if (label < this.MinLabel || label >= this.Maxabel)
			{
				returnValue = false;
				AddOutOfRangeErrorCode(label, result);
			}
			else if (!this.availableLabels.Contains(label))
			{
				returnValue = false;
				AddLabelInUseErrorCode(label, result);
			}

			return returnValue;
		}

		/// <summary>
		/// Finds available labels for all devices on the connection path, without reserving them.
		/// </summary>
		/// <param name="source">Source node</param>
		/// <param name="destination">Destination node</param>
		/// <param name="number">Number of labels requested</param>
		/// <param name="excludedLabels">Labels that should be excluded from choice.</param>
		/// <returns>A list of The IDs of the labels that were found.</returns>
		public List<int> FindAvailableLabels(INode source, INode destination, int number, IEnumerable<int> excludedLabels = null)
		{
			if (excludedLabels == null)
			{
				excludedLabels = new List<int>();
			}

			// availableLabels is kept sorted, so this returns the lowest free labels. It may
			// return fewer than requested and reserves nothing.
			return this.availableLabels.Except(excludedLabels).Take(number).ToList();
		}

		/// <summary>
		/// Reserves a set of labels for one owner. Checks if all labels are available for the connection path and single nodes.
		/// </summary>
		/// <param name="owner">Guid of the owner entity</param>
		/// <param name="source">Source node of the connection</param>
		/// <param name="destination">Destination node of the connection</param>
		/// <param name="labelsToReserve">List of labels to reserve</param>
		/// <param name="result">A methodresult instance that will contair ErrorCodes if the function returns false</param>
		/// <returns>True, if the reservation has been finished. False, if one of the labels wasn't available</returns>
		public bool ReserveLabels(Guid owner, INode source, INode destination, IEnumerable<int> labelsToReserve, 
			ref MethodResult result)
		{
			/*
			 * special function for MRP rings: This function is also used by MRP rings to reserve their labels but some labels
			 * are already reserved. This occurs when a MRP ring that runs through two other rings, is updated, because all
			 * connections inside the ring are unreserved and newly created again.
			 * Because the calculation of the possible labels is not taken over by this manager, but by the MrpgroupLabelManager,
			 * the check for label availability would fail because the labels are still in _reservations and not in _availableLabels
			 * but of course we are allowed to reserve the labels again. So we have to check if there is an entry for the MRP
			 * ring in _reservations an remove the labels listed there from the labels to be reserved in this call.
			 */
			var labels = labelsToReserve.ToList();

			// Labels this owner already holds are dropped from the request, so re-reserving them
			// neither fails the availability check nor adds them twice.
			List<int> ownerLabels;
			if (this.reservations.TryGetValue(owner, out ownerLabels))
			{
				// List.Remove drops only the first match, so a label requested twice stays once in
				// the request.
				ownerLabels.ForEach(label => { labels.Remove(label); });
			}

			// Check only labels that are not yet in reservations!
			var fAllValid = true;
			// Every label is checked before anything changes, so either all labels are reserved or
			// none are. If the filtered request is empty, fAllValid stays true and the call
			// succeeds.
			foreach (var id in labels)
			{
				// Check label for both source and destination device (also takes care that the label is in list of available labels)
				fAllValid = IsValidLabel(id, source, destination, ref result);

				// If one check fails, leave loop immediately
				if (!fAllValid)
				{
					break;
				}
			}

			if (fAllValid)
			{
				// Reserve all labels
				if (!this.reservations.ContainsKey(owner))
				{
					this.reservations.Add(owner, new List<int>());
				}
				this.reservations[owner].AddRange(labels);

				// Remove all used labels from set of available labels!
				foreach (var id in labels)
				{
					// Removing entries keeps availableLabels in sorted order.
					this.availableLabels.Remove(id);
				}
			}

			return fAllValid;
		}

		/// <summary>
		/// Does the actual run of removing reserved labels for the given owner.
		/// </summary>
		/// <param name="owner">The owner to remove reservations for.</param>
		/// <returns>A list of UNreserved labels.</returns>
		private List<int> DoUnreserveLabels(Guid owner)
		{
			var removed = new List<int>();

			// An unknown owner yields an empty list and changes nothing.
			if (this.reservations.ContainsKey(owner))
			{
				// Get labels to be released
				var list = this.reservations[owner];

				// Add them to the list of available labels again
				this.availableLabels.AddRange(list);

				// Remove reservation
				this.reservations.Remove(owner);

				// We need to get the reservations removed, since our caller really wants to know which labels have been removed.
				removed = list;
			}

			return removed;
		}

		/// <summary>
		/// Unreserves the labels which are currently reserved for the 
		/// given owner identifier. If there are no labels for the owner, an empty list is returned.
		/// </summary>
		/// <param name="owner">Guid of the owner of the reserved labels.</param>
		/// <returns>A list of unreserved labels.</returns>
		public List<int> UnreserveLabels(Guid owner)
		{
			// Sorting here restores the order that FindAvailableLabels relies on to pick the
			// lowest labels.
			var removed = DoUnreserveLabels(owner);

			// Sort available labels for future calculations
			this.availableLabels.Sort();

			return removed;
		}

		/// <summary>
		/// For multiple owners, un-reserves the labels which are currently reserved for the 
		/// given owner identifiers.
		/// </summary>
		/// <returns>A dictionary with unreserved labels keyed by their owners. An empty dictionary if the provided owners hat no reservations.</returns>
		/// <param name="owners">Guids of the owner of the reserved labels.</param>
		public Dictionary<Guid, List<int>> UnreserveLabels(IEnumerable<Guid> owners)
		{
			// ToDictionary throws if the same owner appears twice. The list is sorted once, after
			// all owners are released.
			var removed = owners.ToDictionary(guid => guid, guid => DoUnreserveLabels(guid));

			// Sort available labels for future calculations; this has to happen after re-filling the list.
			this.availableLabels.Sort();

			return removed;
		}

		/// <summary>
		/// Determines the labels used by the unique range handler as currently 
		/// known by this unique range handler. If there are multiple ranges in use this is the only reliable
		/// way to determine allocated labels as the same number for a label may be present multiple times
		/// in different network elementss.
		/// </summary>
		/// <param name="nc">The network configurator which holds the known connections.</param>
		/// <returns>A list of labels with their respective owner, type and some more context information.</returns>
		public List<LabelOwner> GetUsedLabels(INetworkConfigurator nc)
		{
			// ToDictionary needs unique Guids, so duplicate LSPs shared by several connections are
			// removed first.
			var lsps = nc.ConnectionList.OfType<IXtranConnection>().SelectMany(c => c.LSPs).Distinct().ToDictionary(lsp => lsp.Guid);
			var pws = lsps.Values.SelectMany(lsp => lsp.PseudoWires).Distinct().ToDictionary(pw => pw.Guid);
			// The (label, owner) pairs are grouped by label. Labels held by the most owners come
			// first, then ascending label values.
			var orderedReservations =
				(from reservation in this.reservations
				 from reservedLabel in reservation.Value
				 select new KeyValuePair<int, Guid>(reservedLabel, reservation.Key)).GroupBy(kvp => kvp.Key)
					.OrderByDescending(g => g.Count()).ThenBy(g => g.Key).SelectMany(g => g.ToList()).ToList();

			var labels = new List<LabelOwner>();
			var reportedResevations = new List<KeyValuePair<int, Guid>>();

			foreach (var kvp in orderedReservations)
			{
				// A pair is skipped when it was already reported as the partner label of a
				// pseudowire or link.
				if (reportedResevations.Contains(kvp))
				{
					// already outputted pw or link
					continue;
				}

				// An owner Guid may match an LSP, a pseudowire or neither. A pseudowire match
				// takes precedence.
				var lsp = lsps.GetOrDefault(kvp.Value);
				var pw = pws.GetOrDefault(kvp.Value);

				if (pw != null)
				{
					labels.Add(new LabelOwner { Owner = pw.Address, 
												Parent = new List<Address> {pw.Service.Address},
												SourcePort = pw.UsedLSP.SourcePort.Address,
												DestinationPort = pw.UsedLSP.DestinationPort.Address,
												Type = LabelType.PseudoWire, 
												ForwardLabel = pw.LocalLabel, 
												ReverseLabel = pw.RemoteLabel });
				
					// Both the local and the remote label are marked as reported, so the partner
					// pair does not produce a second entry. SingleOrDefault throws if a pair
					// occurs twice.
					reportedResevations.Add(orderedReservations.SingleOrDefault(r => r.Key == pw.LocalLabel && r.Value == kvp.Value));
					reportedResevations.Add(orderedReservations.SingleOrDefault(r => r.Key == pw.RemoteLabel && r.Value == kvp.Value));
				}
				else if (lsp != null)
				{
					// can't use a faster or more accurate version because in a race condition the link has the owner-guid we're looking for, but the link no longer exists
					var links = lsp.ForwardLabels.Concat(lsp.ReverseLabels).Where(link => link.Value == kvp.Key).ToList();
					// If no link carries the label, nothing is reported and the pair is not
					// marked.
					if (links.Any())
					{
						// Single throws if the label appears on more than one link of this LSP.
						var lspLink = lsp.FindLspLink(links.Single().Key);
						labels.Add(new LabelOwner
									{
										Owner = lspLink.Link.Address,
										Parent = lsp.Connections.ToAddressList(),
										SourcePort = lspLink.Link.FromPort.Address,
										DestinationPort = lspLink.Link.ToPort.Address,
										Type = LabelType.LSP,
										ForwardLabel = lspLink.ForwardLabel,
										ReverseLabel = lspLink.ReverseLabel
									});
						reportedResevations.Add(
							orderedReservations.SingleOrDefault(r => r.Key == lspLink.ForwardLabel && r.Value == kvp.Value));
						reportedResevations.Add(
							orderedReservations.SingleOrDefault(r => r.Key == lspLink.ReverseLabel && r.Value == kvp.Value));
					}
				}
				else // lsp == null && pw == null
				{
					// An owner with no known LSP or pseudowire is still listed, with unknown
					// addresses and only the forward label set.
					labels.Add(new LabelOwner { Owner = Address.CreateAddress(AddressType.Unknown),
												Parent = new List<Address> { Address.CreateAddress(AddressType.Unknown) },
												Type = LabelType.Unknown, 
												SourcePort =  Address.CreateAddress(AddressType.Unknown),
												DestinationPort = Address.CreateAddress(AddressType.Unknown),
												ForwardLabel = kvp.Key,
												ReverseLabel = default(int)
										});
					reportedResevations.Add(kvp); // yes, it's already known...just add it for completeness
				}
			}

			return labels;
		}
	}
}
