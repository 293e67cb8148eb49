/*
 * Declares a command contract that can be run synchronously through SyncExecute.
 */
namespace TORMENEX.GUI.Abstract
{
    public interface IAsyncCommand
    {
        void SyncExecute();
    }
}
