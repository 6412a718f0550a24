/*
 * Keeps a caller-supplied list ordered by a key taken from each item, using binary search to find
 * insert positions, look items up and remove them. Node, a version-tree item for one element
 * address, stores its child cards in an observable collection and reaches them only through a
 * fresh SortedListAccessor keyed on each child's Name. Any change to that collection, or a
 * version-state change on a child, recomputes the node's VersionState from its worst child. The
 * node's Name is derived from its address and cannot be set directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.EvveLia.ViewModel.HelperClasses;

namespace BELROBEX.EvveLia.ViewModel.Download
{
	/// <remarks>
	/// The access structure data is sorted list.
	/// </remarks>
	public class SortedListAccessor<TKey, TValue> where TKey : IComparable<TKey>
	{
		/// <summary>
		/// Stores the list reference itself, so every later call reads and changes the caller's
		/// list; the list must already be in ascending key order, or the searches give wrong
		/// results.
		/// </summary>
		public SortedListAccessor(IList<TValue> list, Func<TValue, TKey> getKey)
		{
			if (list == null)
				throw new ArgumentNullException("list");

			this.list = list;

			if (getKey == null)
				throw new ArgumentNullException("getkey");

			this.getKey = getKey;
		}

		public void Add(TValue value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			var key = getKey(value);

			if (key == null)
				throw new ArgumentException("The value should not return null as key", "value");

			// With keys [A, C, E] and new key D: low 0, high 3, middle 1 (C < D) gives low 2;
			// middle 2 (E > D) gives high 2; the value goes in at index 2, giving [A, C, D, E].
			var indexInsert = FindInsertIndex(key);
			list.Insert(indexInsert, value);
		}

		public bool TryGet(TKey key, ref TValue value)
		{
			if (key == null)
				throw new ArgumentNullException("key");

			int index = -1;
			return TryGet(key, ref value, ref index);
		}

		public bool TryRemove(TKey key)
		{
			if (key == null)
				throw new ArgumentNullException("key");

			TValue value = default(TValue);
			int index = -1;
			if (!TryGet(key, ref value, ref index))
				return false;

			// Any exception from RemoveAt is reported as false rather than passed on to the
			// caller.
			try
			{
				list.RemoveAt(index);
			}
			catch (Exception ex)
			{
				return false;
			}

			return true;
		}

		private int FindInsertIndex(TKey keyNew)
		{
			int indexLow = 0;
			int indexHigh = list.Count;

			while (indexHigh > indexLow)
			{
				int indexMiddle = (indexHigh + indexLow) / 2;

				var key = getKey(list[indexMiddle]);
				int compareRes = key.CompareTo(keyNew);
				// An equal key returns the existing item's index, so a duplicate is inserted in
				// front of it rather than rejected.
				if (compareRes == 0)
					return indexMiddle;

				if (compareRes < 0)
					indexLow = indexMiddle + 1;
				else if (compareRes > 0)
					indexHigh = indexMiddle;
			}

			return indexLow;
		}

		/// <summary>
		/// Same halving search as FindInsertIndex, but it reports the matched item and its
		/// position; on a miss both ref arguments keep the values the caller passed in.
		/// </summary>
		private bool TryGet(TKey key, ref TValue value, ref int index)
		{
			int indexLow = 0;
			int indexHigh = list.Count;

			while (indexHigh > indexLow)
			{
				int indexMiddle = (indexHigh + indexLow) / 2;

				var midleValue = list[indexMiddle];
				var midleKey = getKey(midleValue);

				int compareRes = midleKey.CompareTo(key);
				if (compareRes == 0)
				{
					value = midleValue;
					index = indexMiddle;
					return true;
				}

				if (compareRes < 0)
					indexLow = indexMiddle + 1;
				else if (compareRes > 0)
					indexHigh = indexMiddle;
			}

			return false;
		}

		private IList<TValue> list;
		private Func<TValue, TKey> getKey;
	}

		public class Node : VersionTreeItem
		{
				public Node()
				{
						cards.CollectionChanged += (s, e) => CardsChanged(e);
				}

				public override string Name
				{
					get
					{
						return elementAddress != null ? elementAddress.ToString() : null;
					}
					set
					{
						//Do nothing, read only
					}
				}

				public override string DisplayName
				{
					get
					{
						var node = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GuiRD.IElement>(ElementAddress);
						return node != null ? node.ElementAddress.ToString() : Name;
					}
				}

				public override string ElementId
				{
					get
					{
						var node = GUIModel.Statics.ItsIModel.ModelGetMeasuredElement<GuiRD.IElement>(ElementAddress);
						return node != null ? node.ElementAddress.Name : string.Empty;
					}
				}

				public override ObservableCollection<VersionTreeItem> Children
				{
						get { return cards; }
				}

				public override string Version
				{
						get { return null; }
				}

				public Address ElementAddress
				{
						get { return elementAddress; }
						set
						{
								// Name is derived from the address, so both notifications are
								// raised together.
								if( elementAddress == value )
										return;

								elementAddress = value;
								OnPropertyChanged("ElementAddress");
								OnPropertyChanged("Name");
						}
				}

				public bool TryGetCard(Address address, ref Card card)
				{
						if( address == null )
						{
								return false;
						}

						// Cards are found by comparing this string with each child's Name, the key
						// CardsAccessor sorts on.
						var key = address.ToString();
						VersionTreeItem temp = null;
						if( !CardsAccessor.TryGet(key, ref temp) )
						{
								return false;
						}

						// A child with a matching name that is not a Card counts as not found, and
						// the card argument is left untouched.
						var c = temp as Card;
						if( c == null )
						{
								return false;
						}

						card = c;
						return true;
				}

				public void AddCard(Card card)
				{
						// Throws if the card or its Name is null; otherwise the card goes in at
						// its sorted position.
						CardsAccessor.Add(card);
				}

				public void RemoveCard(Address address)
				{
						if (address == null)
						return;

						// A null address or an address with no matching child is silently ignored.
						var key = address.ToString();
						CardsAccessor.TryRemove(key);
				}

				#region Helper
				void CardsChanged(NotifyCollectionChangedEventArgs args)
				{
						FollowChildren(args, CardPropertyChanged);

						// VersionState is recomputed after FollowChildren has been handed the
						// change, so adds, removes and resets of cards all update the node's
						// state.
						VersionState = GetWorstVersionStateOfChildren();
						OnPropertyChanged("Cards");
				}

				private void CardPropertyChanged(object sender, PropertyChangedEventArgs e)
				{
						// An empty or null property name means all properties changed, so that
						// case also triggers the recomputation.
						if( string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "VersionState" )
								VersionState = GetWorstVersionStateOfChildren();
				}

				SortedListAccessor<string, VersionTreeItem> CardsAccessor
				{
						// A new wrapper is built on every access; it holds only the shared cards
						// collection and the Name selector, so nothing is cached between calls.
						get { return new SortedListAccessor<string, VersionTreeItem>(cards, (c) => c.Name); }
				}
				#endregion

				#region State
				private Address elementAddress;
				private ObservableCollection<VersionTreeItem> cards = new ObservableCollection<VersionTreeItem>();
				#endregion
		}
}
