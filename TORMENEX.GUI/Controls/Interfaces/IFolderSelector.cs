/*
 * Control that exposes a read-only SelectedFolder string.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IFolderSelector : IBaseControl
    {
        string SelectedFolder { get; }
    }
}
