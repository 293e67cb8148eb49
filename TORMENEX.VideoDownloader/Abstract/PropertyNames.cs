namespace TORMENEX.VideoDownloader.Abstract
{
    /// <summary>
    /// Names of the view models' properties that their listeners check: a search box's text, and
    /// whether a search runs.
    /// </summary>
    public static class PropertyNames
    {
        public const string Text = "Text";
        public const string SearchInProgress = "IsSearching";
    }
}
