/*
 * Builds the text and images for an About view. The brand object resolved from the IoC container
 * supplies the version text and the company address, and translations supply the labels. An
 * optional serial key is appended at the end. All values are set once in the constructor, and the
 * image setters raise change notifications.
 */
using System;
using System.Diagnostics;
using System.Windows.Media.Imaging;
using BELROBEX.IocContainer;

namespace BELROBEX.GuiRD
{
	public class NdacAboutControlViewModel : BaseControl
	{
		public const string PublicReleaseVersion = "4.0";

		public string TextValue { get; set; }
		public string CopyrightInfo { get; set; }

		public BitmapImage ImageBackground
		{
			get
			{
				return imageBackground;
			}
			private set
			{
				imageBackground = value;
				OnPropertyChanged("ImageBackground");
			}
		}

		public BitmapImage DarumaImage
		{
			get
			{
				return darumaImage;
			}
			private set
			{
				darumaImage = value;
				OnPropertyChanged("DarumaImage");
			}
		}

		public bool DarumaImageVisible
		{
			get
			{
				return darumaImageVisible;
			}

			set
			{
				darumaImageVisible = value;
				OnPropertyChanged("DarumaImageVisible");
			}
		}

        private BitmapImage imageBackground;
        private BitmapImage darumaImage;
        private bool darumaImageVisible;

        public NdacAboutControlViewModel(FileVersionInfo fileVersion, BitmapImage backgroudImage, string serialKey=null)
        {
            var brand = IoContainer.Container.GetInstanceOf<IBrand>();

            ImageBackground = backgroudImage;
            DarumaImage = new BitmapImage(new Uri("pack://application:,,,/GUIResources;Component/Icons/daruma.png"));

            string releaseNumberText = String.Format(GuiTranslation.Translate("XTranReleaseVersion", ModuleType.MainApp),
                PublicReleaseVersion);
            
            // String.Format places PublicReleaseVersion into the translated release pattern. The
            // brand's extra text is then appended, followed by a space and the brand's formatted
            // version of fileVersion.
            TextValue = releaseNumberText + brand.GetFormattedExtraTextForReleaseNumber() + " " + brand.GetFormattedProgramVersionText(fileVersion);

            CopyrightInfo = GuiTranslation.Translate("Copyright", ModuleType.MainApp);
            CopyrightInfo = CopyrightInfo + Environment.NewLine + brand.CompanyAddress;
            
            // A null, empty or whitespace-only serial key adds nothing. Otherwise a further line
            // holds the translated label, a colon and the key.
            if (!String.IsNullOrWhiteSpace(serialKey))
            {
                CopyrightInfo = CopyrightInfo + Environment.NewLine + GuiTranslation.Translate("GUISerialKey") + ": " + serialKey;
            }
        }
	}
}
