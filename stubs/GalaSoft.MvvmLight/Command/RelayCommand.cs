// Stand-in for MVVM Light's RelayCommand (MVVM Light is not served by any package registry).
using System;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.Command
{
    public class RelayCommand : ICommand
    {
        private readonly Action execute;

        public RelayCommand(Action execute, bool keepTargetAlive = false)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public RelayCommand(Action<T> execute, bool keepTargetAlive = false)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        /// <summary>Runs the action with the parameter as T; a string names an enum member or is converted.</summary>
        public void Execute(object parameter)
        {
            if (parameter == null || parameter is T)
            {
                execute(parameter == null ? default(T) : (T)parameter);
                return;
            }
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            object value = type.IsEnum ? System.Enum.Parse(type, parameter.ToString()) : Convert.ChangeType(parameter, type);
            execute((T)value);
        }
    }
}
