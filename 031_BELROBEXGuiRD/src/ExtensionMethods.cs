/*
 * Refresh blocks on a Background-priority no-op, so queued higher-priority work such as layout and
 * rendering runs first.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace BELROBEX.GuiRD
{
    public static class ExtensionMethods
    {
        private static readonly Action emptyDelegate = delegate {};
        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Background, emptyDelegate);
        }
    }
}
