using System.Collections.Generic;

namespace TORMENEX.Media.Model
{
	/// <summary>
	/// Maps a model ID or file extension, such as "afcAAC" or ".mp4", to its ffmpeg argument value.
	/// </summary>
	internal class ModelIDArgumentValueCollection
	{
		public IDictionary<string, string> Items { get; private set; }

		public ModelIDArgumentValueCollection()
		{
			Items = new Dictionary<string, string>();
		}

		public void Clear()
		{
			Items.Clear();
		}

		public void AddOrUpdate(string id, string argumentValue)
		{
			Items[id] = argumentValue;
		}
	}
}
