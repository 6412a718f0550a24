// Stand-in for DevExpress.Mvvm commands (DevExpress.Mvvm.ICommand<T>, IDelegateCommand, DelegateCommand,
// DelegateCommand<T>) and DevExpress.Mvvm.Native.DelegateCommandFactory: working commands that run their
// execute/can-execute delegates and raise CanExecuteChanged.
using System;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public interface ICommand<T> : ICommand
    {
        bool CanExecute(T param);
        void Execute(T param);
    }

    public interface IDelegateCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    public abstract class CommandBase<T> : IDelegateCommand, ICommand<T>
    {
        readonly Action<T> executeMethod;
        readonly Func<T, bool> canExecuteMethod;
        readonly bool useCommandManager;
        EventHandler canExecuteChanged;

        protected CommandBase(Action<T> executeMethod, Func<T, bool> canExecuteMethod, bool? useCommandManager)
        {
            if (executeMethod == null)
                throw new ArgumentNullException("executeMethod");
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
            this.useCommandManager = useCommandManager ?? true;
        }

        // With the command manager, WPF re-queries CanExecute on input; without it, only
        // RaiseCanExecuteChanged tells the bound controls.
        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (useCommandManager)
                    CommandManager.RequerySuggested += value;
                canExecuteChanged += value;
            }
            remove
            {
                if (useCommandManager)
                    CommandManager.RequerySuggested -= value;
                canExecuteChanged -= value;
            }
        }

        public bool CanExecute(T param)
        {
            return canExecuteMethod == null || canExecuteMethod(param);
        }

        public void Execute(T param)
        {
            if (CanExecute(param))
                executeMethod(param);
        }

        public void RaiseCanExecuteChanged()
        {
            canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(ConvertParameter(parameter));
        }

        void ICommand.Execute(object parameter)
        {
            Execute(ConvertParameter(parameter));
        }

        static T ConvertParameter(object parameter)
        {
            if (parameter == null)
                return default(T);
            if (parameter is T)
                return (T)parameter;
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
                return (T)Enum.Parse(target, parameter.ToString());
            return (T)Convert.ChangeType(parameter, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class DelegateCommand : CommandBase<object>
    {
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, null, null) { }

        public DelegateCommand(Action executeMethod, bool useCommandManager)
            : this(executeMethod, null, useCommandManager) { }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod, bool? useCommandManager = null)
            : base(executeMethod == null ? null : new Action<object>(_ => executeMethod()),
                  canExecuteMethod == null ? null : new Func<object, bool>(_ => canExecuteMethod()), useCommandManager) { }
    }

    public class DelegateCommand<T> : CommandBase<T>
    {
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, null, null) { }

        public DelegateCommand(Action<T> executeMethod, bool useCommandManager)
            : this(executeMethod, null, useCommandManager) { }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod, bool? useCommandManager = null)
            : base(executeMethod, canExecuteMethod, useCommandManager) { }
    }
}

namespace DevExpress.Mvvm.Native
{
    public static class DelegateCommandFactory
    {
        public static DelegateCommand Create(Action executeMethod, Func<bool> canExecuteMethod = null, bool useCommandManager = true)
        {
            return new DelegateCommand(executeMethod, canExecuteMethod, useCommandManager);
        }

        public static DelegateCommand<T> Create<T>(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null, bool useCommandManager = true)
        {
            return new DelegateCommand<T>(executeMethod, canExecuteMethod, useCommandManager);
        }
    }
}
