/*
 * Base view model for an external mini app entry. It keeps the IExternalMiniApp it was built with
 * and reads its name from it. All instances share one locked icon, loaded once by the static
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace BELROBEX.GuiRD
{
	public abstract class ExternalMiniAppViewModel : BaseControl
	{
		protected IExternalMiniApp ExternalMiniApp { get; private set; }

		public string Name { get { return ExternalMiniApp.Name; } }
		
		public BitmapImage Icon { get; protected set; }

		public static BitmapImage LockedIcon { get; }

		public virtual string DisabledReasonText
		{
			get { return GuiTranslation.Translate("ExternalMiniAppLocked", ModuleType.MainApp); }
		}

		static ExternalMiniAppViewModel()
		{
			LockedIcon = new BitmapImage(new Uri(@"pack://application:,,,/EvveLia;Component/Icons/locked.png"));
		}

		protected ExternalMiniAppViewModel(IExternalMiniApp externalMiniApp)
		{
			ExternalMiniApp = externalMiniApp;
		}
	}
}
