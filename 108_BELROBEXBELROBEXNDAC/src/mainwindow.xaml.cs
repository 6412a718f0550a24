/*
 * Hosts the application's main DevExpress window. It registers and applies the custom theme, and
 * records itself in App.Mainwin for the logon screen to use. Once loaded, it creates a
 * MainWindowVM that is given the dock layout manager, and forwards window-closing and dock-item
 * events to the view model's commands. While the bug-report feature toggle is on, a tunnelling
 * mouse-down hit test turns clicks on the ReportBug element into a bug report. Loaded handlers
 * fill message-box button captions from DXMessageBoxButtonsHelper, and CaptionTemplateSelector
 * picks a dashboard or normal caption template from a document's content type.
 */
namespace BELROBEX.BELROBEX_NDAC
{
    using System;
    using System.ServiceModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using BELROBEX.Common;
    using System.Windows.Markup;
    using BELROBEX;
    using BELROBEX.TxcareFeatureToggles;
    using BELROBEX.EvveLia.EasyBugReport;
    using BELROBEX.EvveLia;

    public partial class MainWindow : DevExpress.Xpf.Core.DXWindow
    {
        public MainWindow()
        {
            DevExpress.Xpf.Core.Theme customTheme = new DevExpress.Xpf.Core.Theme("NDACTheme1",
                        "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes")
            {
                AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2",
            };
            // The theme is registered as well as set here; the logon screen only sets it.
            DevExpress.Xpf.Core.Theme.RegisterTheme(customTheme);
            DevExpress.Xpf.Core.ThemeManager.SetTheme(this, customTheme);

            this.InitializeComponent();
            App.Mainwin = this;
            Loaded += MainWindow_Loaded;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext stays null until Loaded, so the null-conditional handlers below drop any
            // events that arrive earlier.
            this.DataContext = new MainWindowVM();
            ((MainWindowVM)this.DataContext).DockLayoutMgr = this.DockLayoutManager1;
            // The bug-report hit test is attached only after the window has loaded.
            PreviewMouseDown += OnPreviewMouseDown;  
        }

        /// <summary>
        /// The window's closing and the dock layout manager's item events go to the view model's commands,
        /// with their event arguments (a handler may cancel).
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (DataContext as MainWindowVM)?.WindowClosing.Execute(e);
        }

        private void DockLayoutManager1_DockItemActivated(object sender, DevExpress.Xpf.Docking.Base.DockItemActivatedEventArgs e)
        {
            (DataContext as MainWindowVM)?.DockItemActivatedCommand.Execute(e);
        }

        private void DockLayoutManager1_DockItemDocking(object sender, DevExpress.Xpf.Docking.Base.DockItemDockingEventArgs e)
        {
            (DataContext as MainWindowVM)?.DockItemDockingCommand.Execute(e);
        }

        private void DockLayoutManager1_DockItemClosing(object sender, DevExpress.Xpf.Docking.Base.ItemCancelEventArgs e)
        {
            (DataContext as MainWindowVM)?.DockItemClosingCommand.Execute(e);
        }

        private void DockLayoutManager1_DockItemClosed(object sender, DevExpress.Xpf.Docking.Base.DockItemClosedEventArgs e)
        {
            (DataContext as MainWindowVM)?.DockItemClosedCommand.Execute(e);
        }

        /// <summary>
        /// As a preview (tunnelling) handler, this runs before the element under the mouse sees the
        /// click; setting Handled stops the click from going any further.
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (TxcareFeatureToggle.IsFeatureEnabled<FeatureEasyBugReport>())
            {
                var mousePos = Mouse.GetPosition(this);
                // This gives ReportBug's top-left corner in window coordinates, so diff is the
                // click position relative to that corner. For example, with the corner at
                // (100,20), a 30x30 size and a click at (110,35), diff is (10,15), which is
                // inside; because the comparisons are strict, clicks exactly on an edge are
                // ignored.
                var start = ReportBug.TransformToVisual(this).Transform(new Point(0, 0));
                var diff = mousePos - start;
                if ((diff.X > 0 && diff.Y > 0) && (diff.X < ReportBug.ActualWidth && diff.Y < ReportBug.ActualHeight))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GUI Button pressed to start EasyBugReport.");
                    // If EasyBugReporter is null, no report is made, but the click is still marked
                    // handled.
                    MainWindowVM.EasyBugReporter?.ReportBug();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// These handlers replace each message-box button's content with the helper's text when the
        /// button loads.
        /// </summary>
        void PART_YesButton_Loaded(object sender, RoutedEventArgs e)
        {
            ((Button)sender).Content = BELROBEX.EvveLia.DXMessageBoxButtonsHelper.YesButtonText;
        }

        void PART_NoButton_Loaded(object sender, RoutedEventArgs e)
        {
            ((Button)sender).Content = BELROBEX.EvveLia.DXMessageBoxButtonsHelper.NoButtonText;
        }

        void PART_CancelButton_Loaded(object sender, RoutedEventArgs e)
        {
            ((Button)sender).Content = BELROBEX.EvveLia.DXMessageBoxButtonsHelper.CancelButtonText;
        }

        void PART_OkButton_Loaded(object sender, RoutedEventArgs e)
        {
            ((Button)sender).Content = BELROBEX.EvveLia.DXMessageBoxButtonsHelper.OkButtonText;
        }
    }

    public class CaptionTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DashBoardTemplate
        {
            get;
            set;
        }

        public DataTemplate NormalTemplate
        {
            get;
            set;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // If the container has no layout item, or the item's DataContext is not a
            // DocumentViewModel, the base selector decides.
            var docContent = DevExpress.Xpf.Docking.DockLayoutManager.GetLayoutItem(container);
            if (docContent != null)
            {
                var viewmodel = docContent.DataContext as global::EvveLia.DocumentViewModel;
                if (viewmodel != null)
                {
                    var obj = viewmodel.MyContent.GetType();
                    // This compares exact types, so only content whose runtime type is DashBoardVM
                    // itself gets DashBoardTemplate; subclasses get NormalTemplate.
                    if (!obj.Equals(typeof(DashBoardVM)))
                    {
                        return NormalTemplate;
                    }
                    return DashBoardTemplate;
                }

            }

            return base.SelectTemplate(item, container);
        }
    }
}
