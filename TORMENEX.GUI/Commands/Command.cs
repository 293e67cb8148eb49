using System;
using System.Windows.Input;

namespace TORMENEX.GUI.Commands
{
    /// <summary>
    /// Base of the program's commands: enabled unless a subclass says otherwise.
    /// </summary>
    public abstract class Command : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public abstract void Execute(object parameter);

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, EventArgs.Empty);
        }
    }
}
