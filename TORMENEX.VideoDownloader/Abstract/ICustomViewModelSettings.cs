/*
 * Lets a type expose its settings view model in two ways: untyped through CustomSettings, or typed
 * through Settings in the generic form, where T must derive from ViewModel.
 */
using TORMENEX.GUI.Abstract;

namespace TORMENEX.VideoDownloader.Abstract
{
	public interface ICustomViewModelSettings
	{
		ViewModel CustomSettings { get; }
	}

	public interface ICustomViewModelSettings<T>: ICustomViewModelSettings
		where T: ViewModel
	{
		T Settings { get; }
	}
}
