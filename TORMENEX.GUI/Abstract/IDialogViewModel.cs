/*
 * Dialog view model contract that adds OK and Cancel commands on top of required-field error
 * reporting.
 */
using System.Windows.Input;

namespace TORMENEX.GUI.Abstract
{
    public interface IDialogViewModel : IViewModelWithRequiredFields
    {
        ICommand OKCommand { get; set; }
        ICommand CancelCommand { get; set; }
    }
}
