/*
 * Base view model for an add-on entry in the GUI. It keeps the IAddon it was built with and reads
 * the name and the enabled and visible state from it on every get. All instances share one locked
 * icon, loaded once by the static constructor.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace BELROBEX.GuiRD
{
	public abstract class AddonViewModel : BaseControl
	{
		protected IAddon Addon { get; private set; }

		public string Name { get { return Addon.Name; } }

		public BitmapImage Icon { get; protected set; }

		public static BitmapImage LockedIcon { get; }

		public bool IsAddonEnabled { get { return Addon.IsEnabled(); } }

		public bool IsAddonVisible { get { return Addon.IsVisible(); } }

		public virtual string DisabledReasonText
		{
			get { return GuiTranslation.Translate("AddonLocked", ModuleType.MainApp); }
		}

		static AddonViewModel()
		{
			LockedIcon = new BitmapImage(new Uri(@"pack://application:,,,/EvveLia;Component/Icons/locked.png"));
		}

		protected AddonViewModel(IAddon addon)
		{
			Addon = addon;
		}
	}
}
