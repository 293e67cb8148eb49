/*
 * Loads and saves the whole catalog; Load can be asked for predefined entries only.
 */
using TORMENEX.Model.Media.DomainModels.SettingsParts;
namespace TORMENEX.Model.Media.Abstract
{
	public interface IMediaPresetsLoader
	{
		MediaFormatsAndPresets Load(bool loadPredefinedOnly = false);
		void Save(MediaFormatsAndPresets formatsAndPresets);
	}
}
