/*
 * Shows the shared VideoPlayer element on Android as an ExoPlayer view that streams from the
 * element's URL. When an element is attached, the renderer builds one player and view if none
 * exist yet. It then subscribes to the element's Update and ReloadPlayer events and to a static
 * orientation event, and prepares playback. Update reports readiness back to the element,
 * ReloadPlayer prepares the source again, and orientation changes switch the view's resize mode.
 * Dispose releases the player and removes the same subscriptions.
 */
using System;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Source.Hls;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.UI;
using Android.OS;
using Android.Content;
using Xamarin.Forms;
using PrivaTia;
using Com.Google.Android.Exoplayer2.Upstream;
using Android.Net;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Extractor.Ts;
using Com.Google.Android.Exoplayer2.Extractor;

[assembly: ExportRenderer(typeof(VideoPlayer), typeof(PrivaTia.Droid.VideoPlayerRenderer))]
namespace PrivaTia.Droid
{
    [Obsolete]
    public class VideoPlayerRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<VideoPlayer,
        SimpleExoPlayerView>, IAdaptiveMediaSourceEventListener
    {
        /// <summary>
        /// Both are created together in InitializePlayer and used by every later Prepare; _player
        /// is set back to null in Dispose.
        /// </summary>
        SimpleExoPlayerView _playerView;
        private SimpleExoPlayer _player;

        public VideoPlayerRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<VideoPlayer> e)
        {

            base.OnElementChanged(e);
            // Removing the handlers from the old element first keeps a reused renderer from
            // handling its events twice. The orientation event is static, so a handler left on it
            // would keep this renderer reachable.
            if (e.OldElement != null)
            {
                e.OldElement.Update -= Update;
                e.OldElement.ReloadPlayer -= ReloadPlayer;
                Events.OrientationChanged_Event -= OrientationChanged_Event;
            }

            if (e.NewElement != null)
            {
                // SetNativeControl sets Control, so the player is built only when the first
                // element arrives and later elements reuse it.
                if (Control == null)
                    InitializePlayer();

                e.NewElement.Update += Update;
                e.NewElement.ReloadPlayer += ReloadPlayer;
                Events.OrientationChanged_Event += OrientationChanged_Event;

                // Prepare runs for each new element, so switching elements restarts playback from
                // the new element's URL.
                Prepare();
            }
        }

        private void OrientationChanged_Event(object sender, EventArgs e)
        {
            // The sender carries the orientation as a bool, and the cast throws for anything else.
            // Portrait keeps the full width; otherwise the picture fills the view.
            var portrait = (bool)sender;
            _playerView.SetResizeMode(portrait ? AspectRatioFrameLayout.ResizeModeFixedWidth : AspectRatioFrameLayout.ResizeModeFill);
        }

        private void Update(object sender, EventArgs e)
        {
            // Passes true only in the ready state; idle, buffering or ended all report false.
            Element.UpdatePlayer(_player.PlaybackState == IPlayer.StateReady);
        }

        private void ReloadPlayer(object sender, EventArgs e)
        {
            Prepare();
        }

        private void InitializePlayer()
        {
            DefaultTrackSelector trackSelector = new DefaultTrackSelector();
            _player = ExoPlayerFactory.NewSimpleInstance(global::Android.App.Application.Context, trackSelector);
            // Playback starts as soon as enough is loaded, and RepeatModeAll starts the content
            // over when it ends.
            _player.PlayWhenReady = true;
            _player.RepeatMode = IPlayer.RepeatModeAll;
            _playerView = new SimpleExoPlayerView(global::Android.App.Application.Context)
            {
                Player = _player 
            };
            _playerView.UseController = true;
            _playerView.KeepScreenOn = true;

            SetNativeControl(_playerView);
        }

        private void Prepare()
        {
            // A null or empty SourceUrl falls back to a fixed address, so Parse always gets a
            // non-empty string.
            var url = string.IsNullOrEmpty(Element.SourceUrl) ? "http://test.com" : Element.SourceUrl;

            Android.Net.Uri videoUri = Android.Net.Uri.Parse(url);
            

            // Every URL goes through the HLS source here, whatever format it points at.
            var videoSource = HlsDefaultMediaSource(videoUri);

            // Preparing again replaces the current source, which is how ReloadPlayer restarts the
            // stream.
            _player.Prepare(videoSource);
        }

        private ExtractorMediaSource DefaultMediaSource(Android.Net.Uri Source)
        {
            // The default factory handles network URIs through the HTTP factory, which sends
            // "Player" as its user agent. The null listener means no transfer callbacks are
            // reported.
            var dataSourceFactory = new DefaultDataSourceFactory(global::Android.App.Application.Context, null, new DefaultHttpDataSourceFactory("Player"));
            return new ExtractorMediaSource(Source, dataSourceFactory, new DefaultExtractorsFactory(), new Handler(), null);
        }

        private HlsMediaSource HlsDefaultMediaSource(Android.Net.Uri Source)
        {
            var dataSourceFactory = new DefaultDataSourceFactory(global::Android.App.Application.Context, null, new DefaultHttpDataSourceFactory("Player"));
            return new HlsMediaSource(Source, dataSourceFactory, new Handler(), null);
        }

        protected override void Dispose(bool disposing)
        {
            // Nulling the field after Release makes a second Dispose skip this block.
            if (_player != null)
            {
                _player.Release();
                _player = null;
            }

            // These removals mirror the subscriptions made in OnElementChanged, so the element and
            // the static event no longer hold this renderer.
            if (Element != null)
            {
                Element.Update -= Update;
                Element.ReloadPlayer -= ReloadPlayer;
                Events.OrientationChanged_Event -= OrientationChanged_Event;
            }

            base.Dispose(disposing);
        }

        public void OnDownstreamFormatChanged(int p0, global::Com.Google.Android.Exoplayer2.Format p1, int p2, global::Java.Lang.Object p3, long p4)
        {

        }

        public void OnLoadCanceled(global::Com.Google.Android.Exoplayer2.Upstream.DataSpec p0, int p1, int p2, global::Com.Google.Android.Exoplayer2.Format p3, int p4, global::Java.Lang.Object p5, long p6, long p7, long p8, long p9, long p10)
        {

        }

        public void OnLoadCompleted(global::Com.Google.Android.Exoplayer2.Upstream.DataSpec p0, int p1, int p2, global::Com.Google.Android.Exoplayer2.Format p3, int p4, global::Java.Lang.Object p5, long p6, long p7, long p8, long p9, long p10)
        {

        }

        public void OnLoadError(global::Com.Google.Android.Exoplayer2.Upstream.DataSpec p0, int p1, int p2, global::Com.Google.Android.Exoplayer2.Format p3, int p4, global::Java.Lang.Object p5, long p6, long p7, long p8, long p9, long p10, global::Java.IO.IOException p11, bool p12)
        {

        }

        public void OnLoadStarted(global::Com.Google.Android.Exoplayer2.Upstream.DataSpec p0, int p1, int p2, global::Com.Google.Android.Exoplayer2.Format p3, int p4, global::Java.Lang.Object p5, long p6, long p7, long p8)
        {

        }

        public void OnUpstreamDiscarded(int p0, long p1, long p2)
        {
 
        }
    }
}
