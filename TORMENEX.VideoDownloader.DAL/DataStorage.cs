namespace TORMENEX.VideoDownloader.DAL
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using FluentNHibernate.Cfg;

	using TORMENEX.Common;
	using TORMENEX.DAL.Media;
	using TORMENEX.Model;
	using TORMENEX.Model.DomainModels.ProcessingFileParts;
	using TORMENEX.Model.Media.Abstract;
	using TORMENEX.Model.Media.DomainModels.SettingsParts;
	using TORMENEX.VideoDownloader.DAL.Mapping.Parts;
	using TORMENEX.VideoDownloader.Model.DomainModels;

	/// <summary>
	/// Класс, который предоставляет доступ к источнику данных.
	/// Реализация паттерна Chain of Responsibility.
	/// </summary>
    public class DataStorage : MediaDataStorage
	{
		/// <summary>
		/// Name of the per-user isolated storage file that holds the single Settings object; reads
		/// and writes must use the same name.
		/// </summary>
		private String SETTINGS_FILE_NAME = "settings.json";

		#region CONSTRUCTORS
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="DataStorage"/>.
		/// </summary>
		public DataStorage(IMediaPresetsLoader mediaPresetsLoader)
			: base(mediaPresetsLoader)
		{
		}
		#endregion CONSTRUCTORS

		#region PUBLIC METHODS

		/// <summary>
		/// Создает запись в источнике данных.
		/// </summary>
		/// <typeparam name="T">Тип создаваемого объекта</typeparam>
		/// <param name="model">Объект</param>
        /// <returns>ID созданного объекта</returns>
		public override String Create<T>(T model)
		{
			String result = null;
			// Only ProcessingFile records can be created; the exact type is compared, so
			// subclasses of ProcessingFile are refused too.
			if (typeof(T) == typeof(ProcessingFile))
			{
                result = base.Create<T>(model);
            }
			else
			{
				throw new NotSupportedException("Data storage does not support creating for type " + typeof(T));
			}
            return result;
		}

		/// <summary>
		/// Читает запись из источника данных.
		/// </summary>
		/// <typeparam name="T">Тип запрашиваемого объекта.</typeparam>
		/// <param name="filter">Условие фильтрации.</param>
		/// <returns>Коллекция объектов из источника данных.</returns>
		public override IEnumerable<T> Read<T>(string filter)
		{
			IEnumerable<T> result = null;
			// Jobs and presets go through the mapping layer, while Settings never touch the
			// database and come from the per-user file instead.
			if (typeof(T) == typeof(ProcessingFile) || typeof(T) == typeof(MediaFormatsAndPresets))
			{
				result = base.Read<T>(filter);
			}
			else if (typeof(T) == typeof(Settings))
			{
				// Settings always yields exactly one item, never an empty sequence.
				result = ReadSettings().Cast<T>();
			}
			else
			{
				throw new NotSupportedException("Data storage does not support reading for type " + typeof(T));
			}
			return result;
		}

		/// <summary>
		/// Обновляет существующую запись в источнике данных.
		/// </summary>
		/// <typeparam name="T">Тип обновляемого объекта</typeparam>
		/// <param name="models">Обновленная модель</param>
		public override void Update<T>(IEnumerable<T> models)
		{
			// Only the first element is saved, so callers should pass a sequence holding one
			// Settings object; an empty sequence makes First throw.
			if (typeof(T) == typeof(Settings))
			{
				this.UpdateSettings((models as IEnumerable<Settings>).First());
			}
			else if (typeof(T) == typeof(MediaFormatsAndPresets) ||
			         typeof(T) == typeof(ProcessingFile) ||
			         typeof(TORMENEX.Model.DomainModels.Abstract.VideoFileProcessingData).IsAssignableFrom(typeof(T)))
			{
				base.Update(models);
			}
			else
			{
				throw new NotSupportedException("Data storage does not support updating for type " + typeof(T));
			}
		}

		/// <summary>
		/// Удаляет запись из источника данных.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="modelID">ID записи</param>
		public override void Delete<T>(string modelID)
		{
			// Only queued jobs can be deleted; presets and settings have no delete path.
			if (typeof(T) == typeof(ProcessingFile))
			{
                base.Delete<T>(modelID);
			}
			else
			{
				throw new NotSupportedException("Data storage does not support deleting for type " + typeof(T));
			}
		}
		#endregion PUBLIC METHODS

		#region PRIVATE METHODS

		protected override FluentMappingsContainer AddFluentConfiguration(FluentMappingsContainer config)
		{
			// Adds the subclass maps in this assembly on top of the base mappings, so the
			// application-specific job data gets persisted.
			return base.AddFluentConfiguration(config)
						.AddFromAssemblyOf<EncodeDataMap>(); // добавляем сборку, в которой хранятся свойства преобразованные в .NET объекты
		}

		private IEnumerable<Settings> ReadSettings()
		{
			Settings videoDownloadDataSettings = Utils.LoadObjectFromIsolatedStorage<Settings>(SETTINGS_FILE_NAME);

			// A missing or unreadable file falls back to default settings rather than null.
			if (videoDownloadDataSettings == null)
			{
				videoDownloadDataSettings = new Settings();
			}

			return new[] { videoDownloadDataSettings };
		}

		private void UpdateSettings(Settings settings)
		{
			Utils.SaveObjectInIsolatedStorage(SETTINGS_FILE_NAME, settings);
		}
		#endregion PRIVATE METHODS
	}
}
