/*
 * Maps download data as a Fluent NHibernate subclass of its base entity's mapping, adding the
 * subclass's own columns.
 */
namespace TORMENEX.VideoDownloader.DAL.Mapping.Parts
{
	using FluentNHibernate.Mapping;

	using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;

	public class DownloadDataMap : SubclassMap<TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts.DownloadData>
	{
		public DownloadDataMap()
		{
			// Each Map call adds one column, named after the property by default.
			Map(x => x.Cookies);
			Map(x => x.Url);
			Map(x => x.VideoQuality);
			Map(x => x.DownloadUrlJson);
			Map(x => x.DownloadedResultsJson);
		}
	}
}
