using TORMENEX.VideoDownloader.RemoteControl;
using Xunit;

namespace TORMENEX.Tests
{
    /// <summary>
    /// The program's start as App.Main and OnStartup join it.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Mono's WCF has no named pipes, so here no running copy ever answers: the link stays with
        /// this copy, which opens it itself.
        /// </summary>
        [Fact]
        public void ALinkThatNoRunningCopyTakesStaysWithThisCopy()
        {
            const string link = "https://www.youtube.com/watch?v=gTrLsn03cCc";
            Assert.False(RemoteController.ProcessingCmdArguments(new[] { "/url", link }));
            Assert.Equal(link, RemoteController.PassedUrl);

            Assert.False(RemoteController.ProcessingCmdArguments(new string[0]));
            Assert.Equal(link, RemoteController.PassedUrl);
        }
    }
}
