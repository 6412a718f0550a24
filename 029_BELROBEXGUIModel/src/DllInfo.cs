/*
 * Serves as the abstract base for per-module configuration info. Subclasses return a DllData for
 * each EnumInfoFor value and run configuration actions on elements. The base keeps a DllData
 * dictionary keyed by that enum, loads PNG pictures from the BunkerHill assembly's GUI resources,
 * and supplies a property-table default that reports no table.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.BunkerHill;

namespace BELROBEX.GUIModel
{
    public abstract class DllInfo
    {
        public abstract DllData GetConfigInfo(EnumInfoFor infoFor);
        public abstract void DoConfigAction(EnumInfoFor infoFor, IElement element);

        /// <summary>
        /// Created empty by the constructor, so it is never null unless a caller assigns null.
        /// </summary>
        public Dictionary<EnumInfoFor, DllData> DllDataPerInfoFor { get; set; }

        public DllInfo()
        {
            DllDataPerInfoFor = new Dictionary<EnumInfoFor, DllData>();
        }

        public enum EnumInfoFor
        {
            eEquipmentConfig,
            eLayered,
            eNetworkConnection,
            eNetworkDetail,
            eTwoStyles,
            eDcn,
            eDefaultEnabled,
            eBandwidthOverview,
            eConfigLayout,
            eLargeNetwork,
            eL3Layout,
            // the data of a group's positions and of its body pictures (GroupInfo)
            PossitionCollection,
            BodyGraphicImage,
            BodyShapeImage
        }

        /// <summary>
        /// Ignores highCapacityNode and forwards to the one-argument overload unless a subclass
        /// overrides it.
        /// </summary>
        public virtual DllData GetConfigInfo(EnumInfoFor infoFor, bool highCapacityNode)
        {
            return GetConfigInfo(infoFor);
        }

        protected System.Windows.Media.Imaging.BitmapImage GetImage(string name, string subFolder = "Pictures")
        {
            Uri u = new Uri("pack://application:,,,/BunkerHill;Component/GUI/" +
                            subFolder + "/" + name + ".png");
            if (ImageHelpMethods.IsUriValid(u) == false)
            {
                return null;
            }
            return new BitmapImage(u);
        }

        public ResourceDictionary WizardXamlResourceDict { get; set; }
        /// <summary>
        /// Placeholder label returned unless overridden; pairs with PropertyTableAvailable
        /// returning false.
        /// </summary>
        public virtual BaseControl GetPropertyTableControl(IModelElement element)
        {
            return new LabelControlViewModel("Not Implemented");
        }

        public virtual bool PropertyTableAvailable(IModelElement element)
        {
            return false;
        }
    }

    public abstract class DllData
    {
        protected DllData()
        {
        }
    }
}
