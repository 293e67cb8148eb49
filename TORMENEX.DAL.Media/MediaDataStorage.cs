/*
 * Dispatches generic create, read, update and delete calls on the model's type. Processing files
 * use the inherited NHibernate helpers, media formats and presets go through the injected presets
 * loader, and video processing data is bulk updated. Unmatched types fall through, so Create and
 * Read return null and Update and Delete do nothing. Processing-file reads take either an exact id
 * clause or a description search.
 */
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using TORMENEX.Common;
using TORMENEX.DAL.Media.Mapping;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.Model.Media.Abstract;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TORMENEX.DAL.Media
{
	public abstract class MediaDataStorage : BaseDataStorage
	{
		#region Member variables

		private IMediaPresetsLoader mediaPresetsLoader;
		private string SETTINGS_FILE_NAME = "settings.json";

		#endregion

		#region Constructor

		public MediaDataStorage(IMediaPresetsLoader mediaPresetsLoader)
		{
			this.mediaPresetsLoader = mediaPresetsLoader;
		}

		#endregion

		#region Models management

		/// <summary>
		/// Only ProcessingFile has a branch; for any other T the method returns null and nothing is
		/// saved.
		/// </summary>
		public override string Create<T>(T model)
		{
			string modelID = null;

			if (typeof(T) == typeof(ProcessingFile))
			{
				modelID = CreateProcessingFile(model as ProcessingFile);
			}

			return modelID;
		}

		public override IEnumerable<T> Read<T>(string filter)
		{
			IEnumerable<T> models = null;

			if (typeof(T) == typeof(ProcessingFile))
			{
				models = ReadProcessingFiles(filter).Cast<T>();
			}
			else if (typeof(T) == typeof(MediaFormatsAndPresets))
			{
				models = ReadMediaFormatsAndPresets(filter).Cast<T>();
			}

			return models;
		}

		public override void Update<T>(T model)
		{
			// Wraps the single model in a one-element array so both overloads share the type
			// dispatch below.
			Update<T>(new T[] { model });
		}

		public override void Update<T>(IEnumerable<T> models)
		{
			if (typeof(T) == typeof(MediaFormatsAndPresets))
			{
				// Presets and processing files are saved one at a time, so only the first element
				// of the sequence is used here.
				UpdateMediaFormatsAndPresets((models as IEnumerable<MediaFormatsAndPresets>).First());
			}
			else if (typeof(T) == typeof(ProcessingFile))
			{
				UpdateProcessingFile((models as IEnumerable<ProcessingFile>).First());
			}
			else if (typeof(VideoFileProcessingData).IsAssignableFrom(typeof(T)))
			{
				// IsAssignableFrom also routes subtypes of VideoFileProcessingData here, and
				// covariance lets the sequence cast succeed.
				UpdateVideoFileProcessingData(models as IEnumerable<VideoFileProcessingData>);
			}
		}

		public override void Delete<T>(string modelID)
		{
			if (typeof(T) == typeof(ProcessingFile))
			{
				DeleteProcessingFile(modelID);
			}
		}

		#endregion

		#region Private methods

		protected override FluentMappingsContainer AddFluentConfiguration(FluentMappingsContainer config)
		{
			return base.AddFluentConfiguration(config)
					.AddFromAssemblyOf<ProcessingFileMap>();
		}

		#region Media formats and presets

		private IEnumerable<MediaFormatsAndPresets> ReadMediaFormatsAndPresets(string filter)
		{
			// The filter text itself is not read: any non-empty filter passes true to Load, while
			// null or empty passes false.
			var mediaFormatsAndSettings = mediaPresetsLoader.Load(string.IsNullOrEmpty(filter) == false);
			return new MediaFormatsAndPresets[] { mediaFormatsAndSettings };
		}

		private void UpdateMediaFormatsAndPresets(MediaFormatsAndPresets formatsAndPresets)
		{
			mediaPresetsLoader.Save(formatsAndPresets);
		}

		#endregion

		#region Processing file

		private string CreateProcessingFile(ProcessingFile model)
		{
			// The new ID is written onto the caller's model before saving, so the object and the
			// returned ID agree.
			string newID = ObjectID.GenerateNewID();
			model.ID = newID;
			SaveModel(model);
			return newID;
		}

		#region Read processing file/files

		private IEnumerable<ProcessingFile> ReadProcessingFiles(string filter)
		{
			// An anchored id clause such as "id = 5f3a" captures "5f3a" and reads that one model,
			// while any other filter, null included, goes to the queryable path.
			Regex regex = new Regex(@"^id[ ]*=[ ]*(?<idFilter>.+)$");
			if (filter != null && regex.IsMatch(filter))
			{
				return new ProcessingFile[] { ReadModel<ProcessingFile>(regex.Match(filter).Groups["idFilter"].Value) };
			}
			else
			{
				return ReadModels<ProcessingFile>(filter, GetProcessingFiles);
			}
		}

		private IEnumerable<ProcessingFile> GetProcessingFiles(string filter, IQueryable<ProcessingFile> processingFiles)
		{
			#region Filter

			if (string.IsNullOrEmpty(filter) == false)
			{
				// Only the end is anchored, so text before "description" is allowed, and
				// "description = 'Foo''s'" yields foo's after the steps below.
				Regex regex = new Regex(@"description[ ]*=[ ]*'(?<descriptionFilter>.+)'$");
				if (regex.IsMatch(filter))
				{
					// Quotes the caller doubled are undone.
					// Lower-casing matches the stored *LC columns, giving a case-insensitive
					// contains search over folder, file name or description.
					var descriptionFilterValue = regex.Match(filter).Groups["descriptionFilter"].Value.Replace("''", "'").ToLower();

					// Null and empty columns are skipped before Contains, so a row matches when
					// any one of the three lower-cased columns holds the value.
					processingFiles = processingFiles.Where(pf => (pf.TargetFileFolderLC != null && pf.TargetFileFolderLC != "" && pf.TargetFileFolderLC.Contains(descriptionFilterValue)) ||
																	(pf.TargetFileNameLC != null && pf.TargetFileNameLC != "" && pf.TargetFileNameLC.Contains(descriptionFilterValue)) ||
																	(pf.DescriptionLC != null && pf.DescriptionLC != "" && pf.DescriptionLC.Contains(descriptionFilterValue)));
				}
			}

			#endregion

			// Newest first by CreatedDateUTC, capped at 100 rows, and ToArray runs the query
			// before returning.
			return processingFiles.OrderByDescending(pf => pf.CreatedDateUTC).Take(100).ToArray();
		}

		#endregion

		private void UpdateProcessingFile(ProcessingFile model)
		{
			SaveOrUpdateModel(model);
		}

		private void DeleteProcessingFile(string processingFileID)
		{
			DeleteModel<ProcessingFile>(processingFileID);
		}

		private void UpdateVideoFileProcessingData(IEnumerable<VideoFileProcessingData> models)
		{
			BulkUpdateModels(models);
		}

		#endregion

		#endregion
	}
}
