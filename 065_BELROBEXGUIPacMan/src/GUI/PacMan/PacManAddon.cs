using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.GUI.PacMan
{
    /// <summary>
    /// The PacMan add-on: the game is played on the network view named "PacMan" (its nodes and
    /// links are the level), so it is available once the model holds that view.
    /// </summary>
    public class PacManAddon : AddonBase
    {
        public const string LayoutName = "PacMan";

        public PacManAddon() : base(GuiTranslation.Translate("AddonsPacMan", ModuleType.MainApp), "RD_PacManAddon.xaml", "EvveLia")
        {
        }

        public override void InitViewModel()
        {
            ViewModel = new PacManViewModel(this);
        }

        public override bool IsEnabled()
        {
            return Statics.ItsIModel != null && Statics.ItsIModel.GraphsLayoutService.LoadLayout(LayoutName) != null;
        }
    }

    public class PacManViewModel : AddonViewModel
    {
        private ICommand playCommand;

        /// <summary>
        /// Opens the game window over the main window until it is closed.
        /// </summary>
        public ICommand PlayCommand => playCommand ?? (playCommand = new RelayCommand(() => new GameWindow(Application.Current.MainWindow).ShowDialog()));

        public PacManViewModel(IAddon addon) : base(addon)
        {
            Icon = new BitmapImage(new Uri("pack://application:,,,/" +
                        Assembly.GetExecutingAssembly().GetName().Name +
                        ";Component/GUI/Icons/pacman_addon.png"));
        }
    }
}
