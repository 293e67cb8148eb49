/*
 * A container control that accepts child controls of any type.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IPanel : IBaseControl
    {
        void AddChildControl(object control);
    }
}
