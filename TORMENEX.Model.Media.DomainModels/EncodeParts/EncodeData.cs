/*
 * Encode-stage processing record that carries an EncoderSettings object and exposes it as a JSON
 * string, so the settings can be stored as text and rebuilt from it.
 */
using TORMENEX.Common.Json;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;

namespace TORMENEX.Model.Media.DomainModels.EncodeParts
{
	public class EncodeData : VideoFileProcessingData
	{
		public EncoderSettings EncoderSettings { get; private set; }

		public virtual string EncoderSettingsJson
		{
			get { return JsonSerializator.Serialize(this.EncoderSettings); }
			set
			{
				// Null or empty text yields fresh default settings rather than a null object.
				if (string.IsNullOrEmpty(value))
					this.EncoderSettings = new EncoderSettings();
				else
					this.EncoderSettings = JsonSerializator.Deserialize<EncoderSettings>(value);
			}
		}

		public EncodeData()
		{
			this.Stage = ProcessingFileStage.Encode;
			this.EncoderSettings = new EncoderSettings();
		}
	}
}
