/*
 * Wraps one link element as a row that shows its name and translated type, and keeps the name in
 * step with the element's link-name property. The constructor reads the first values and
 * subscribes to that property's change event only for ConfiguredLink elements, and OnDispose
 * removes the subscription. Change notifications that arrive off the UI thread are posted again to
 * the WPF dispatcher before LinkName is updated, so bound views are touched only on the UI thread.
 */
using System;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.EvveLia
{
    public class LinkRowTag : ElementRowTag
    {
        #region Fields

        private string linkName = string.Empty;
        private IPropertyGui linkNameProperty;
        #endregion

        #region Properties
        public string LinkName
        {
            get { return this.linkName; }
            set
            {
                this.linkName = value;
                this.OnPropertyChanged("LinkName");
            }
        }

        public string LinkType { get; set; }
        #endregion

        #region Constructor 

        public LinkRowTag(IElement itsElement, IElement parent = null) : base(itsElement, parent)
        {
            ConfiguredLink configuredLink = itsElement as ConfiguredLink;

            // Other element types get no name, type or subscription, so LinkName stays empty and
            // OnDispose has nothing to detach.
            if (configuredLink != null)
            {
                this.LinkName = configuredLink.LinkName;
                this.LinkType = GuiRD.GuiTranslation.Translate(itsElement.ElementType, ModuleType.MainApp);

                this.linkNameProperty = itsElement.GetProperty(string.Empty, string.Empty, typeof(LinkNameProperty).Name);
                this.linkNameProperty.GuiBaseContent.PropertyChanged += this.OverviewLinkRowTag_PropertyChanged;
            }

            // Runs for every element type, after the fields above are set.
            UpdateRow();
        }

        protected override void OnDispose()
        {
            try
            {
                if (this.linkNameProperty != null)
                {
                    this.linkNameProperty.GuiBaseContent.PropertyChanged -= this.OverviewLinkRowTag_PropertyChanged;
                }
            }
            catch (Exception ex)
            {
                // A failed detach is logged as a warning rather than thrown, so disposal still
                // completes.
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        public override void UpdateElementDisplayName()
        {
            // Synchronize the values
            this.ElementDisplayName = this.ItsElement.GetElementName();
        }

        private void OverviewLinkRowTag_PropertyChanged(object sender, EventArgs e)
        {
            // On a worker thread the same handler is queued to run again on the UI thread with the
            // same sender and args, and this call returns without touching LinkName.
            if (System.Windows.Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ItsProperty_ChangedDelegate(this.OverviewLinkRowTag_PropertyChanged), sender, new object[] { e });
                return;
            }

            this.LinkName = this.linkNameProperty.PropertyImplementationGUI.VisibleInfoValue;
        }


        #endregion
    }
}
