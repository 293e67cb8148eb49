/*
 * Group box that also carries a checked state.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IGroupBoxWithCheckBox : IGroupBox, IBaseControl
    {
        bool IsChecked { get; set; }
    }
}
