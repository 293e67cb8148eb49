namespace TORMENEX.GUI.Controls.Interfaces
{
    /// <summary>
    /// Single and Multiple are the URL-input names of Text and MultiLineText.
    /// </summary>
    public enum SelectorMode
    {
        Combo,
        Text,
        MultiLineText,
        Single = Text,
        Multiple = MultiLineText
    }
}
