using System.Windows.Input;
using TORMENEX.GUI.Commands;

namespace TORMENEX.VideoDownloader.Abstract
{
    /// <summary>
    /// Base of the program's commands. While a command runs, the parameter it was run with stays
    /// readable as command.CommandParameter (the window, for the main window's commands).
    /// </summary>
    public abstract class BaseCommand : Command, ICommand
    {
        public object CommandParameter { get; private set; }

        protected BaseCommand command
        {
            get { return this; }
        }

        void ICommand.Execute(object parameter)
        {
            CommandParameter = parameter;
            Execute(parameter);
        }

        /// <summary>
        /// A command that takes no parameter does its work in Execute().
        /// </summary>
        public override void Execute(object parameter)
        {
            Execute();
        }

        public virtual void Execute()
        {
        }

        public virtual void Cancel()
        {
        }
    }
}
