using BELROBEX.GUIModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using System;
using System.Reflection;
using System.Windows;
using BELROBEX.WizardVRRP;

namespace BELROBEX.Gui.VRRP
{
	public class GuiVRRPMonitor : GuiMonitor
    {
        public GuiVRRPMonitor() : 
            base(typeof(GuiVRRPWizard).Name, AddressType.ProtocolAddress, typeof(NetworkConfigurator.VRRP.VRRP).Name)
        {
            var myAssembly = Assembly.GetExecutingAssembly();
            // Every type whose direct base class is named PageMonitorVM is taken. If there are
            // several, the last one found wins, and a match without the (IModelElement,
            // GuiMonitor) constructor sets MonitorPage to null.
            foreach (Type t in myAssembly.GetTypes())
            {
                //It finds the class that derives from PageMonitorVM,
                //and then selects the correct constructor
                //Avoids lots of concrete references.
                if (t.BaseType != null)
                {
                    if (t.BaseType.Name.ToString() == "PageMonitorVM")
                    {
                        var type = t.GetConstructor(new Type[] { typeof(IModelElement), typeof(GuiMonitor) });
                        MonitorPage = type;
                    }
                }
            }

            #region Needed for a more generic ctor
            try
            {
                //Inflating dictionary for this wizard - the resource dictionary is the same as the wizard
                ResourceDictionary dictResource = new ResourceDictionary();
                // This reuses the wizard's resource dictionary, so the monitor depends on
                // RDVRRPWizard.xaml too.
                dictResource.Source = new Uri(string.Format("/{0};component/Wizard/RDVRRPWizard.xaml", myAssembly.GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = dictResource;
            }
            catch (Exception)
            {
                Console.WriteLine("Error loading resource dictionary");
            }
            #endregion
        }
	}
}
