/*
 * Container diagram item with the same rotation lock as DiagramList but without an orientation
 * setting. The static constructor passes CanRotate with false and Angle with 0.0 to
 * FixPropertyValue and overrides the default style key. CanRotate and Angle are re-declared only
 * to hide them from the editor and from serialization. The sealed CreateItemController defers to
 * the virtual CreateStackController, so subclasses can supply a custom stack controller.
 */
namespace DevExpress.Xpf.Diagram.Native {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Markup;
    using DevExpress.Diagram.Core;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Mvvm.UI.Native;
    using DevExpress.Xpf.Diagram.Native;
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class DiagramStack : DiagramContainerBase, IDiagramStack, IDiagramItem {
		static DiagramStack() {
            FixPropertyValues();
			DependencyPropertyRegistrator<DiagramStack>.New()
				.OverrideDefaultStyleKey();
        }

		protected sealed override DiagramItemController CreateItemController() { return CreateStackController(); }
		protected virtual DiagramStackController CreateStackController() { return new DiagramStackController(this); }

        #region Hidden Properties

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool? CanRotate { get { return base.CanRotate; } set { base.CanRotate = value; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new double Angle { get { return base.Angle; } set { base.Angle = value; } }

        /// <summary>
        /// Adds the two hidden names after those of the base.
        /// </summary>
        internal override IEnumerable<string> GetHiddenProperties() {
            return base.GetHiddenProperties().Concat(new string[] { "CanRotate", "Angle" });
        }

        static void FixPropertyValues() {
            DependencyPropertyRegistrator<DiagramStack>.New()
                .FixPropertyValue(CanRotateProperty, false)
                .FixPropertyValue(AngleProperty, 0.0d);
        }
        #endregion

		#region IDiagramItem
		bool IDiagramItem.IsTabStop { get { return IsTabStop; } set { IsTabStop = value; } }
		object IDiagramItem.Tag { get { return Tag; } set { Tag = value; } }
		object IDiagramItem.DataContext { get { return DataContext; } set { DataContext = value; } }
		#endregion
    }
}
