/*
 * Container diagram item whose only extra setting is an Orientation dependency property, which
 * defaults to Vertical and is mirrored to the core IDiagramList as OrientationKind. Rotation is
 * switched off: CanRotate and Angle are re-declared with attributes that hide them, listed in
 * GetHiddenProperties, and passed to FixPropertyValue with false and 0.0 in the static
 * constructor. Controller creation goes through the sealed CreateItemController into the virtual
 * CreateListController, so subclasses can return only a list controller.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram.Native;
using System.Diagnostics.CodeAnalysis;

namespace DevExpress.Xpf.Diagram.Native {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DiagramList : DiagramContainerBase, IDiagramList, IDiagramItem
    {
        #region Dependency Properties

        public static readonly DependencyProperty OrientationProperty;

        [DiagramCategoryAttribute(DiagramCategory.Layout)]
        public Orientation Orientation {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
        #endregion

        #region Hidden Properties

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool? CanRotate { get { return base.CanRotate; } set { base.CanRotate = value; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new double Angle { get { return base.Angle; } set { base.Angle = value; } }

        /// <summary>
        /// Extends the base list with the two re-declared names, so whatever reads this list treats
        /// them like the base's hidden properties.
        /// </summary>
        internal override IEnumerable<string> GetHiddenProperties() {
            return base.GetHiddenProperties().Concat(new string[] { "CanRotate", "Angle" });
        }

        static void FixPropertyValues() {
            DependencyPropertyRegistrator<DiagramList>.New()
                .FixPropertyValue(CanRotateProperty, false)
                .FixPropertyValue(AngleProperty, 0.0d);
        }
        #endregion

        /// <summary>
        /// Registers Orientation first, then the fixed values, then the default style key override.
        /// </summary>
        static DiagramList() {
            OrientationProperty = DependencyProperty.Register(
                "Orientation",
                typeof(Orientation),
                typeof(DiagramList),
                new PropertyMetadata(Orientation.Vertical));
            FixPropertyValues();
            DependencyPropertyRegistrator<DiagramList>.New()
				.OverrideDefaultStyleKey();
        }

        /// <summary>
        /// Sealed so a derived type cannot return a non-list controller; CreateListController is
        /// the override point.
        /// </summary>
        protected sealed override DiagramItemController CreateItemController() { return CreateListController(); }
        protected virtual DiagramListController CreateListController() { return new DiagramListController(this); }

        #region IDiagramList
        /// <summary>
        /// Converts in both directions, so setting the core orientation writes the dependency
        /// property.
        /// </summary>
        OrientationKind IDiagramList.Orientation { get { return Orientation.ToCoreOrientation(); } set { Orientation = value.ToPlatformOrientation(); } }
        #endregion
        #region IDiagramItem
        /// <summary>
        /// These explicit members simply forward to the element's own IsTabStop, Tag and
        /// DataContext.
        /// </summary>
        bool IDiagramItem.IsTabStop { get { return IsTabStop; } set { IsTabStop = value; } }
        object IDiagramItem.Tag { get { return Tag; } set { Tag = value; } }
        object IDiagramItem.DataContext { get { return DataContext; } set { DataContext = value; } }
        #endregion
    }
}
