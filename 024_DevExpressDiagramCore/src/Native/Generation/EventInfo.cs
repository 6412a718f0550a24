/*
 * Describes one generated event by wrapping a Raise-prefixed method. That method's parameters and
 * return type drive the emitted code, and the descriptor adds options for visibility, category
 * attribute text, subscribe hooks, args mixins, interface support and item events.
 * EventArgsMemberAttribute on a parameter overrides the visibility of its args property.
 */
using System;
using System.Reflection;

namespace DevExpress.Diagram.Core.Native.Generation {
	[AttributeUsage(AttributeTargets.Parameter)]
	sealed class EventArgsMemberAttribute : Attribute {
		public Modifier Modifier { get; private set; }
		public EventArgsMemberAttribute(Modifier modifier = Modifier.Private) {
			Modifier = modifier;
		}
	}
	public class EventInfo {
		const string Prefix = "Raise";
		public readonly bool isInternal;
		/// <summary>
		/// Strips the prefix, so RaiseItemsMoving gives ItemsMoving. The constructor check
		/// guarantees the prefix is present, so Remove cannot fail here.
		/// </summary>
		public string Name { get { return Method.Name.Remove(0, Prefix.Length); } }
		public readonly MethodInfo Method;
		public readonly string Category;
		public readonly string OnSubscribeUnsubscribe;
		public readonly string EventArgsMixin;
		public readonly bool GenerateInterfaceSupport;
		public readonly bool IsItemEvent;
		public EventInfo(MethodInfo method, bool isInternal = false, DiagramCategory? category = null, string onSubscribeUnsubscribe = null, string eventArgsMixin = null, bool generateInterfaceSupport = false, bool isItemEvent = false) {
			this.isInternal = isInternal;
			IsItemEvent = isItemEvent;
			Method = method;
			if(!Method.Name.StartsWith(Prefix))
				throw new InvalidOperationException();
			// Stored as ready-made attribute text, or as an empty string when no category is
			// given.
			if(category.HasValue)
				Category = string.Format("[DiagramCategory(DiagramCategory.{0})]", category.ToString());
			else
				Category = string.Empty;
			OnSubscribeUnsubscribe = onSubscribeUnsubscribe;
			EventArgsMixin = eventArgsMixin;
			GenerateInterfaceSupport = generateInterfaceSupport;
		}
	}
}
