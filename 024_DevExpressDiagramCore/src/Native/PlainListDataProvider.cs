/*
 * Records connections as ConnectionInfo and provides a flat item list whose connections come from
 * a separate connectors source. At construction a key map is built from the items; later each
 * connector's from and to members are read and, where the value equals a known key, replaced by
 * the item with that key, so connectors may name items either by key or directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Internal;

namespace DevExpress.Diagram.Core.Native {
	public class ConnectionInfo {
		public readonly object DataObject;
		public readonly object From;
		public readonly object To;

		public ConnectionInfo(object dataObject, object from, object to) {
			DataObject = dataObject;
			From = @from;
			To = to;
		}
	}

	sealed class PlainListDataProvider : IDataProvider {
		readonly IEnumerable ItemsSource;
		readonly IEnumerable connectorsSource;
		readonly string fromMember, toMember;
		readonly Func<object, string, object> objectByMemberAccessor;

		/// <summary>
		/// Example: with keyMember "Id" and items A (Id 1) and B (Id 2), a connector member value
		/// of 1 resolves to A, while 7 matches no key and is returned as is.
		/// </summary>
		internal static Func<object, string, object> GetObjectByMemberAccessor(IEnumerable source, string keyMember) {
			var keyToObjectMap = source.Cast<object>()
				.Select(x => {
					// Without a key member no pairs are made, so the map stays empty and member
					// values pass through unchanged.
					if(string.IsNullOrEmpty(keyMember))
						return null;
					var temp = PropertyDescriptorHelper.TryGetValue(x, keyMember);
					return temp.Match(val => Tuple.Create(val, x), (Tuple <object, object>)null);
				})
				.Where(x => x != null)
				.ToDictionary(x => x.Item1, x => x.Item2);
			return (item, member) => PropertyDescriptorHelper.TryGetValue(item, member)
				.Match(memberValue => memberValue.With(x => keyToObjectMap.GetValueOrDefault(x)) ?? memberValue, (object) null);
		}

		public PlainListDataProvider(IEnumerable itemsSource, IEnumerable connectorsSource, string fromMember, string toMember, string keyMember) {
			ItemsSource = itemsSource;
			this.connectorsSource = connectorsSource;
			this.fromMember = fromMember;
			this.toMember = toMember;
			objectByMemberAccessor = GetObjectByMemberAccessor(itemsSource, keyMember);
		}

		IEnumerable<object> IDataProvider.Items {
			get { return ItemsSource.Cast<object>(); }
		}

		IEnumerable<ConnectionInfo> IDataProvider.GetConnections() {
			// Connections exist only when a connector source and both member names are given;
			// otherwise the sequence is empty.
			if(connectorsSource != null && !string.IsNullOrEmpty(fromMember) && !string.IsNullOrEmpty(toMember))
				foreach(object item in connectorsSource) {
					var connection = new ConnectionInfo(item, GetConnectionSide(item, fromMember), GetConnectionSide(item, toMember));
					// A connector with either side missing or unreadable is dropped.
					if(connection.From != null && connection.To != null)
						yield return connection;
				}
		}
		object GetConnectionSide(object item, string connectionSideMember) {
			return objectByMemberAccessor(item, connectionSideMember);
		}
	}
}
