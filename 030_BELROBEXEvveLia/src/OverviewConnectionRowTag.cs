/*
 * Shows a connection as a row whose display name and topology type depend on whether it is an
 * external connection. InitProperties sets the external flag and the translated topology type the
 * first time it sees a Connection, and IsExternalLan triggers it lazily. For external connections,
 * the constructor subscribes to the name property of the first link in the tunnel. Each change to
 * that name, moved onto the UI thread, rebuilds the display name. SubRingId starts at -1.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using System;
using System.Linq;
using System.Windows;

namespace BELROBEX.EvveLia
{
    public class OverviewConnectionRowTag : ElementRowTag
    {
        public string TopologyType { get; set; }
        private int subRingId;
        private bool? isExternalLan;

        private IPropertyGui extLinkNameProperty;
        
        private void InitProperties(IElement element)
        {
            // Once the flag has a value, later calls do nothing; a non-Connection element leaves
            // it unset, so the check repeats on every call.
            if (!isExternalLan.HasValue)
            {
                Connection connection = element as Connection;
                if (connection != null)
                {
                    isExternalLan = connection.IsExternalElement;
                    if (connection.IsExternalElement)
                    {
                        // External connections get one fixed translated label; others translate
                        // the type reported by the datahandler.
                        TopologyType = GuiRD.GuiTranslation.Translate("TunnelTypeExternal", ModuleType.Wizard);
                    }
                    else
                    {
                        TopologyType = GuiRD.GuiTranslation.Translate(connection.TypeFromDatahandler, ModuleType.Wizard);
                    }
                }
            }
        }

         public int SubRingId
        {
            get { return this.subRingId; }
            set
            {
                this.subRingId = value;
                this.OnPropertyChanged("SubRingId");
            }
        }

        private bool IsExternalLan
        {
            get
            {
                if (!isExternalLan.HasValue)
                {
                    this.InitProperties(this.ItsElement);
                }

                // An unset flag, as left by a non-Connection element, counts as not external.
                return isExternalLan.HasValue && this.isExternalLan.Value;
            }
        }

        public override void UpdateElementDisplayName()
        {
            if (this.IsExternalLan)
            {
                if (this.extLinkName == string.Empty)
                {
                    this.ElementDisplayName = this.ItsElement.ElementAddressName.Replace("PORT://", "");
                }

                else
                {
                    this.ElementDisplayName = "ELAN://" + this.extLinkName;
                }
            }

            else
            {
                // Synchronize the values
                this.ElementDisplayName = this.ItsElement.GetElementName();
            }
        }

        private void OverviewExtLanRowTag_PropertyChanged(object sender, EventArgs e)
        {
            if (System.Windows.Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ItsProperty_ChangedDelegate(this.OverviewExtLanRowTag_PropertyChanged), sender, new object[] { e });
                return;
            }

            // The name is stored before the rebuild because UpdateElementDisplayName reads
            // extLinkName.
            this.extLinkName = this.extLinkNameProperty.PropertyImplementationGUI.VisibleInfoValue;
            this.UpdateElementDisplayName();
        }

        private void RegisterExtNameProperty(IElement element)
        {
            Connection connection = element as Connection;
            if (connection != null)
            {
                // A subscription is made only when the datahandler is a
                // ConnectionWizardDataHandler, the tunnel has a link, that link is in the model
                // and it has a name property; otherwise nothing is registered.
                var handler = connection.GetDatahandler() as BELROBEX.NetworkConfigurator.ServiceWizard.ConnectionWizardDataHandler;
                if (handler != null)
                {
                    var linkInTunnel = handler.XTRANConnectionInfo.ConnLinks.FirstOrDefault();
                    if (linkInTunnel != null)
                    {
                        var extLink = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(linkInTunnel);
                        if (extLink != null)
                        {
                            this.extLinkNameProperty = extLink.GetProperty(string.Empty, string.Empty, typeof(LinkNameProperty).Name);
                            if (this.extLinkNameProperty != null)
                            {
                                this.extLinkNameProperty.GuiBaseContent.PropertyChanged += this.OverviewExtLanRowTag_PropertyChanged;

                                var emptyExtName = this.extLinkNameProperty.Element.ElementAddress.HasName;
                                // Depending on HasName, the full address name or an empty string
                                // is stored, and an empty string selects the port-address form of
                                // the display name.
                                this.extLinkName = emptyExtName ? this.extLinkNameProperty.Element.ElementAddress.FullName : string.Empty;
                                this.UpdateElementDisplayName();
                            }
                        }
                    }
                }
            }
        }

         private string extLinkName = string.Empty;
        #region Constructor 

        public OverviewConnectionRowTag(IElement element) : base(element, null)
        {
            // InitProperties runs before IsExternalLan is read, so the flag is already set for the
            // branch below.
            this.InitProperties(element);

            if (IsExternalLan)
            {
                this.RegisterExtNameProperty(element);
            }

            this.SubRingId = -1;
        }

        #endregion
    }
}
