// Part of the stand-in for the video sites (see Program.cs): its videos, channels and playlists.
using System.Linq;

namespace VideoSites
{
    internal sealed class Channel
    {
        /// <summary>
        /// The channel's place on the site: "user/Name", "channel/UC…" or "show/Name".
        /// </summary>
        public string Path;
        public string Id;
        public string Title;
        public string[] Favorites;
    }

    internal sealed class Video
    {
        public string Id;
        public string Title;
        public Channel Channel;
        public int Seconds;
        public int Views;
        public int HoursAgo;
        public double Rating;
        public string Features;
        public string Description;
    }

    /// <summary>
    /// A video of DailyMotion, Vimeo or Facebook, with the heights of the streams it has.
    /// </summary>
    internal sealed class SiteVideo
    {
        public string Id;
        public string Title;
        public double Seconds;
        public int[] Heights;
    }

    internal sealed class Playlist
    {
        public string Id;
        public string Title;
        public string[] VideoIds;
    }

    /// <summary>
    /// What the stand-in sites hold.
    /// </summary>
    internal static class Catalogue
    {
        public static readonly Channel[] Channels =
        {
            new Channel { Path = "user/GuitarLessonsDaily", Id = "UCgUitArLeSsOnSdAiLy0001", Title = "Guitar Lessons Daily", Favorites = new[] { "ntrTls03oOo", "ktChn003iIi" } },
            new Channel { Path = "user/KitchenCorner", Id = "UCkItChEnCoRnEr000000002", Title = "Kitchen Corner", Favorites = new[] { "gTrLsn01aAa" } },
            new Channel { Path = "channel/UCsPaCeScIeNcEhUb0000003", Id = "UCsPaCeScIeNcEhUb0000003", Title = "Space Science Hub", Favorites = new string[0] },
            new Channel { Path = "show/NatureTales", Id = "UCnAtUrEtAlEs00000000004", Title = "Nature Tales", Favorites = new string[0] }
        };

        public static readonly Video[] Videos =
        {
            new Video { Id = "gTrLsn01aAa", Title = "Guitar basics: first chords", Channel = Channels[0], Seconds = 245, Views = 15230, HoursAgo = 50, Rating = 4.6, Features = "hd cc", Description = "Three chords & a strumming pattern to start with." },
            new Video { Id = "gTrLsn02bBb", Title = "Guitar solo practice in A minor", Channel = Channels[0], Seconds = 1380, Views = 9100, HoursAgo = 10, Rating = 4.2, Features = "hd", Description = "A backing track and the pentatonic scale." },
            new Video { Id = "gTrLsn03cCc", Title = "Acoustic guitar strumming patterns", Channel = Channels[0], Seconds = 190, Views = 40210, HoursAgo = 480, Rating = 4.8, Features = "cc creativecommons", Description = "Eight patterns from easy to hard." },
            new Video { Id = "gTrLsn04dDd", Title = "Guitar live jam session", Channel = Channels[0], Seconds = 3600, Views = 2300, HoursAgo = 1, Rating = 3.9, Features = "hd live", Description = "Playing requests from the chat." },
            new Video { Id = "gTrLsn05eEe", Title = "Fingerstyle guitar for beginners", Channel = Channels[0], Seconds = 600, Views = 77000, HoursAgo = 4800, Rating = 4.9, Features = "hd cc", Description = "Thumb and fingers, one string at a time." },
            new Video { Id = "gTrLsn06fFf", Title = "Electric guitar tone in 3D", Channel = Channels[0], Seconds = 420, Views = 1200, HoursAgo = 72, Rating = 3.5, Features = "hd 3d", Description = "Amplifier settings, seen from every side." },
            new Video { Id = "ktChn001gGg", Title = "Bread baking at home", Channel = Channels[1], Seconds = 900, Views = 51000, HoursAgo = 120, Rating = 4.7, Features = "hd", Description = "Flour, water, salt and time." },
            new Video { Id = "ktChn002hHh", Title = "Quick pasta in ten minutes", Channel = Channels[1], Seconds = 200, Views = 8800, HoursAgo = 2, Rating = 4.1, Features = "", Description = "A weeknight dinner." },
            new Video { Id = "ktChn003iIi", Title = "Guitar-shaped birthday cake", Channel = Channels[1], Seconds = 320, Views = 3100, HoursAgo = 960, Rating = 4.4, Features = "cc", Description = "Sponge, icing and six liquorice strings." },
            new Video { Id = "spcSci01jJj", Title = "Mars rover landing explained", Channel = Channels[2], Seconds = 700, Views = 120000, HoursAgo = 9600, Rating = 4.9, Features = "hd cc", Description = "Seven minutes from orbit to the ground." },
            new Video { Id = "spcSci02kKk", Title = "Live launch of a weather satellite", Channel = Channels[2], Seconds = 5400, Views = 64000, HoursAgo = 3, Rating = 4.5, Features = "hd live", Description = "Countdown, lift-off and orbit." },
            new Video { Id = "spcSci03lLl", Title = "How rockets reach orbit", Channel = Channels[2], Seconds = 230, Views = 99000, HoursAgo = 192, Rating = 4.8, Features = "hd", Description = "Speed, not height." },
            new Video { Id = "ntrTls01mMm", Title = "Forest sounds for sleep", Channel = Channels[3], Seconds = 10800, Views = 450000, HoursAgo = 2160, Rating = 4.3, Features = "hd", Description = "Three hours of rain and birds." },
            new Video { Id = "ntrTls02nNn", Title = "Whales of the north Atlantic", Channel = Channels[3], Seconds = 1500, Views = 33000, HoursAgo = 336, Rating = 4.6, Features = "hd cc", Description = "Humpbacks, fin whales and orcas." },
            new Video { Id = "ntrTls03oOo", Title = "Birdsong at dawn with guitar", Channel = Channels[3], Seconds = 180, Views = 7000, HoursAgo = 6, Rating = 4.0, Features = "", Description = "A quiet morning by the lake." }
        };

        public static readonly Playlist[] Playlists =
        {
            new Playlist { Id = "PLgUitArFoRbEgInNeRs01", Title = "Guitar for beginners", VideoIds = new[] { "gTrLsn01aAa", "gTrLsn03cCc", "gTrLsn05eEe" } },
            new Playlist { Id = "PLsPaCeAnDnAtUrE000002", Title = "Space and nature", VideoIds = new[] { "spcSci01jJj", "ntrTls02nNn" } }
        };

        public static readonly SiteVideo[] DailyMotionVideos =
        {
            new SiteVideo { Id = "x2kq7fd", Title = "Street food tour of Lyon", Seconds = 312, Heights = new[] { 240, 480, 720 } },
            new SiteVideo { Id = "x1pgl4a", Title = "Paragliding over the Alps", Seconds = 95, Heights = new[] { 240, 480, 720, 1080 } }
        };

        public static readonly SiteVideo[] VimeoVideos =
        {
            new SiteVideo { Id = "76979871", Title = "Time-lapse of a winter night", Seconds = 125, Heights = new[] { 1080, 720, 360 } },
            new SiteVideo { Id = "22439234", Title = "A short film about paper", Seconds = 240, Heights = new[] { 720, 360 } }
        };

        public static readonly SiteVideo[] FacebookVideos =
        {
            new SiteVideo { Id = "10153231379946729", Title = "Our cat meets the snow", Seconds = 12.5, Heights = new[] { 480 } }
        };

        public static SiteVideo Find(SiteVideo[] videos, string id)
        {
            return videos.FirstOrDefault(v => v.Id == id);
        }

        public static Video FindVideo(string id)
        {
            return Videos.FirstOrDefault(v => v.Id == id);
        }
    }
}
