/*
 * Tabs are added by name with a localized header and content, are selected by name, and are
 * reported through changing and changed events.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface ITabControl : IBaseControl
    {
        string ActiveTabName { get; set; }
        bool IsHorizontalOrientation { get; set; }

        event TabChangingHandler TabChanging;
        event TabChangedHandler TabChanged;

        void AddTab(string name, Localizator.Object header, object childControl);
    }
}
