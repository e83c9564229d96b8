// Stand-in for the phone: it does Android's part and no more. It starts the app's launcher
// activity on a portrait screen, drives its lifecycle on the main thread, shows what the screen
// shows, and takes what a phone's user and network do as typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.UI;
using Xamarin.Forms;

namespace AndroidPhone
{
    public class Phone
    {
        static readonly string[] States = { "", "idle", "buffering", "ready", "ended" };
        static readonly string[] ResizeModes = { "fit", "fixed-width", "fixed-height", "fill", "zoom" };

        readonly Handler _main = new Handler();
        readonly TextWriter _screen;
        string _spinnerShown;
        bool _paused;

        public Phone(TextWriter screen) => _screen = screen;

        public Activity Activity { get; private set; }
        public SimpleExoPlayerView PlayerView { get; private set; }
        public SimpleExoPlayer Player => (SimpleExoPlayer)PlayerView.Player;
        public ActivityIndicator Spinner { get; private set; }

        /// <summary>
        /// Starts the app's launcher activity on a portrait screen, as Android does from its
        /// manifest.
        /// </summary>
        public void Launch()
        {
            var launcher = Assembly.Load("PrivaTia.Droid").GetTypes()
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            _main.Send(() =>
            {
                Activity = (Activity)Activator.CreateInstance(launcher);
                Activity.PerformCreate(null);
                Activity.PerformLayout(360, 640);
                PlayerView = Find<SimpleExoPlayerView>(Activity.ContentView);
                Spinner = ((IElementController)Xamarin.Forms.Application.Current.MainPage).Descendants().OfType<ActivityIndicator>().Single();
                // The screen is drawn after the change, once the main thread is free.
                Spinner.PropertyChanged += (s, e) => _main.Post(() => { if (DescribeSpinner() != _spinnerShown) ShowSpinner(); });
                Show();
            });
        }

        /// <summary>
        /// Runs one typed command; false once the user has backed out of the app.
        /// </summary>
        public bool Run(string command)
        {
            var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case "size" when words.Length == 3 && int.TryParse(words[1], out var width) && int.TryParse(words[2], out var height):
                    _main.Send(() => Activity.PerformLayout(width, height));
                    return true;
                case "pause":
                    _main.Send(() => { if (!_paused) Activity.PerformPause(); _paused = true; });
                    return true;
                case "resume":
                    _main.Send(() => { if (_paused) Activity.PerformResume(); _paused = false; });
                    return true;
                case "ready":
                case "buffering":
                    _main.Send(() => Player.OnStream(words[0] == "ready"));
                    return true;
                case "show":
                    _main.Send(Show);
                    return true;
                case "quit":
                    _main.Send(() => { Activity.PerformDestroy(); ShowPlayer(); });
                    return false;
                default:
                    _screen.WriteLine("commands: size W H, pause, resume, ready, buffering, show, quit");
                    return true;
            }
        }

        static T Find<T>(Android.Views.View view) where T : Android.Views.View
        {
            if (view is T found) return found;
            var group = view as Android.Views.ViewGroup;
            for (var i = 0; i < (group?.ChildCount ?? 0); i++)
                if ((found = Find<T>(group.GetChildAt(i))) != null) return found;
            return null;
        }

        void Show()
        {
            ShowPlayer();
            ShowSpinner();
        }

        void ShowPlayer() => _screen.WriteLine(
            $"player: {Player.Source?.GetType().Name} {Player.Source?.Uri}, prepared {Player.PreparedCount} times, " +
            $"play when ready {Player.PlayWhenReady}, repeat mode {Player.RepeatMode}, controller {PlayerView.UseController}, " +
            $"screen kept on {PlayerView.KeepScreenOn}, resize mode {ResizeModes[PlayerView.ResizeMode]}, " +
            $"state {States[Player.PlaybackState]}, released {Player.Released}");

        string DescribeSpinner() => $"spinner: {(Spinner.IsVisible ? "shown" : "hidden")}, {(Spinner.IsRunning ? "running" : "stopped")}";

        void ShowSpinner() => _screen.WriteLine(_spinnerShown = DescribeSpinner());
    }
}
