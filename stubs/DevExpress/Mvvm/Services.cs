// Stand-in for the DevExpress.Mvvm service interfaces (IDialogService, IMessageBoxService, ISplashScreenService,
// IOpenFileDialogService, ISaveFileDialogService, IWizardService), message buttons and results, UICommand and
// the service extension methods (ShowDialog with message buttons, ShowMessage); the button captions come from
// DevExpress.Mvvm.Native.DefaultMessageButtonLocalizer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm.Native;

namespace DevExpress.Mvvm
{
    public enum MessageButton { OK, OKCancel, YesNoCancel, YesNo }

    public enum MessageResult { None, OK, Cancel, Yes, No }

    public enum MessageIcon { None, Error, Question, Warning, Information }

    public interface IMessageButtonLocalizer
    {
        string Localize(MessageResult button);
    }

    // A dialog button: its caption, what it stands for (Tag) and whether it is the default or the cancel button.
    public class UICommand : BindableBase
    {
        public object Id { get; set; }
        public object Caption { get; set; }
        public ICommand Command { get; set; }
        public bool IsDefault { get; set; }
        public bool IsCancel { get; set; }
        public object Tag { get; set; }

        public static List<UICommand> GenerateFromMessageButton(MessageButton dialogButtons, IMessageButtonLocalizer buttonLocalizer)
        {
            MessageResult[] results;
            switch (dialogButtons)
            {
                case MessageButton.OKCancel: results = new[] { MessageResult.OK, MessageResult.Cancel }; break;
                case MessageButton.YesNo: results = new[] { MessageResult.Yes, MessageResult.No }; break;
                case MessageButton.YesNoCancel: results = new[] { MessageResult.Yes, MessageResult.No, MessageResult.Cancel }; break;
                default: results = new[] { MessageResult.OK }; break;
            }
            return results.Select((result, index) => new UICommand
            {
                Id = result,
                Caption = buttonLocalizer.Localize(result),
                Tag = result,
                IsDefault = index == 0,
                IsCancel = result == MessageResult.Cancel,
            }).ToList();
        }
    }

    public interface IDialogService
    {
        // Shows the view model in a dialog with the given buttons; returns the button pressed, or null when closed.
        UICommand ShowDialog(IEnumerable<UICommand> dialogCommands, string title, object viewModel);
    }

    public interface IMessageBoxService
    {
        MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult);
    }

    public interface ISplashScreenService
    {
        void ShowSplashScreen(string documentType);
        void HideSplashScreen();
    }

    public interface IFileInfo
    {
        Stream OpenRead();
        Stream OpenWrite();
    }

    public interface IOpenFileDialogService
    {
        string Filter { get; set; }
        IFileInfo File { get; }
        bool ShowDialog();
    }

    public interface ISaveFileDialogService
    {
        string Filter { get; set; }
        string DefaultFileName { get; set; }
        IFileInfo File { get; }
        bool ShowDialog();
    }

    // The service that moves a wizard between its pages.
    public interface IWizardService
    {
    }

    public static class DialogServiceExtensions
    {
        public static MessageResult ShowDialog(this IDialogService service, MessageButton dialogButtons, string title, object viewModel)
        {
            UICommand result = service.ShowDialog(UICommand.GenerateFromMessageButton(dialogButtons, new DefaultMessageButtonLocalizer()), title, viewModel);
            return result == null ? MessageResult.None : (MessageResult)result.Tag;
        }
    }

    public static class MessageBoxServiceExtensions
    {
        public static MessageResult ShowMessage(this IMessageBoxService service, string messageBoxText, string caption = "",
            MessageButton button = MessageButton.OK, MessageIcon icon = MessageIcon.None, MessageResult defaultResult = MessageResult.None)
        {
            return service.Show(messageBoxText, caption, button, icon, defaultResult);
        }
    }
}

namespace DevExpress.Mvvm.Native
{
    public class DefaultMessageButtonLocalizer : IMessageButtonLocalizer
    {
        public string Localize(MessageResult button)
        {
            return button.ToString();
        }
    }
}
