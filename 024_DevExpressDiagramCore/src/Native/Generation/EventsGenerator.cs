/*
 * Produces C# source text for diagram events from EventInfo descriptions, for either WPF
 * (GenerateDX) or the Win platform (GenerateXtra). For each event, GenerateCore appends an args
 * class to one builder and the event, its On method and an explicit Raise implementation to
 * another. For item events it also appends a no-op hook on DiagramItem to a third builder. The
 * event method's return type picks the args base class, the Raise return type and its return
 * statement. Its parameters become args properties, and by-ref values are copied back from them
 * after handlers run.
 */
using System;
using System.Reflection;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using DevExpress.Internal;

namespace DevExpress.Diagram.Core.Native.Generation {
	public static class EventsGenerator {
		public static string GenerateDX(EventInfo[] events, string className, string interfaceName = null) {
			return GenerateCore(events, className, interfaceName, Platform.WPF);
		}
		public static string GenerateXtra(EventInfo[] events, string className, string interfaceName = null) {
			return GenerateCore(events, className, interfaceName, Platform.Win);
		}
		static string GenerateCore(EventInfo[] events, string className, string interfaceName, Platform platform) {
			var classBuilder = new StringBuilder();
			var argsBuilder = new StringBuilder();
			var itemMethodBuilder = new StringBuilder();

			foreach(var @event in events) {
				GenerateMembers(classBuilder, className, interfaceName ?? "I" + className, platform, @event);
				GenerateArgs(argsBuilder, className, platform, @event);
				if(@event.IsItemEvent)
					GenerateItemMethod(itemMethodBuilder, className, @event);
			}
			var itemMethods = itemMethodBuilder.ToString();
			// Args classes come first in the output, then the partial class with its members, then
			// the DiagramItem part. That part is left out when no event is an item event.
			var itemProcessing = string.IsNullOrEmpty(itemMethods) ? "" : "partial class DiagramItem {\r\n" + itemMethods + "}";
			return argsBuilder.ToString() + string.Format(@"partial class {0} {{
{1}
}}
{2}
", className, classBuilder.ToString(), itemProcessing);
		}
		static void GenerateItemMethod(StringBuilder builder, string className, EventInfo @event) {
			const string access = "internal";
			// Emits an empty overridable hook; for example, event ItemsMoving gives internal
			// virtual void OnMoving(DiagramItemsMovingEventArgs args) { }.
			builder.AppendLine("    " + access + " virtual void " + GetItemMethodName(@event) + string.Format("({0} args)", GetEventArgsName(@event)) + " { }");
		}
		static string GenerateItemMethodCall(EventInfo @event) {
			if(!@event.IsItemEvent)
				return "";
			// Placed at the start of On<Name>, so the item's hook runs before any handler. The
			// generated args must therefore expose an Item member.
			return "\r\n        e.Item." + GetItemMethodName(@event) + "(e);";
		}
		static void GenerateArgs(StringBuilder builder, string className, Platform platform, EventInfo @event) {
			string modifier = @event.isInternal ? "internal" : "public";
			builder.AppendLine("#region " + @event.Name);
			var argsName = GetEventArgsName(@event);
			string parameters = GetImplementationParameters(@event, false, platform);
			// Each parameter becomes an auto-property. An EventArgsMemberAttribute supplies the
			// getter's visibility and, like a by-ref parameter, leaves the setter as visible as
			// the property; otherwise the setter is private. For example, a parameter named count
			// on a public event without the attribute gives a public property Count with a private
			// setter.
			string props = @event.Method.GetParameters().Select(x => {
				var modifierAttributes = x.GetCustomAttributes(typeof(EventArgsMemberAttribute), false).Cast<EventArgsMemberAttribute>().ToArray();
				var modifierString = modifierAttributes.Any() ? modifierAttributes.Single().Modifier.GetModifier() : modifier;
				var setModifier = x.ParameterType.IsByRef || modifierAttributes.Any() ? string.Empty : "private ";
				return "    " + modifierString + " " + x.ParameterTypeName(platform) + " " + ToPropertyName(x) + " { get; "+setModifier+"set; }";
			}).ConcatStringsWithDelimiter( Environment.NewLine);
			var interfaceImplementation = string.Empty;
			// Explicit implementations of the I<ArgsName> interface convert each property to its
			// core type on read. Only by-ref parameters get a setter, and it converts the value
			// back to the platform type.
			if(@event.GenerateInterfaceSupport) {
				var parameterInfos = @event.Method.GetParameters();
				interfaceImplementation = parameterInfos.Select(x =>
					x.CoreParameterTypeName() + " I" + argsName + "." + ToPropertyName(x) + " { get { return this." + ToPropertyName(x) + x.ToCoreConversion(platform) + "; }" + (x.ParameterType.IsByRef ? "set { this." + ToPropertyName(x) + " = value" + x.ParameterType.ToPlatformConversion(platform) + "; }" : null) + " }"
				).ConcatStringsWithDelimiter(Environment.NewLine);
			}
			var assignments = @event.Method.GetParameters().Select(x => "        this." + ToPropertyName(x) + " = " + x.Name + ";").ConcatStringsWithDelimiter(Environment.NewLine);

			var eventProperties = @event.GenerateInterfaceSupport ? ", I" + argsName : string.Empty;

			// The WPF args constructor takes the raising class as its source and passes that
			// class's registered routed event to the base. The Win constructor takes only the
			// event's parameters.
			if(platform == Platform.WPF) {
				builder.AppendLine(string.Format(modifier + @" partial class {0} : {6} {8} {{
{4}
    public {0}({1} source{3})
        : base({1}.{2}Event, source) {{
{5}
{7}
    }}
{9}
}}", argsName, className, @event.Name, parameters.WithString(x => ", " + x), props, assignments, GetWpfBaseType(@event), @event.EventArgsMixin, eventProperties, interfaceImplementation));
			} else {
				builder.AppendLine(string.Format(modifier + @" partial class {0} : {4} {6} {{
{2}
    public {0}({1}) {{
{3}
    }}
{5}
{7}
}}", argsName, parameters, props, assignments, GetWinBaseType(@event), @event.EventArgsMixin, eventProperties, interfaceImplementation));
			}
			builder.AppendLine("#endregion");
			// Lets IDiagramEvents callers subscribe with a plain Action. The returned Subscription
			// detaches the same wrapping handler it attached.
			if(@event.GenerateInterfaceSupport)
				builder.AppendFormat(@"    partial class DiagramEvents : IDiagramEvents {{
        Subscription IDiagramEvents.Subscribe{0}(Action<IDiagram{0}EventArgs> handler) {{
            EventHandler<Diagram{0}EventArgs> actualHandler = (o, e) => handler(e);
            diagram.{0} += actualHandler;
            return new Subscription(() => diagram.{0} -= actualHandler);
        }}
    }}
", @event.Name);
			builder.AppendLine();
		}
		static void GenerateMembers(StringBuilder builder, string className, string interfaceName, Platform platform, EventInfo @event) {
			string modifier = @event.isInternal ? "internal" : "public";
			string protecedOrInternalModifier = @event.isInternal ? "internal" : "protected";
			builder.AppendLine("    #region " + @event.Name);
			var argsName = GetEventArgsName(@event);
			if(platform == Platform.WPF) {
				// Subscribe/unsubscribe code is spliced into add/remove accessors, which only the
				// Win branch emits, so a WPF event that has such code is rejected.
				if(!string.IsNullOrEmpty(@event.OnSubscribeUnsubscribe)) {
					throw new InvalidOperationException("Only xtra events allow to track subscribe/unsubscribe");
				}
				// Registers a direct routed event owned by the class. Handlers are added and
				// removed through the routed event system rather than stored in a field.
				builder.AppendLine(string.Format("    " + modifier + @" static readonly RoutedEvent {1}Event 
         = EventManager.RegisterRoutedEvent(""{1}"", System.Windows.RoutingStrategy.Direct, typeof(EventHandler<{2}>), typeof({0}));
{3}
    " + modifier + @" event EventHandler<{2}> {1} {{
        add {{ AddHandler({1}Event, value); }}
        remove {{ RemoveHandler({1}Event, value); }}
    }}
    " + protecedOrInternalModifier + @" virtual void On{1}({2} e) {{" + GenerateItemMethodCall(@event) + @"
        RaiseEvent(e);
    }}", className, @event.Name, argsName, @event.Category));
			} else {
				// Handlers live in the Events list under a static key object. On<Name> fetches the
				// combined delegate and invokes it only when one is registered.
				builder.AppendLine(string.Format(@"    static readonly object {0}Event = new object();
    {2}
    " + modifier + @" event EventHandler<{1}> {0} {{
        add {{ Events.AddHandler({0}Event, value); {3}}}
        remove {{ Events.RemoveHandler({0}Event, value); {3}}}
    }}
    " + protecedOrInternalModifier + @" virtual void On{0}({1} e) {{" + GenerateItemMethodCall(@event) + @"
        var handler = (EventHandler<{1}>)Events[{0}Event];
        if(handler != null) handler(this, e);
    }}", @event.Name, argsName, @event.Category, @event.OnSubscribeUnsubscribe));
			}

			// The Raise signature uses core parameter types (no platform) and marks by-ref
			// parameters with ref. The values passed to the args constructor, by contrast, are
			// converted to the platform types.
			string eventRaisingParameters = GetImplementationParameters(@event, true, null);
			// Builds the constructor arguments. With parameters a and b this is "this, a, b" on
			// WPF and "a, b" on Win; with no parameters on Win it stays null and formats as an
			// empty argument list.
			var sourceParameter = platform == Platform.WPF ? "this" : null;
			if(@event.Method.GetParameters().Any())
			{
				var parametersString = @event.Method.GetParameters().Select(x => x.Name + x.ParameterType.ToPlatformConversion(platform)).ConcatStringsWithDelimiter(", ");
				sourceParameter = sourceParameter + (sourceParameter == null ? string.Empty : ", ") + parametersString;
			}
			// After handlers run, each by-ref argument is reassigned from its args property. For
			// example, ref bool allow gets allow = e.Allow plus any core conversion.
			var out_parameters = @event.Method.GetParameters().Where(x => x.ParameterType.IsByRef).Select(x => "        " + x.Name + " = e." + ToPropertyName(x) + x.ToCoreConversion(platform) + ";").ConcatStringsWithDelimiter(Environment.NewLine);

			builder.AppendLine(string.Format(@"    {6} {0}.Raise{1}({4}) {{
        var e = new {2}({3});
        On{1}(e);
{5}
{7}
    }}", interfaceName, @event.Name, argsName, sourceParameter, eventRaisingParameters, out_parameters, @event.GetReturnType(), @event.GetReturnStatement()));
			builder.AppendLine("    #endregion");
			builder.AppendLine();
		}

		enum EventArgsType { Void, Cancel, Handled, Drag, DragHandled }
		/// <summary>
		/// Classifies an event by its method's return type; any other type, including void, counts
		/// as Void.
		/// </summary>
		static EventArgsType GetEventArgsType(this EventInfo @event) {
			if(@event.Method.ReturnType == typeof(CancelEventResult))
				return EventArgsType.Cancel;
			if(@event.Method.ReturnType == typeof(HandledEventResult))
				return EventArgsType.Handled;
			if(@event.Method.ReturnType == typeof(DragEventResult))
				return EventArgsType.Drag;
			if(@event.Method.ReturnType == typeof(DragHandledEventResult))
				return EventArgsType.DragHandled;
			return EventArgsType.Void;
		}
		static string GetReturnStatement(this EventInfo @event) {
			switch(@event.GetEventArgsType()) {
				case EventArgsType.Void:
					return null;
				case EventArgsType.Cancel:
					return "        return e.Cancel ? CancelEventResult.Cancel : CancelEventResult.Proceed;";
				case EventArgsType.Handled:
					return "        return e.Handled ? HandledEventResult.Handled : HandledEventResult.Proceed;";
				case EventArgsType.Drag:
					// Drag events report Handled regardless of what the handlers did.
					return "        return DragEventResult.Handled;";
				case EventArgsType.DragHandled:
					return "        return e.Handled ? DragHandledEventResult.Handled : DragHandledEventResult.Proceed;";
				default:
					throw new InvalidOperationException();
			}
		}
		/// <summary>
		/// WPF args base types; Handled events share RoutedEventArgs, which already carries a
		/// Handled flag.
		/// </summary>
		static string GetWpfBaseType(this EventInfo @event) {
			switch(@event.GetEventArgsType()) {
				case EventArgsType.Void:
				case EventArgsType.Handled:
					return "RoutedEventArgs";
				case EventArgsType.Cancel:
					return "CancelRoutedEventArgs";
				case EventArgsType.Drag:
				case EventArgsType.DragHandled:
					return "DiagramItemDragEventArgs";
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Unlike WPF, the Win platform gives every result kind its own base type.
		/// </summary>
		static string GetWinBaseType(this EventInfo @event) {
			switch(@event.GetEventArgsType()) {
				case EventArgsType.Void:
					return "EventArgs";
				case EventArgsType.Handled:
					return "HandleEventArgs";
				case EventArgsType.Cancel:
					return "CancelEventArgs";
				case EventArgsType.Drag:
					return "DiagramItemDragEventArgs";
				case EventArgsType.DragHandled:
					return "DiagramItemDragHandleEventArgs";
				default:
					throw new InvalidOperationException();
			}
		}

		static string GetReturnType(this EventInfo @event) {
			switch(@event.GetEventArgsType()) {
				case EventArgsType.Void:
					return "void";
				case EventArgsType.Cancel:
					return "CancelEventResult";
				case EventArgsType.Handled:
					return "HandledEventResult";
				case EventArgsType.Drag:
					return "DragEventResult";
				case EventArgsType.DragHandled:
					return "DragHandledEventResult";
				default:
					throw new InvalidOperationException();
			}
		}
		/// <summary>
		/// Upper-cases the first letter only; for example, itemCount gives ItemCount.
		/// </summary>
		static string ToPropertyName(System.Reflection.ParameterInfo x) { return x.Name.Substring(0, 1).ToUpperInvariant() + x.Name.Substring(1); }
		static string GetImplementationParameters(EventInfo @event, bool useByRef, Platform? platform) {
			return @event.Method.GetParameters().Select(x => {
				return (useByRef && x.ParameterType.IsByRef ? "ref " : string.Empty) + x.ParameterTypeName(platform) + " " + x.Name;
			}).ConcatStringsWithDelimiter(", ");
		}
		static string GetEventArgsName(EventInfo @event) { return "Diagram" + @event.Name + "EventArgs"; }

		static string GetItemMethodName(EventInfo @event) {
			var name = @event.Name;
			// Removes the first of Items, then Item, that occurs, checked in that order so
			// ItemsMoving gives Moving rather than sMoving. BeforeItemDrag gives BeforeDrag, and a
			// name containing neither is kept unchanged.
			name = new[] { "Items", "Item" }.Select(x => new { s = x, i = name.IndexOf(x) }).FirstOrDefault(x => x.i >= 0).Return(x => name.Remove(x.i, x.s.Length), () => name);
			return "On" + name;
		}
		/// <summary>
		/// Lower-cases the enum name for use as a C# keyword; for example, Modifier.Private gives
		/// private.
		/// </summary>
		static string GetModifier(this Modifier modifier) { return modifier.ToString().ToLowerInvariant(); }
	}
}
