/*
 * Wraps a Command as an ICommand, with a separate predicate deciding CanExecute. Execute and
 * RaiseCanExecuteChanged go straight to the wrapped command, and its CanExecuteChanged event is
 * relayed outward, so a raise on either object reaches the adapter's listeners.
 */
using System;
using System.Windows.Input;

namespace TORMENEX.GUI.Commands
{
    public class CommandAdapter : ICommand
    {
        private Command nestedCommand;
        private Predicate<object> canExecutePredicate;


        public event EventHandler CanExecuteChanged;

        public CommandAdapter(Command nestedCommand, Predicate<object> canExecutePredicate)
        {
            this.nestedCommand = nestedCommand;
            this.canExecutePredicate = canExecutePredicate;

            // Subscribes here, so a null command throws during construction.
            nestedCommand.CanExecuteChanged += nestedCommand_CanExecuteChanged;
        }

        private void nestedCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            // Passes on the wrapped command's original sender, not the adapter.
            if (CanExecuteChanged != null)
                CanExecuteChanged(sender, e);
        }


        public bool CanExecute(object parameter)
        {
            // Answers from the predicate only and never asks the wrapped command. A null predicate
            // throws here.
            return canExecutePredicate(parameter);
        }

        public void Execute(object parameter)
        {
            nestedCommand.Execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            nestedCommand.RaiseCanExecuteChanged();
        }

    }
}
