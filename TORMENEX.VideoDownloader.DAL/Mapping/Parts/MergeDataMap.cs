/*
 * Maps merge data as a Fluent NHibernate subclass, adding a single column for its SourceFilesJson
 * property.
 */
namespace TORMENEX.VideoDownloader.DAL.Mapping.Parts
{
	using FluentNHibernate.Mapping;

	using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;

	public class MergeDataMap : SubclassMap<TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts.MergeData>
	{
		public MergeDataMap()
		{
			Map(x => x.SourceFilesJson);
		}
	}
}
