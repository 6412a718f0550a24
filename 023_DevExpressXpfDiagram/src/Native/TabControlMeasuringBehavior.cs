/*
 * Makes a DXTabControl select the tab whose name matches DefaultTab once the control has loaded.
 * Attaching selects the first tab at once and subscribes to Loaded. The handler then picks the tab
 * whose Name parses to DefaultTab, or the first tab if none does.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Diagram.Core;
using System.Diagnostics.CodeAnalysis;
using DevExpress.Mvvm.UI.Interactivity.Internal;
namespace DevExpress.Xpf.Diagram.Native {
    public class TabControlMeasuringBehavior : Behavior<DXTabControl> {
        public static readonly DependencyProperty DefaultTabProperty =
            DependencyProperty.Register("DefaultTab", typeof(PageSetupTabs), typeof(TabControlMeasuringBehavior), new PropertyMetadata(PageSetupTabs.PageSize));
        public PageSetupTabs DefaultTab {
            get { return (PageSetupTabs)GetValue(DefaultTabProperty); }
            set { SetValue(DefaultTabProperty, value); }
        }
        public TabControlMeasuringBehavior() {
            InteractionHelper.SetBehaviorInDesignMode(this, InteractionBehaviorInDesignMode.AsWellAsNotInDesignMode);
        }
        protected override void OnAttached() {
            base.OnAttached();
            // Selects the first tab until Loaded runs, when the default tab is selected.
            AssociatedObject.SelectedIndex = 0;
            AssociatedObject.Loaded += TabControl_Loaded;
        }
        protected override void OnDetaching() {
            AssociatedObject.Loaded -= TabControl_Loaded;
            base.OnDetaching();
        }
        void TabControl_Loaded(object sender, RoutedEventArgs e) { AssociatedObject.SelectedItem = FindItem(); }
        /// <summary>
        /// Casts each item to DXTabItem and parses its Name case-sensitively, so a tab named
        /// "PageSize" matches the default value PageSize.
        /// </summary>
        object FindItem() {
            foreach(var item in AssociatedObject.Items) {
                PageSetupTabs type;
                if(Enum.TryParse(((DXTabItem)item).Name, out type) && type == DefaultTab)
                    return item;
            }
            return AssociatedObject.Items[0];
        }

    }
}
