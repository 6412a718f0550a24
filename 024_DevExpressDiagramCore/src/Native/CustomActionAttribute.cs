/*
 * Attaches an ICustomAction type to a property. The constructor rejects any type not assignable to
 * ICustomAction with an ArgumentException carrying the type's name, and both methods forward their
 * arguments unchanged to the action.
 */
using System;
using DevExpress.Utils;
using System.Collections.Generic;
using System.ComponentModel;
namespace DevExpress.Diagram.Core.Native {
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class CustomActionAttribute : Attribute {
        public Type Type { get; private set; }
        public CustomActionAttribute(Type type) {
            if(!(typeof(ICustomAction).IsAssignableFrom(type)))
                throw new ArgumentException(type.Name);
            Type = type;
        }
        /// <summary>
        /// Each call creates a fresh action instance through Activator.CreateInstance, so the type
        /// needs a public parameterless constructor and no state carries over between calls.
        /// </summary>
        public void SetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, PropertyDescriptor property, IEnumerable<object> values, Func<TRoot, IItemFinder<TRoot>> getFinder, Func<TRoot, T> getComponent) {
            ((ICustomAction)Activator.CreateInstance(Type)).SetPropertyValues(diagram, rootTransaction, allowMerge, components, property, values, getFinder, getComponent);
        }
        /// <summary>
        /// Uses the same per-call instantiation as SetPropertyValues, but without a values
        /// sequence.
        /// </summary>
        public void ResetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, PropertyDescriptor property, Func<TRoot, IItemFinder<TRoot>> getFinder, Func<TRoot, T> getComponent) {
            ((ICustomAction)Activator.CreateInstance(Type)).ResetPropertyValues(diagram, rootTransaction, allowMerge, components, property, getFinder, getComponent);
        }
    }
}
