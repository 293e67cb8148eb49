/*
 * Fluent NHibernate mapping for VideoFileProcessingData, with ID as the identifier and each listed
 * size, timing, error and removal-flag property mapped as a plain column.
 */
using FluentNHibernate.Mapping;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.DAL.Media.Mapping.Parts
{
	public class VideoFileProcessingDataMap : ClassMap<VideoFileProcessingData>
	{
		public VideoFileProcessingDataMap()
		{
			base.Id(x => x.ID);

			base.Map(x => x.Size);
			base.Map(x => x.ProcessedSize);
			base.Map(x => x.StartProcessingTimeUTC);
			base.Map(x => x.LastElapsedTime);
			base.Map(x => x.StartTimeUTC);
			base.Map(x => x.ResumeTimeUTC);
			base.Map(x => x.StopTimeUTC);
			base.Map(x => x.Error);
			base.Map(x => x.ShouldRemove);
		}
	}
}
