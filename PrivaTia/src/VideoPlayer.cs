using System;
using Xamarin.Forms;

namespace PrivaTia
{
    public class VideoPlayer : View
    {
        public static readonly BindableProperty SourceUrlProperty = BindableProperty.Create(
                        propertyName: "SourceUrl",
                        returnType: typeof(string),
                        declaringType: typeof(VideoPlayer),
                        defaultValue: default(string));

        public string SourceUrl
        {
            get { return (string)GetValue(SourceUrlProperty); }
            set { SetValue(SourceUrlProperty, value); }
        }

        public event EventHandler Update;
        public event EventHandler ReloadPlayer;
        public event EventHandler UpdatePlayerRequest;

        public VideoPlayer()
        {
            // Returning true repeats the tick every second for as long as this view lives; the
            // timer holds the view weakly, so a discarded view is collected and its timer stops.
            var view = new WeakReference<VideoPlayer>(this);
            Device.StartTimer(TimeSpan.FromMilliseconds(1000), () => {
                if (!view.TryGetTarget(out var player)) return false;
                player.Update?.Invoke(player, EventArgs.Empty);
                return true;
            });
        }

        /// <summary>
        /// The bool travels as the sender, not this view.
        /// </summary>
        public void UpdatePlayer(bool IsPlaying) => UpdatePlayerRequest?.Invoke(IsPlaying, EventArgs.Empty);

        /// <summary>
        /// Sender is null; listeners must not rely on it.
        /// </summary>
        public void Reload() => ReloadPlayer?.Invoke(null, EventArgs.Empty);

    }
}
