using System;

namespace TORMENEX.GUI.Commands
{
    /// <summary>
    /// A command that runs an action, enabled while its condition holds (always, with none).
    /// </summary>
    public class DelegateCommand : Command
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public override bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute();
        }

        public override void Execute(object parameter)
        {
            execute();
        }
    }
}
