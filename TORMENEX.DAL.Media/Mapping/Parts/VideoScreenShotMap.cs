/*
 * Fluent NHibernate mapping for VideoScreenShot, keyed by ID, with the path and image bytes as
 * columns.
 */
using FluentNHibernate.Mapping;
using TORMENEX.Model.DomainModels.Common;

namespace TORMENEX.DAL.Media.Mapping.Parts
{
	public class VideoScreenShotMap : ClassMap<VideoScreenShot>
	{
		public VideoScreenShotMap()
		{
			base.Id(x => x.ID);

			base.Map(x => x.Path);
			base.Map(x => x.ImagesBytes);
		}
	}
}
