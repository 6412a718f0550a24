/*
 * Adds an integer dependency property to the DevExpress NavBarControl that picks the active group
 * by its index in Groups. The coerce callback and the changed callback both call
 * ActivatePalettePage, so setting the property activates a group even when the value stays the
 * same.
 */
using System.Windows;
using DevExpress.Xpf.NavBar;

namespace BELROBEX.EvveLia
{
    public class MyNavBarControl : NavBarControl
    {
        public static readonly DependencyProperty ActivePalettePageIndexProperty =
            DependencyProperty.Register("ActivePalettePageIndex", typeof(int), typeof(MyNavBarControl),
            new FrameworkPropertyMetadata(0, OnActivePalettePageChanged, PalettePageCoerceValueCallback));

        public int ActivePalettePageIndex
        {
            get { return (int)GetValue(ActivePalettePageIndexProperty); }
            set { SetValue(ActivePalettePageIndexProperty, value); }
        }

        private static object PalettePageCoerceValueCallback(DependencyObject d, object baseValue)
        {
            var navBarControl = d as MyNavBarControl;

            if (navBarControl == null)
            {
                return baseValue;
            }
            // During coercion the property still returns its old value, so setting 2 while it is 0
            // first activates Groups[0] here, then Groups[2] in the changed callback.
            navBarControl.ActivatePalettePage();
            return baseValue;
        }
        private static void OnActivePalettePageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var navBarControl = d as MyNavBarControl;

            if (navBarControl == null)
            {
                return;
            }

            navBarControl.ActivatePalettePage();
        }

        private void ActivatePalettePage()
        {
            // With three groups, indices 0 to 2 switch the group, while -1 or 3 leave ActiveGroup
            // as it was; the stored index itself is never corrected.
            if (ActivePalettePageIndex >= 0 && Groups.Count > ActivePalettePageIndex)
            {
                ActiveGroup = Groups[ActivePalettePageIndex];
            }

        }
    }
}
