/*
 * Group box contract with a write-only title and a way to add a child control.
 */
using static TORMENEX.GUI.Localizator;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IGroupBox : IBaseControl
    {
        Object Title { set; }

        void AddChildControl(object control);
    }
}
