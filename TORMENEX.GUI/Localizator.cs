/*
 * Keeps the application's resource dictionary and merges per-language text dictionaries from
 * satellite assemblies into it, then resolves localized strings and images by key.
 * Localizator.Object describes one entry: either a key stored with an "ls" text prefix and an
 * optional "im" image prefix, or a constant string. LocalizationAssembliesFolder, AppNamespace and
 * AppResources must be set before ApplyLanguageAndCulture, or it throws. Elements wired through
 * the Localizate overloads use dynamic resource references, so they show new text after a later
 * call swaps the merged dictionary's source.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using TORMENEX.Common;

namespace TORMENEX.GUI
{
    public static class Localizator{
		public static event EventHandler ApplyLanguageAndCultureChanged;

		public static String LocalizationAssembliesFolder { get; set; }
		public static String AppNamespace { get; set; }

		public static ResourceDictionary AppResources
		{
			get { return Dictionaries.App; }
			set { Dictionaries.App = value; }
		}

		public static void ApplyLanguageAndCulture(String languageName)
		{
			if (String.IsNullOrEmpty(LocalizationAssembliesFolder))
				throw new Exception("Set LocalizationAssembliesFolder");
			if (String.IsNullOrEmpty(AppNamespace))
				throw new Exception("Set AppNamespace");
			if (AppResources == null)
				throw new Exception("Set App");


			var appResourceDictionary = AppResources;
			// An unknown language name throws CultureNotFoundException here, before any dictionary
			// is touched.
			Thread.CurrentThread.CurrentCulture = new CultureInfo(languageName);

			// The first call loads a new dictionary and merges it into the app resources; later
			// calls only give the already merged one a new Source, so only one text dictionary is
			// ever merged. Load errors are rethrown as a plain Exception with the inner message
			// when there is one.
			Func<Uri, ResourceDictionary, ResourceDictionary> addResourceDictionary = (sourceUri, localResourceDictionary) =>
			{
				if (localResourceDictionary == null)
				{
					localResourceDictionary = new ResourceDictionary();
					try
					{
						localResourceDictionary.Source = sourceUri;
					}
					catch (Exception e)
					{
						if (e.InnerException != null)
							throw new Exception(e.InnerException.Message);
						throw new Exception(e.Message);
					}

					appResourceDictionary.MergedDictionaries.Add(localResourceDictionary);
				}
				else
				{
					localResourceDictionary.Source = sourceUri;
				}
				return localResourceDictionary;
			};

			Dictionaries.Texts = addResourceDictionary(CreateUri(languageName, "ResourceDictionary.xaml"), Dictionaries.Texts);
			// Images are loaded once from the English assembly and are not reloaded on later
			// language changes.
			if (Dictionaries.Images == null)
				Dictionaries.Images = addResourceDictionary(CreateUri(Language.English, "ResourceDictionaryImages.xaml"),
					Dictionaries.Images);

			// Subscribers receive null for both sender and arguments.
			if (ApplyLanguageAndCultureChanged != null)
				ApplyLanguageAndCultureChanged(null, null);
		}

		#region Localizate

		/// <summary>
		/// Uses the resource text when the object has a key, else its constant; literal "\r" and
		/// "\n" sequences become real line breaks. Null input gives an empty string.
		/// </summary>
		public static String Localizate(Object value)
		{
			String res = String.Empty;
			if (value != null)
			{
				if (!String.IsNullOrEmpty(value.Name))
					res = Localizate(value.Name);
				else
					res = value.ConstantValue;

				if (res != null)
					res = res.Replace("\\r", "\r").Replace("\\n", "\n");
			}

			return res;
		}

		/// <summary>
		/// Without app resources the key itself (such as "lsOK") is returned. A missing key yields
		/// null from the indexer, so ToString throws, and that is logged and rethrown.
		/// </summary>
		private static String Localizate(String keyName)
		{
			var res = String.Empty;
			if (AppResources == null)
				return keyName;
			try
			{
				res = AppResources[keyName].ToString();
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				throw;
			}

			return res;
		}
		#endregion

		#region LocalizateImage

		public static BitmapImage LocalizateImage(Object value)
		{
			BitmapImage res = null;
			if (value != null && !String.IsNullOrEmpty(value.ImageName))
			{
				try
				{
					// With UseSelectedImage the key gains the "Selected" suffix, e.g. "imSave"
					// becomes "imSaveSelected"; a missing or non-BitmapImage resource gives null.
					res = value.UseSelectedImage ? AppResources[value.ImageName + Object.SelectedSuffix] as BitmapImage : AppResources[value.ImageName] as BitmapImage;
				}
				catch (Exception ex)
				{
					Log.Error(ex);
				}
			}

			return res;
		}
		#endregion

		public static void Localizate(FrameworkElement element, DependencyProperty property, Object localizationString)
		{
			Localizate(element, property, null, null, localizationString);
		}

		public static void Localizate(FrameworkElement element, DependencyProperty property,
			FrameworkElement imageElement, DependencyProperty imageProperty, Object localizationString)
		{
			Localizate(element, property, imageElement, imageProperty, localizationString, null);
		}

		/// <summary>
		/// A keyed object is attached by SetResourceReference, with spaces removed from the key, so
		/// the text follows language changes; a constant is bound once as a fixed value. Images are
		/// wired only when imageElement is given and an image key exists, with the selected variant
		/// applied to selectedImageElement.
		/// </summary>
		public static void Localizate(FrameworkElement element, DependencyProperty property,
			FrameworkElement imageElement, DependencyProperty imageProperty, Object localizationString, FrameworkElement selectedImageElement)
		{
			if (localizationString == null)
				return;
			if (!String.IsNullOrEmpty(localizationString.Name))
			{
				element.SetResourceReference(property, localizationString.Name.Replace(" ", ""));
			}
			else
			{
				var binding = new Binding();
				binding.Source = localizationString.ConstantValue;

				element.SetBinding(property, binding);
			}

			if (imageElement != null && !String.IsNullOrEmpty(localizationString.ImageName))
			{
				imageElement.SetResourceReference(imageProperty, localizationString.ImageName);

				GUIUtils.OptimizeBitmap(imageElement);
				if (selectedImageElement != null)
				{
					selectedImageElement.SetResourceReference(imageProperty, localizationString.ImageName + Object.SelectedSuffix);
					GUIUtils.OptimizeBitmap(selectedImageElement);
				}
			}
		}

		#region CreateString

		public static class Language
		{
			public const String English = "en-US";
			public const String Russian = "ru-RU";
		}

		public class Object
		{
			public const String LocalizationResourceNamePrefix = "ls";
			public const String LocalizationResourceNameImagePrefix = "im";
			public const String SelectedSuffix = "Selected";

			private String localizationResourceKey;

			public String Name
			{
				get;
				private set;
			}

			public String ImageName
			{
				get;
				private set;
			}

			public String ConstantValue { get; set; }

			public Boolean IsShowText
			{
				get;
				private set;
			}

			public Boolean UseSelectedImage
			{
				get;
				set;
			}

			#region Constructors
			internal Object(String localizationResourceKey, bool useImage) : this(localizationResourceKey, useImage, true)
			{}
			/// <summary>
			/// An empty key leaves Name and ImageName null, which marks a constant string.
			/// Otherwise "Save" becomes Name "lsSave" and, with useImage, ImageName "imSave"; keys
			/// already starting with either prefix are rejected so no prefix is doubled.
			/// </summary>
			internal Object(String localizationResourceKey, bool useImage, bool useText)
			{
				if (String.IsNullOrEmpty(localizationResourceKey))
					return;
				this.localizationResourceKey = localizationResourceKey;

				if (localizationResourceKey.StartsWith(LocalizationResourceNamePrefix) ||
					localizationResourceKey.StartsWith(LocalizationResourceNameImagePrefix))
					throw new Exception(String.Format("Localization resource name should not started from '{0}' or '{1}'", LocalizationResourceNamePrefix, LocalizationResourceNameImagePrefix));

				Name = String.Format("{0}{1}", LocalizationResourceNamePrefix, localizationResourceKey);

				if (useImage)
					ImageName = String.Format("{0}{1}", LocalizationResourceNameImagePrefix, localizationResourceKey);

				IsShowText = useText;
			}
			#endregion
		}

		public static Object CreateString(String name)
		{
			return new Object(name, false);
		}
		public static Object CreateStringAndImage(String name)
		{
			return CreateStringAndImage(name, false);
		}
		public static Object CreateStringAndImage(String name, bool useSelectedImage)
		{
			return new Object(name, true){UseSelectedImage = useSelectedImage};
		}
		public static Object CreateImage(String name)
		{
			// Image-only objects still get a text Name; only IsShowText is false.
			return new Object(name, true, false);
		}
		public static Object CreateImage(String name, bool useSelectedImage)
		{
			return new Object(name, true, false) { UseSelectedImage = useSelectedImage };
		}
		public static Object CreateConstantString(String value)
		{
			return new Object(string.Empty, false) { ConstantValue = value };
		}
		#endregion

		/// <summary>
		/// Text by key for callers that index an instance: GetInstance()["OK"] is
		/// Localizate(CreateString("OK")).
		/// </summary>
		public static Strings GetInstance()
		{
			return strings;
		}

		public class Strings
		{
			internal Strings()
			{}

			public String this[String key]
			{
				get { return Localizate(CreateString(key)); }
			}
		}

		private static readonly Strings strings = new Strings();

		#region private methods
		private static Uri CreateUri(String localLanguageName, String resourceFileName)
		{
			return new Uri(String.Format(@"pack://application:,,,/{0}.Localization.{1};component/{2}", AppNamespace, localLanguageName, resourceFileName),
				UriKind.Absolute);
		}
		#endregion

		/// <summary>
		/// The dictionaries' type is PresentationFramework's; kept apart, Localizator loads without
		/// it for constant strings.
		/// </summary>
		private static class Dictionaries
		{
			internal static ResourceDictionary App, Texts, Images;
		}
	}
}
