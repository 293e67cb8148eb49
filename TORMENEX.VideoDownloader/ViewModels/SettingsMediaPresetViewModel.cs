/*
 * Holds the edit dialog state for a media preset, with option lists for the video and audio
 * settings and a required-field check for the dialog. A select-all flag and an all-selected flag
 * are kept in step through AfterPropertyChanged, which runs after property changes. Setting
 * IsSelectAll pushes its value to every item in seven option lists. A change to
 * AreAllPropertiesSelected recomputes IsSelectAll from those same items. The two codec lists are
 * left out of both steps.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Settings;

using System.Windows.Input;

namespace TORMENEX.VideoDownloader.ViewModels {
	public class SettingsMediaPresetViewModel : MediaPresetViewModel, IDialogViewModel, IViewModelWithRequiredFields {


		#region PublicProperties
		public ICommand OKCommand { get; set; }
		public ICommand CancelCommand { get; set; }

		/// <summary>
		/// Always null, so no object-level error text is reported.
		/// </summary>
		public string Error { get { return null; } }

		/// <summary>
		/// The name is required, and the codec of each part that is enabled.
		/// </summary>
		public bool AreRequiredFieldsNotFilled {
			// For example, Name "HD" with video settings enabled and no video codec gives true. A
			// blank or whitespace-only name gives true whatever the codecs are.
			get {
				return string.IsNullOrWhiteSpace(Name) || (IsEnabledVideoSettings && VideoFormatCodec == null) ||
					(IsEnabledAudioSettings && AudioFormatCodec == null);
			}
		}

		private bool isSelectAll;
		public bool IsSelectAll {
			get { return isSelectAll; }
			// The event is raised only on a real change, so setting the same value again does not
			// trigger the propagation in AfterPropertyChanged.
			set { if (isSelectAll != value) { isSelectAll = value; RaisePropertyChanged("IsSelectAll"); } }
		}

		private bool areAllPropertiesSelected;
		public bool AreAllPropertiesSelected {
			get { return areAllPropertiesSelected; }
			set { if (areAllPropertiesSelected != value) { areAllPropertiesSelected = value; RaisePropertyChanged("AreAllPropertiesSelected"); } }
		}
		#endregion

		#region Collections
		private ViewModelCollection mVideoFormatCodecs;
		public ViewModelCollection VideoFormatCodecs {
			get { return mVideoFormatCodecs; }
			set { mVideoFormatCodecs = value; }
		}

		private ViewModelCollection mVideoWidthHeights;
		public ViewModelCollection VideoWidthHeights {
			get { return mVideoWidthHeights; }
			set { mVideoWidthHeights = value; }
		}

		private ViewModelCollection mVideoFrameRates;
		public ViewModelCollection VideoFrameRates {
			get { return mVideoFrameRates; }
			set { mVideoFrameRates = value; }
		}

		private ViewModelCollection mVideoBitRates;
		public ViewModelCollection VideoBitRates {
			get { return mVideoBitRates; }
			set { mVideoBitRates = value; }
		}

		private ViewModelCollection mVideoPresetFiles;
		public ViewModelCollection VideoPresetFiles {
			get { return mVideoPresetFiles; }
			set { mVideoPresetFiles = value; }
		}


		private ViewModelCollection mAudioFormatCodecs;
		public ViewModelCollection AudioFormatCodecs {
			get { return mAudioFormatCodecs; }
			set { mAudioFormatCodecs = value; }
		}

		private ViewModelCollection mAudioChannels;
		public ViewModelCollection AudioChannels {
			get { return mAudioChannels; }
			set { mAudioChannels = value; }
		}

		private ViewModelCollection mAudioSampleRates;
		public ViewModelCollection AudioSampleRates {
			get { return mAudioSampleRates; }
			set { mAudioSampleRates = value; }
		}

		private ViewModelCollection mAudioBitRates;
		public ViewModelCollection AudioBitRates {
			get { return mAudioBitRates; }
			set { mAudioBitRates = value; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Every list starts empty, so select-all has nothing to touch until the lists are filled.
		/// </summary>
		public SettingsMediaPresetViewModel()
			: base() {
			this.VideoFormatCodecs = new ViewModelCollection();
			this.VideoWidthHeights = new ViewModelCollection();
			this.VideoFrameRates = new ViewModelCollection();
			this.VideoBitRates = new ViewModelCollection();
			this.VideoPresetFiles = new ViewModelCollection();
			this.AudioFormatCodecs = new ViewModelCollection();
			this.AudioChannels = new ViewModelCollection();
			this.AudioSampleRates = new ViewModelCollection();
			this.AudioBitRates = new ViewModelCollection();
			// Only VideoPresetFiles gets a collection-change handler.
			this.VideoPresetFiles.CollectionChanged += new NotifyCollectionChangedEventHandler(VideoPresetFiles_CollectionChanged);
		}
		#endregion

		#region Event Handlers
		protected override void AfterPropertyChanged(PropertyChangedEventArgs args) {
			base.AfterPropertyChanged(args);

			// Pushes the new flag down to the items, so one toggle selects or clears every option
			// in these lists.
			if (args.PropertyName == "IsSelectAll") {

				// VideoFormatCodecs and AudioFormatCodecs are not in this list, so codec
				// selections stay as they are.
				var collections = new List<ViewModelCollection> { 
				    this.AudioBitRates, 
				    this.AudioChannels, 
				    this.AudioSampleRates, 
				    this.VideoFrameRates, 
				    this.VideoBitRates, 
				    this.VideoWidthHeights, 
				    this.VideoPresetFiles };
				foreach (ViewModelCollection collection in collections) {
					foreach (ViewModelCollectionItem item in collection) {
						item.IsSelected = this.IsSelectAll;
					}
				}
			}
			else if (args.PropertyName == "AreAllPropertiesSelected") {
				// Starts at true, so if every list is empty the result is true and IsSelectAll is
				// set.
				var areAllPropertiesSelected = true;


				var collections = new List<ViewModelCollection> { 
				    this.AudioBitRates, 
				    this.AudioChannels, 
				    this.AudioSampleRates, 
				    this.VideoFrameRates, 
				    this.VideoBitRates, 
				    this.VideoWidthHeights, 
				    this.VideoPresetFiles };
				foreach (ViewModelCollection collection in collections) {
					foreach (ViewModelCollectionItem item in collection) {
						if (!item.IsSelected) {
							areAllPropertiesSelected = false;
							// This leaves only the item loop. The check after it stops the scan of
							// the remaining lists.
							break;
						}
					}
					if (!areAllPropertiesSelected) break;
				}

				// This goes through the IsSelectAll setter, which raises its change only if the
				// value differs.
				this.IsSelectAll = areAllPropertiesSelected;
			}


			// Runs after every property change. While AreAllPropertiesSelected is true,
			// IsSelectAll is forced back to true even if it was just cleared.
			if (this.AreAllPropertiesSelected) this.IsSelectAll = true;
		}

		private void VideoPresetFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
		}
		#endregion
	}
}
