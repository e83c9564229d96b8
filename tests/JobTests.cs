using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.OS;
using AndroidPhone;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Source.Hls;
using Com.Google.Android.Exoplayer2.UI;
using Xamarin.Forms;
using Xunit;

namespace PrivaTia.Tests
{
    // One test a job, each starting MainActivity on the stand-in phone as `dotnet run --project
    // stubs/Device` does. The tests share the app's static events, so they run one at a time.
    public class JobTests : IDisposable
    {
        readonly List<(Phone Phone, StringWriter Screen)> _phones = new List<(Phone, StringWriter)>();

        (Phone Phone, StringWriter Screen) Launch()
        {
            var screen = new StringWriter();
            var phone = new Phone(screen);
            phone.Launch();
            _phones.Add((phone, screen));
            return (phone, screen);
        }

        // Lets the VideoPlayer's one-second timer tick at least once.
        static void WaitForTick() => Thread.Sleep(1500);

        static string LastSpinner(StringWriter screen) => screen.ToString().Split('\n').Last(l => l.StartsWith("spinner:")).Trim();

        public void Dispose()
        {
            foreach (var (phone, _) in _phones)
                phone.Run("quit");
        }

        [Fact]
        public void LaunchBuildsThePlayerAndPreparesTheHlsStream()
        {
            var (phone, screen) = Launch();

            var player = phone.Player;
            Assert.IsType<HlsMediaSource>(player.Source);
            Assert.Equal("https://stream.example/live/channel/playlist.m3u8", player.Source.Uri.ToString());
            Assert.Equal(1, player.PreparedCount);
            Assert.True(player.PlayWhenReady);
            Assert.Equal(IPlayer.RepeatModeAll, player.RepeatMode);
            Assert.Equal(IPlayer.StateBuffering, player.PlaybackState);
            Assert.True(phone.PlayerView.UseController);
            Assert.True(phone.PlayerView.KeepScreenOn);
            Assert.Equal("spinner: shown, running", LastSpinner(screen));

            // An empty SourceUrl falls back to http://test.com.
            new Handler().Send(() => ((IElementController)Xamarin.Forms.Application.Current.MainPage).Descendants().OfType<VideoPlayer>().Single().SourceUrl = "");
            phone.Run("pause");
            phone.Run("resume");
            Assert.Equal("http://test.com", player.Source.Uri.ToString());
        }

        [Fact]
        public void SpinnerHidesOnceReadyAndShowsAgainWhenTheStreamStalls()
        {
            var (phone, screen) = Launch();

            phone.Run("ready");
            WaitForTick();
            Assert.Equal("spinner: hidden, stopped", LastSpinner(screen));

            phone.Run("buffering");
            WaitForTick();
            Assert.Equal("spinner: shown, running", LastSpinner(screen));
        }

        [Fact]
        public void ResumeAfterSleepPreparesTheStreamAgainButSleepAloneDoesNot()
        {
            var (phone, _) = Launch();

            phone.Run("pause");
            Assert.Equal(1, phone.Player.PreparedCount);

            phone.Run("resume");
            Assert.Equal(2, phone.Player.PreparedCount);
        }

        [Fact]
        public void PortraitKeepsTheWidthWhileLandscapeAndEqualSidesFill()
        {
            var (phone, _) = Launch();
            Assert.Equal(AspectRatioFrameLayout.ResizeModeFixedWidth, phone.PlayerView.ResizeMode);

            phone.Run("size 500 500");
            Assert.Equal(AspectRatioFrameLayout.ResizeModeFill, phone.PlayerView.ResizeMode);

            phone.Run("size 400 800");
            Assert.Equal(AspectRatioFrameLayout.ResizeModeFixedWidth, phone.PlayerView.ResizeMode);

            phone.Run("size 800 400");
            Assert.Equal(AspectRatioFrameLayout.ResizeModeFill, phone.PlayerView.ResizeMode);
        }

        // Launches the app and backs out of it. Only the player, its view and a weak reference to
        // the VideoPlayer come back, so nothing here holds the closed app.
        [MethodImpl(MethodImplOptions.NoInlining)]
        static (SimpleExoPlayer Player, SimpleExoPlayerView View, WeakReference VideoPlayer) LaunchAndQuit()
        {
            var phone = new Phone(TextWriter.Null);
            phone.Launch();
            var videoPlayer = new WeakReference(((IElementController)Xamarin.Forms.Application.Current.MainPage).Descendants().OfType<VideoPlayer>().Single());
            Assert.False(phone.Run("quit"));
            return (phone.Player, phone.PlayerView, videoPlayer);
        }

        [Fact]
        public void DestroyReleasesThePlayerAndDetachesTheRenderer()
        {
            var (player, view, closedVideoPlayer) = LaunchAndQuit();
            Assert.True(player.Released);

            // A later size change reaches only the new app's renderer, and a later tick of the
            // closed app's VideoPlayer would fail on the released player if it still reached the
            // renderer.
            var (open, _) = Launch();
            open.Run("size 800 400");
            WaitForTick();
            Assert.Equal(AspectRatioFrameLayout.ResizeModeFill, open.PlayerView.ResizeMode);
            Assert.Equal(AspectRatioFrameLayout.ResizeModeFixedWidth, view.ResizeMode);

            // Once relaunched, neither the closed VideoPlayer's timer nor its page's handler on the
            // static App.IsSuspended keeps the closed VideoPlayer alive.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Assert.False(closedVideoPlayer.IsAlive);
        }
    }
}
