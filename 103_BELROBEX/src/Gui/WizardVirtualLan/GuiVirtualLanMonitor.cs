/*
 * Builds the monitor for the virtual LAN wizard. The constructor scans the executing assembly for
 * a type in this same namespace whose direct base type is named like PageMonitorVM. It stores that
 * type's (IModelElement, GuiMonitor) constructor as MonitorPage and then loads the
 * RDVirtualLanWizard.xaml resource dictionary.
 */
using BELROBEX.GuiRD;
using BELROBEX.WizardVirtualLan;
using System;
using System.Reflection;
using System.Windows;

namespace BELROBEX.Gui.WizardVirtualLan
{
    public class GuiVirtualLanMonitor : GuiMonitor
    {
        public GuiVirtualLanMonitor()
            : base(typeof(VirtualLanWizard).Name, Common.AddressType.ServiceAddress, string.Empty)
        {
            Assembly ex = Assembly.GetExecutingAssembly();
            foreach (Type i in ex.GetTypes())
            {
                // Names are compared as simple type names and only the direct base is checked;
                // when several types match, each overwrites MonitorPage, so the last one in
                // GetTypes order wins.
                if ((i.BaseType != null) && (i.BaseType.Name.ToString() == typeof(PageMonitorVM).Name) && i.Namespace == GetType().Namespace)
                {
                    ConstructorInfo c = i.GetConstructor(new[] { typeof(GUIModel.IModelElement), typeof(GuiMonitor) });
                    MonitorPage = c;
                }
            }
            //load resource dictionary
            try
            {
                var dict = new ResourceDictionary();
                dict.Source = new Uri(String.Format("/{0};component/RDVirtualLanWizard.xaml", ex.GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = dict;
            }
            catch (Exception)
            {
                Console.WriteLine("Error loading resource dictionary");
            }
        }
    }
}
