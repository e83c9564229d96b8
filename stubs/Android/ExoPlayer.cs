// Stand-in for the ExoPlayer binding: a plain player and view that keep what the code gives them.
// It does no decoding or networking; the phone (stubs/Device) says when the stream arrives or
// stalls. The numbers are the library's own.
using Android.Content;
using Android.OS;
using Com.Google.Android.Exoplayer2.Extractor;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.Upstream;

namespace Com.Google.Android.Exoplayer2
{
    public interface IPlayer
    {
        const int StateIdle = 1;
        const int StateBuffering = 2;
        const int StateReady = 3;
        const int StateEnded = 4;
        const int RepeatModeAll = 2;
    }

    public class Format : Java.Lang.Object { }

    public class SimpleExoPlayer : Java.Lang.Object, IPlayer
    {
        public bool PlayWhenReady { get; set; }
        public int RepeatMode { get; set; }
        public int PlaybackState { get; private set; } = IPlayer.StateIdle;
        public IMediaSource Source { get; private set; }
        public int PreparedCount { get; private set; }
        public bool Released { get; private set; }

        public void Prepare(IMediaSource mediaSource)
        {
            Source = mediaSource;
            PreparedCount++;
            PlaybackState = IPlayer.StateBuffering;
        }

        public void Release()
        {
            Released = true;
            PlaybackState = IPlayer.StateIdle;
        }

        /// <summary>
        /// The network: the stream reaches the player, or stalls. Only a prepared player that is
        /// not released has a stream.
        /// </summary>
        public void OnStream(bool arrived)
        {
            if (Source != null && !Released)
                PlaybackState = arrived ? IPlayer.StateReady : IPlayer.StateBuffering;
        }
    }

    public static class ExoPlayerFactory
    {
        /// <summary>
        /// Both arguments are ignored here, and the player plays nothing, unlike ExoPlayer, which
        /// builds its renderers from the context and picks tracks with the selector.
        /// </summary>
        public static SimpleExoPlayer NewSimpleInstance(Context context, DefaultTrackSelector trackSelector) => new SimpleExoPlayer();
    }
}

namespace Com.Google.Android.Exoplayer2.Trackselection
{
    public class DefaultTrackSelector : Java.Lang.Object { }
}

namespace Com.Google.Android.Exoplayer2.UI
{
    public static class AspectRatioFrameLayout
    {
        public const int ResizeModeFixedWidth = 1;
        public const int ResizeModeFill = 3;
    }

    public class SimpleExoPlayerView : global::Android.Views.ViewGroup
    {
        public SimpleExoPlayerView(Context context) : base(context) { }

        public IPlayer Player { get; set; }
        public bool UseController { get; set; }
        /// <summary>0 (fit) until set.</summary>
        public int ResizeMode { get; private set; }

        public void SetResizeMode(int resizeMode) => ResizeMode = resizeMode;
    }
}

namespace Com.Google.Android.Exoplayer2.Upstream
{
    public class DataSpec : Java.Lang.Object { }

    public class DefaultHttpDataSourceFactory : Java.Lang.Object
    {
        /// <summary>
        /// The user agent is dropped here. The library sends it as the User-Agent header of every
        /// HTTP request.
        /// </summary>
        public DefaultHttpDataSourceFactory(string userAgent) { }
    }

    public class DefaultDataSourceFactory : Java.Lang.Object
    {
        public DefaultDataSourceFactory(Context context, Java.Lang.Object listener, DefaultHttpDataSourceFactory baseDataSourceFactory) { }
    }
}

namespace Com.Google.Android.Exoplayer2.Extractor
{
    public class DefaultExtractorsFactory : Java.Lang.Object { }
}

namespace Com.Google.Android.Exoplayer2.Extractor.Ts
{
    public class TsExtractor : Java.Lang.Object { }
}

namespace Com.Google.Android.Exoplayer2.Source
{
    public interface IMediaSource
    {
        global::Android.Net.Uri Uri { get; }
    }

    public interface IAdaptiveMediaSourceEventListener
    {
        void OnDownstreamFormatChanged(int p0, Format p1, int p2, Java.Lang.Object p3, long p4);
        void OnLoadCanceled(DataSpec p0, int p1, int p2, Format p3, int p4, Java.Lang.Object p5, long p6, long p7, long p8, long p9, long p10);
        void OnLoadCompleted(DataSpec p0, int p1, int p2, Format p3, int p4, Java.Lang.Object p5, long p6, long p7, long p8, long p9, long p10);
        void OnLoadError(DataSpec p0, int p1, int p2, Format p3, int p4, Java.Lang.Object p5, long p6, long p7, long p8, long p9, long p10, Java.IO.IOException p11, bool p12);
        void OnLoadStarted(DataSpec p0, int p1, int p2, Format p3, int p4, Java.Lang.Object p5, long p6, long p7, long p8);
        void OnUpstreamDiscarded(int p0, long p1, long p2);
    }

    public class ExtractorMediaSource : Java.Lang.Object, IMediaSource
    {
        public ExtractorMediaSource(global::Android.Net.Uri uri, DefaultDataSourceFactory dataSourceFactory, DefaultExtractorsFactory extractorsFactory, Handler eventHandler, Java.Lang.Object eventListener)
            => Uri = uri;

        public global::Android.Net.Uri Uri { get; }
    }
}

namespace Com.Google.Android.Exoplayer2.Source.Hls
{
    public class HlsMediaSource : Java.Lang.Object, IMediaSource
    {
        /// <summary>
        /// Only the manifest Uri is kept, so the listener's callbacks never run in this stub. The
        /// library calls them on the handler as segments load.
        /// </summary>
        public HlsMediaSource(global::Android.Net.Uri manifestUri, DefaultDataSourceFactory dataSourceFactory, Handler eventHandler, IAdaptiveMediaSourceEventListener eventListener)
            => Uri = manifestUri;

        public global::Android.Net.Uri Uri { get; }
    }
}
