/*
 * Holds an editable IP address and port pair that flags every change, and builds in code a form
 * that edits ten such pairs plus a heartbeat switch. When the view loads, it takes its data
 * context as SNMPNorthboundViewModel and adds rows to ManagersGrid. Rows 0 to 9 each bind a text
 * editor and a spin editor two-way to Managers[i].IpAddress and Managers[i].PortNumber. Row 10
 * binds a check box to IsHeartbeatEnabled. Every control it creates is enabled only while
 * IsSnmpNorthboundServiceEnabled is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.GuiRD;

namespace BELROBEX.GUI.SNMPNorthbound
{
    /// <summary>
    /// Each setter sets SettingsChanged even when the new value equals the old one, and only code
    /// in this assembly can clear it again.
    /// </summary>
    public class ManagerData : BaseControl
    {
        private int portNumber = 0;

        public bool SettingsChanged { get; internal set; }

        public string IpAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                ipAddress = value;
                SettingsChanged = true;
                this.OnPropertyChanged("IpAddress");
            }
        }

        public int PortNumber
        {
            get
            {
                return portNumber;
            }
            set
            {
                portNumber = value;
                SettingsChanged = true;
                this.OnPropertyChanged("PortNumber");
            }
        }

        public Tuple<System.Net.IPAddress, int> ToTuple()
        {
            System.Net.IPAddress ipAddress;

            if (System.Net.IPAddress.TryParse(IpAddress, out ipAddress) == false)
                return null;
            else
                return new Tuple<System.Net.IPAddress, int>(ipAddress, PortNumber);
        }

        /// <summary>
        /// Starts empty, so ToTuple returns null until an address is entered.
        /// </summary>
        private string ipAddress = string.Empty;
    }

    /// <summary>
    /// Interaction logic for SNMPNortboundView.xaml
    /// </summary>
    public partial class SNMPNorthboundView : BaseView
    {
        public SNMPNorthboundView()
        {
            InitializeComponent();
        }

        protected override void OnLoaded(object sender, EventArgs e)
        {
            base.OnLoaded(sender, e);

            // Without the expected view model nothing is built, because every binding below uses
            // it as its source.
            var vm = DataContext as SNMPNorthboundViewModel;

            if (vm == null)
                return;

            // Clearing gives the loop rows 0 to 9 and leaves exactly one more row for the
            // heartbeat, whose index is computed as RowDefinitions.Count - 1, that is 11 - 1 = 10.
            ManagersGrid.RowDefinitions.Clear();

            // Ten fixed rows; the indexer paths expect Managers to provide an item at each index
            // from 0 to 9.
            for (int i = 0; i < 10; i++)
            {
                // add row in manager column
                ManagersGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                // create Label only for first row
                if (i == 0)
                {
                    // Rows 1 to 9 leave column 0 empty, so this single label in row 0 heads the
                    // whole column of addresses.
                    Label label = new Label();
                    Grid.SetColumn(label, 0);
                    Grid.SetRow(label, i);
                    label.Margin = new Thickness(5);
                    label.Content = GuiTranslation.Translate("SnmpManagersIpAddressAndPort", ModuleType.MainApp);
                    // The IsEnabled bindings on every control are one-way, so the view model's
                    // service flag greys the form out and the controls never write it back.
                    label.SetBinding(Label.IsEnabledProperty, new Binding()
                    {
                        Source = vm,
                        Path = new System.Windows.PropertyPath(nameof(SNMPNorthboundViewModel.IsSnmpNorthboundServiceEnabled)),
                        Mode = BindingMode.OneWay
                    });
                    ManagersGrid.Children.Add(label);
                }

                var ipAddress = new TextEdit();
                Grid.SetColumn(ipAddress, 1);
                Grid.SetRow(ipAddress, i);
                ipAddress.Margin = new Thickness(5);
                // For i = 3 the path is Managers[3].IpAddress.
                ipAddress.SetBinding(TextEdit.TextProperty, new Binding()
                {
                    Source = vm,
                    Path = new System.Windows.PropertyPath(nameof(SNMPNorthboundViewModel.Managers) + $"[{i}]." + nameof(ManagerData.IpAddress)),
                    Mode = BindingMode.TwoWay
                });
                ipAddress.MaskType = MaskType.RegEx;
                // FindResource throws if the key cannot be found, so IpMask, IpPlaceHolder,
                // PortPlaceHolder and SnmpIpAddressAndPortError must be reachable from this view.
                ipAddress.Mask = FindResource("IpMask").ToString();
                ipAddress.MaskUseAsDisplayFormat = false;
                ipAddress.NullText = FindResource("IpPlaceHolder").ToString();
                ipAddress.InvalidValueBehavior = InvalidValueBehavior.AllowLeaveEditor; // not allow propagete invalid value to model
                ipAddress.SetBinding(TextEdit.IsEnabledProperty, new Binding()
                {
                    Source = vm,
                    Path = new System.Windows.PropertyPath(nameof(SNMPNorthboundViewModel.IsSnmpNorthboundServiceEnabled)),
                    Mode = BindingMode.OneWay
                });
                ManagersGrid.Children.Add(ipAddress);

                var portNumber = new SpinEdit();
                Grid.SetColumn(portNumber, 2);
                Grid.SetRow(portNumber, i);
                portNumber.Margin = new Thickness(5);
                portNumber.IsFloatValue = false; // only integer
                portNumber.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                portNumber.Width = 80;
                // These limits match the 16-bit port range of 0 to 65535, which
                // ManagerData.PortNumber itself does not enforce.
                portNumber.MinValue = 0;
                portNumber.MaxValue = 65535;
                portNumber.SetBinding(SpinEdit.ValueProperty, new Binding()
                {
                    Source = vm,
                    Path = new System.Windows.PropertyPath(nameof(SNMPNorthboundViewModel.Managers) + $"[{i}]." + nameof(ManagerData.PortNumber)),
                    Mode = BindingMode.TwoWay
                });
                portNumber.NullText = FindResource("PortPlaceHolder").ToString();
                portNumber.SetBinding(SpinEdit.IsEnabledProperty, new Binding()
                {
                    Source = vm,
                    Path = new System.Windows.PropertyPath(nameof(SNMPNorthboundViewModel.IsSnmpNorthboundServiceEnabled)),
                    Mode = BindingMode.OneWay
                });
                // The as-cast yields null if the resource is not a DataTemplate.
                portNumber.ErrorToolTipContentTemplate = FindResource("SnmpIpAddressAndPortError") as DataTemplate;
                ManagersGrid.Children.Add(portNumber);
            }

            // add row in heartbeat column
            ManagersGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            var heartbeatLabel = new Label();
            Grid.SetColumn(heartbeatLabel, 0);
            Grid.SetRow(heartbeatLabel, ManagersGrid.RowDefinitions.Count - 1);
            heartbeatLabel.Margin = new Thickness(5);
            heartbeatLabel.Content = GuiTranslation.Translate("SnmpHeartbeatEnabled", ModuleType.MainApp);
            heartbeatLabel.SetBinding(Label.IsEnabledProperty, new Binding()
            {
                Source = vm,
                Path = new System.Windows.PropertyPath(nameof(SNMPNorthboundViewModel.IsSnmpNorthboundServiceEnabled)),
                Mode = BindingMode.OneWay
            });
            ManagersGrid.Children.Add(heartbeatLabel);

            var heartbeatValue = new CheckBox();
            Grid.SetColumn(heartbeatValue, 1);
            Grid.SetRow(heartbeatValue, ManagersGrid.RowDefinitions.Count - 1);
            heartbeatValue.Margin = new Thickness(5);
            heartbeatValue.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            // Two-way, so ticking the box writes IsHeartbeatEnabled back to the view model.
            heartbeatValue.SetBinding(CheckBox.IsCheckedProperty, new Binding()
            {
                Source = vm,
                Path = new System.Windows.PropertyPath(nameof(SNMPNorthboundViewModel.IsHeartbeatEnabled)),
                Mode = BindingMode.TwoWay
            });
            heartbeatValue.SetBinding(CheckBox.IsEnabledProperty, new Binding()
            {
                Source = vm,
                Path = new System.Windows.PropertyPath(nameof(SNMPNorthboundViewModel.IsSnmpNorthboundServiceEnabled)),
                Mode = BindingMode.OneWay
            });
            ManagersGrid.Children.Add(heartbeatValue);
        }
    }
}
