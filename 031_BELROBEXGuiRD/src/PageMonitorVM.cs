namespace BELROBEX.GuiRD
{
    /// <summary>
    /// The page a GuiMonitor shows for a monitored element: a monitor finds its page as the class of
    /// its library that derives from this one, with a constructor taking (IModelElement, GuiMonitor).
    /// The monitor window tells the page of changed elements, asks it to refresh and closes it.
    /// </summary>
    public abstract class PageMonitorVM : BaseControl
    {
        public GuiMonitor ItsGuiMonitor { get; private set; }

        protected PageMonitorVM(GuiMonitor guiMonitor)
        {
            ItsGuiMonitor = guiMonitor;
        }

        public abstract void PageChangeElement(IElement parent, IElement child, ElementAction action);

        public abstract void PageClosed();

        public abstract void RefreshPage();
    }
}
