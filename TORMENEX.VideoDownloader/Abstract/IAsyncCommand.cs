/*
 * Declares a command contract with one member, SyncExecute, which takes no arguments and returns
 * nothing.
 */
using TORMENEX.GUI.Abstract;

namespace TORMENEX.VideoDownloader.Abstract
{
	public interface IAsyncCommand
	{
		void SyncExecute();
	}
}
