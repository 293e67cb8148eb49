/*
 * Computes thumbnail and tile pixel sizes from fixed base sizes, a user multiplier and the screen
 * resolution, and exposes them as bindable properties, usually through the shared static Instance.
 * Each size is computed on its first read and cached. Setting Multiplier recomputes and notifies
 * all four sizes. SetScreenResolution only stores the resolution, so it affects sizes computed
 * later and not sizes already cached.
 */
using System;

using TORMENEX.GUI.Abstract;

using TORMENEX.Common;

namespace TORMENEX.GUI.ViewModels
{
   public class ImageSizeViewModel : ViewModel
   {
      public static ImageSizeViewModel Instance { get; private set; }

      /// <summary>
      /// The private setter also raises WidthChanged with the new value, which Height and the tile
      /// sizes do not do.
      /// </summary>
      public int              Width       { get { if (!width .HasValue) { width  = MultiplyValue(defaultWidth );} return width .Value;} private set { width  = value; RaisePropertyChanged("Width" ); RaiseWidthChanged(Width);} }
      public int              Height      { get { if (!height.HasValue) { height = MultiplyValue(defaultHeight);} return height.Value;} private set { height = value; RaisePropertyChanged("Height");} }
      public int              TileWidth   { get { if (!tileWidth.HasValue) { tileWidth = MultiplyValue(tileDefaultWidth);} return tileWidth.Value;} private set { tileWidth = value; RaisePropertyChanged("TileWidth");} }
      public int              TileHeight  { get { if (!tileHeight.HasValue) { tileHeight = MultiplyValue(tileDefaultHeight);} return tileHeight.Value;} private set { tileHeight = value; RaisePropertyChanged("TileHeight");} }
      /// <summary>
      /// Width is recomputed last, so WidthChanged handlers already see the new Height and tile
      /// sizes. The setter applies no range check.
      /// </summary>
      public double           Multiplier  { get { return multiplier;} set { multiplier = value; RaisePropertyChanged("Multiplier"); Height = MultiplyValue(defaultHeight); TileHeight = MultiplyValue(tileDefaultHeight); TileWidth = MultiplyValue(tileDefaultWidth); Width = MultiplyValue(defaultWidth);} }

      public event Action<int> WidthChanged;

      public const double MinMultiplierForThumbnailSize = 0.7d;
      public const double MaxMultiplierForThumbnailSize = 1.0d;

      private const int defaultWidth = 195;
      private int? width;

      private const int defaultHeight = 136;
      private int? height;

      private const int tileDefaultWidth = 325;
      private int? tileWidth;
      private const int tileDefaultHeight = 227;
      private int? tileHeight;

      /// <summary>
      /// These are static, so every instance shares them. The defaults equal the reference
      /// resolution, which gives a factor of 1.
      /// </summary>
      private static int resolutionWidth  = 1920;
      private static int resolutionHeight = 1280;

      private double multiplier = 0.85d;

      /// <summary>
      /// Instance is created once per type. The public constructor still allows separate instances,
      /// which share the static resolution.
      /// </summary>
      static ImageSizeViewModel()
      {
         Instance = new ImageSizeViewModel();
      }

      public ImageSizeViewModel()
      {
      }

      public static void SetScreenResolution(int resolutionWidth, int resolutionHeight)
      {
         ImageSizeViewModel.resolutionWidth  = resolutionWidth;
         ImageSizeViewModel.resolutionHeight = resolutionHeight;
      }

      private static int CorrectDimensionAccordingToTheResolution(int dimension)
      {
         // The factor is the larger of the two ratios against 1920x1280. At 3840x2160 the ratios
         // are 2 and 1.6875, so the factor is 2 and 165 becomes 330.
         return (int) (dimension * (Math.Max(resolutionWidth / 1920d, resolutionHeight / 1280d)));
      }

      private int MultiplyValue(int value)
      {
         // Truncation happens twice, once after the multiplier and once after the resolution
         // factor. For example, with the defaults, Width = (int)(0.85 * 195) = 165, and a factor
         // of 1 keeps it at 165.
         return CorrectDimensionAccordingToTheResolution((int)(multiplier * value));
      }

      private void RaiseWidthChanged(int newWidth)
      {
         if (WidthChanged != null)
         {
            WidthChanged(newWidth);
         }
      }
   }
}
