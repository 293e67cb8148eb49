/*
 * Groups named integer limits, one for each activity, as compile-time constants that callers
 * reference by name.
 */
namespace TORMENEX.Model.Multithreading
{
    public static class ThreadsQuotes
    {
        public const int LOAD_THUMBNAILS_FROM_DATASTORAGE = 2;
        public const int LOAD_THUMBNAILS_FROM_YOUTUBE = 5;
        public const int DOWNLOADER_PROVIDER = 64;
        public const int MERGER_PROVIDER= 32;
        public const int ENCODER_PROVIDER = 32;
    }
}
