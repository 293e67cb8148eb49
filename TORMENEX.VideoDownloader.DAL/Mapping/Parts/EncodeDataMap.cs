/*
 * Maps encode data as a Fluent NHibernate subclass with one extra column.
 */
namespace TORMENEX.VideoDownloader.DAL.Mapping.Parts
{
	using FluentNHibernate.Mapping;

	using TORMENEX.Model.Media.DomainModels.EncodeParts;

	/// <summary>
	/// DataStorage registers every map in this assembly by referencing this class.
	/// </summary>
	public class EncodeDataMap : SubclassMap<EncodeData>
	{
		public EncodeDataMap()
		{
			Map(x => x.EncoderSettingsJson);
		}
	}
}
