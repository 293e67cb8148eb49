/*
 * Declares a settable Status text and an event whose handlers receive a presenter and a status
 * string.
 */
using System;

namespace TORMENEX.VideoDownloader.Abstract
{
	interface IProcessingStatus
	{
		String Status { get; set; }

		event Action<BasePresenter, String> StatusUpdated;
	}
}
