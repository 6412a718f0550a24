/*
 * Attribute, valid only on properties, that carries a single PropertyGridKey fixed at construction
 * and exposes it read-only.
 */
using System;
using DevExpress.Diagram.Core;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PropertyGridKeyAttribute : Attribute {
        readonly PropertyGridKey propertyGridKey;
        public PropertyGridKeyAttribute(PropertyGridKey propertyGridKey) {
            this.propertyGridKey = propertyGridKey;
        }
        public PropertyGridKey PropertyGridKey { get { return propertyGridKey; } }
    }
}
