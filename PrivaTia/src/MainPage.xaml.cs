/*
 * Hosts the video player, shows a loading spinner while it is not playing, and reloads it when the
 * app resumes.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace PrivaTia
{
    [DesignTimeVisible(true)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();

            // The sender carries the playing flag, so the spinner shows and spins only while it is
            // false.
            videoPlayer.UpdatePlayerRequest += (s, e) => { loading.IsVisible = loading.IsRunning = !(bool)s; };

            App.IsSuspended += (s, e) =>
            {
                if (!(bool)s) videoPlayer.Reload();
            };
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            Events.OrientationChanged(this);
        }


    }
}
