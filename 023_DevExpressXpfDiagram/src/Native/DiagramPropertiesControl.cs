/*
 * Shows a color on a Border that opens a popup on click, and builds page-size entries for a ribbon
 * from a paper kind. BrushViewerBehavior paints its Border with the bound Color and writes that
 * color as an ARGB hex tooltip. A mouse press only raises IsPopupOpen. The markup extension looks
 * up the size of its PaperKind in PaperSizeCalculator's selected table and wraps both in an
 * immutable PageSizeInfo, whose display name is fixed at construction.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Diagram.Native {
    public class BrushViewerBehavior : Behavior<Border> {
        public static readonly DependencyProperty IsPopupOpenProperty;
        public static readonly DependencyProperty ColorProperty;
        static BrushViewerBehavior() {
            var dependencyPropertyRegistrator = DependencyPropertyRegistrator<BrushViewerBehavior>.New();
            // IsPopupOpen defaults to false, and this class only ever sets it to true.
            dependencyPropertyRegistrator.Register(x => x.IsPopupOpen, out IsPopupOpenProperty, false);
            // Every Color change repaints through Update, and the color starts as Transparent.
            dependencyPropertyRegistrator.Register(x => x.Color, out ColorProperty, Colors.Transparent, (d, e) => d.Update());
        }
        public bool IsPopupOpen {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }
        public Color Color {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.MouseDown += AssociatedObject_MouseDown;
            // Update also runs here, so a Color set before the Border was attached still shows.
            Update();
        }
        void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e) {
            IsPopupOpen = true;
        }
        protected override void OnDetaching() {
            AssociatedObject.MouseDown -= AssociatedObject_MouseDown;
            base.OnDetaching();
        }
        /// <summary>
        /// Each byte becomes two uppercase hex digits in A, R, G, B order, so A=255, R=0, G=128,
        /// B=255 gives "#FF0080FF".
        /// </summary>
        void Update() {
            AssociatedObject.Do(x => {
                x.Background = new SolidColorBrush(Color);
                x.ToolTip = string.Format("#{0}{1}{2}{3}", Color.A.ToString("X2"), Color.R.ToString("X2"), Color.G.ToString("X2"), Color.B.ToString("X2"));
            });
        }

    }

    public class RibbonPageSizeContentProviderExtension : System.Windows.Markup.MarkupExtension {
        static RibbonPageSizeContentProviderExtension() {
        }
        public override object ProvideValue(IServiceProvider serviceProvider) {
            // A new PageSizeInfo is built each time the extension is evaluated.
            return new PageSizeInfo(PaperKind, PaperSizeCalculator.SelectedPaperSizeTable[PaperKind]);
        }

        public System.Drawing.Printing.PaperKind PaperKind { get; set; }
    }
}

namespace DevExpress.Xpf.Diagram {
    public class PageSizeInfo : DevExpress.Utils.ImmutableObject {
        public PaperSizeInfo PaperSizeInfo { get; private set; }
        public System.Drawing.Printing.PaperKind PaperKind { get; private set; }
        public string Name { get; private set; }
        public PageSizeInfo(System.Drawing.Printing.PaperKind paperKind, PaperSizeInfo paperSizeInfo) {
            this.PaperSizeInfo = paperSizeInfo;
            this.PaperKind = paperKind;
            this.Name = GetName(paperKind);
        }
        static string GetName(System.Drawing.Printing.PaperKind paperKind) {
            // The name is the paper kind's display string followed by whatever the forced-kinds
            // prefix yields for the " {0}" pattern.
            return PaperKindHelper.GetPaperKindString(paperKind) + PaperSizeCalculator.GetForcedKindsPrefix(paperKind, " {0}");
        }
        public override string ToString() {
            return Name;
        }
    }
}
