/*
 * Keeps a static list of behavior stores, one per registered diagram type, each mapping a behavior
 * key to an IBehavior. Registering and unregistering behaviors need an exact type match and do
 * nothing for an unregistered type. Lookup instead accepts the registered type or any type derived
 * from it, and throws when the type or key is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Diagram.Core {
	internal static class BehaviorsRegistrator  {
		private class DiagramBehaviorsStore {
			private readonly Dictionary<object, IBehavior> behaviors;
			public DiagramBehaviorsStore(Type diagramType) {
				DiagramType = diagramType;
				behaviors = new Dictionary<object, IBehavior>();
			}
			public Type DiagramType { get; private set; }
			public IBehavior GetBehavior(object behaviorKey) {
				IBehavior result = null;
				if(behaviors.TryGetValue(behaviorKey, out result))
					return result;
				return null;
			}
			public void AddBehavior(object behaviorKey, IBehavior newBehavior) {
				// Adding under an existing key replaces the earlier behavior instead of throwing
				// on a duplicate.
				RemoveBehavior(behaviorKey);
				behaviors.Add(behaviorKey, newBehavior);
			}
			public void RemoveBehavior(object behaviorKey) {
				IBehavior behavior = GetBehavior(behaviorKey);
				if(behavior != null)
					behaviors.Remove(behaviorKey);
			}
		}
		static List<DiagramBehaviorsStore> diagramsBehaviors = new List<DiagramBehaviorsStore>();
		public static void RegisterDiagram(Type diagramType) {
			if(diagramsBehaviors.Any(diagramBehavior => diagramType == diagramBehavior.DiagramType))
				return;
			diagramsBehaviors.Add(new DiagramBehaviorsStore(diagramType));
		}
		public static void RegisterBehavior(Type diagramType, Object behaviorKey, IBehavior behavior) {
			UpdateStore(diagramType, bs => bs.AddBehavior(behaviorKey, behavior));
		}
		public static void UnregisterBehavior(Type diagramType, Object behaviorKey) {
			UpdateStore(diagramType, bs => bs.RemoveBehavior(behaviorKey));
		}
		/// <summary>
		/// The store is matched by exact type, so updates for an unregistered type, or for a
		/// subclass of a registered type, are silently ignored.
		/// </summary>
		static void UpdateStore(Type diagramType, Action<DiagramBehaviorsStore> updateAction) {
			DiagramBehaviorsStore bs = diagramsBehaviors.FirstOrDefault(store => store.DiagramType == diagramType);
			if(bs == null)
				return;
			updateAction(bs);
		}
		public static IBehavior GetBehavior(Type diagramType, object behaviorKey) {
			// IsAssignableFrom lets a derived diagram type use a base type's store; when several
			// stores match, the one registered first is used.
			DiagramBehaviorsStore bs = diagramsBehaviors.FirstOrDefault(store => store.DiagramType.IsAssignableFrom(diagramType));
			if(bs == null)
				throw new ArgumentException("DiagramType not registered.");
			var behavior = bs.GetBehavior(behaviorKey);
			if(behavior == null)
				throw new ArgumentException("Behavior not found.");
			return behavior;
		}
	}
}
