/*
 * Creates a new view for a known view name and logs each request. Every call returns a fresh
 * instance.
 */
using System;
using System.Collections.Generic;
using TORMENEX.GUI.Abstract;

namespace TORMENEX.VideoDownloader.GUI.Views
{
	public class ViewsFactory : IViewsFactory
	{
		public IView CreateView(string viewName)
		{
			// Delegates to the private overload with no partial views.
			return CreateView(viewName, null);
		}

		private IView CreateView(string viewName, Dictionary<string, IView> partialViews)
		{
			Common.Log.Debug("CreateView: " + viewName);
			IView view;

			switch (viewName)
			{
				case "Download": view = new DownloadView(); break;
				case "DownloadTask": view = new DownloadTaskView(); break;
				case "MediaPreset": view = new MediaPresetView(); break;
				case "Settings": view = new SettingsView(); break;
				case "Youtube": view = new YoutubeView(); break;
				// Names are matched exactly and case-sensitively. Any other name, including null,
				// throws.
				default: throw new Exception(string.Format("View '{0}' is not found", viewName));
			}

			return view;
		}

	}
}
