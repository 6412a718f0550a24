/*
 * Defines three report-wizard add-ins, PortOccupancy, LinkConfiguration and HWInventory, which
 * differ only in the last string passed to the GuiInventory base constructor. Each one exposes a
 * fixed three-page XTran page order, built from view-model type names, and an empty Fem page
 * order. Each constructor first passes the page count and report settings to the base. It then
 * calls LoadWizardPages on the executing assembly and tries to load the shared
 * RD_ReportServerMiniApp.xaml resource dictionary from that same assembly into
 * WizardXamlResourceDict.
 */
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using BELROBEX.EvveLia;
using BELROBEX.Common;

namespace BELROBEX.ReportServer
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]

    public class PortOccupancy : GuiInventory
    {
        #region Fields

        /// <summary>
        /// Matches the three entries in xTranWizardPageDefinitions below.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 3;
        /// <summary>
        /// Keys are simple type names without namespace, and values are 1-based page positions, so
        /// WizardMeasureTypeSelectionPageVM comes first and WizardReportParametersPageVM last.
        /// Being static, one dictionary is shared by every PortOccupancy instance.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int> 
                { 
                    {typeof(WizardMeasureTypeSelectionPageVM).Name, 1}, 
                    {typeof(WizardNodeSelectionPageVM).Name, 2},
                    {typeof(WizardReportParametersPageVM).Name, 3}
                };

        #endregion

        #region Properities
        ///<summary>
        ///PortOccupancy can not Female
        ///</summary>
        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            // A new empty dictionary is built on every read, so no Fem pages are defined and
            // callers never share a common instance.
            get
            {
                // PortOccupancy can not Female
                return new Dictionary<string, int>();
            }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get
            {
                // Unlike the Fem getter, this returns the shared static dictionary itself, so any
                // change a caller makes is seen by every instance.
                return xTranWizardPageDefinitions;
            }
        }

        #endregion

        public PortOccupancy() :
            base(NUMBER_OF_PAGES, 1, "ReportWizard", AddressType.ReportAddress, "PortOccupancy")
        {
            LoadWizardPages(Assembly.GetExecutingAssembly());
            try
            {
                ResourceDictionary resDictionary = new ResourceDictionary();
                // Builds a relative pack URI from the executing assembly's simple name, so an
                // assembly named Reports gives /Reports;component/GUI/RD_ReportServerMiniApp.xaml.
                // Setting Source triggers the load, so a missing or unparsable file throws here.
                resDictionary.Source = new Uri(string.Format("/{0};component/GUI/RD_ReportServerMiniApp.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = resDictionary;
            }
            catch (Exception ex)
            {
                // The failure is only written to the console and swallowed, so construction still
                // succeeds and WizardXamlResourceDict is not assigned by this constructor.
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]

    public class LinkConfiguration : GuiInventory
    {
        #region Fields

        private static readonly int NUMBER_OF_PAGES = 3;
        /// <summary>
        /// Same page order and page count as PortOccupancy, but this class keeps its own static
        /// copy.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int> 
                { 
                    {typeof(WizardMeasureTypeSelectionPageVM).Name, 1}, 
                    {typeof(WizardNodeSelectionPageVM).Name, 2},
                    {typeof(WizardReportParametersPageVM).Name, 3}
                };

        #endregion

        #region Properities
        ///<summary>
        ///LinkConfiguration can not Female
        ///</summary>
        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get
            {
                // LinkConfiguration can not Female
                return new Dictionary<string, int>();
            }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get
            {
                return xTranWizardPageDefinitions;
            }
        }

        #endregion

        /// <summary>
        /// Same construction sequence as PortOccupancy, differing only in the name passed last to
        /// the base.
        /// </summary>
        public LinkConfiguration() :
            base(NUMBER_OF_PAGES, 1, "ReportWizard", AddressType.ReportAddress, "LinkConfiguration")
        {
            LoadWizardPages(Assembly.GetExecutingAssembly());
            try
            {
                ResourceDictionary resDictionary = new ResourceDictionary();
                resDictionary.Source = new Uri(string.Format("/{0};component/GUI/RD_ReportServerMiniApp.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = resDictionary;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]

    public class HWInventory : GuiInventory
    {
        #region Fields

        private static readonly int NUMBER_OF_PAGES = 3;
        /// <summary>
        /// Same three-page order as the other two classes.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int> 
                { 
                    {typeof(WizardMeasureTypeSelectionPageVM).Name, 1}, 
                    {typeof(WizardNodeSelectionPageVM).Name, 2},
                    {typeof(WizardReportParametersPageVM).Name, 3}
                };

        #endregion

        #region Properities
        ///<summary>
        ///HWInventory can not Female
        ///</summary>
        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get
            {
                // HWInventory can not Female
                return new Dictionary<string, int>();
            }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get
            {
                return xTranWizardPageDefinitions;
            }
        }

        #endregion

        /// <summary>
        /// The last base argument is the literal "test", not the class name as in the other two
        /// classes.
        /// </summary>
        public HWInventory() :
            base(NUMBER_OF_PAGES, 1, "ReportWizard", AddressType.ReportAddress, "test")
        {
            LoadWizardPages(Assembly.GetExecutingAssembly());
            try
            {
                ResourceDictionary resDictionary = new ResourceDictionary();
                resDictionary.Source = new Uri(string.Format("/{0};component/GUI/RD_ReportServerMiniApp.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = resDictionary;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }
    }
}
