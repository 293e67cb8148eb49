namespace TORMENEX.VideoDownloader.RemoteControl
{
    /// <summary>
    /// The operations of IExternalCommandService that another copy can call.
    /// </summary>
    enum RemoteControlCommands
    {
        QuickAdd,
        BringToFront
    }
}
