using System;
using Xamarin.Forms;

namespace PrivaTia
{
    public partial class App : Application
    {
        /// <summary>
        /// Sender is a boxed bool: true when the app goes to sleep, false when it resumes.
        /// </summary>
        public static event EventHandler IsSuspended;

        public App()
        {
            InitializeComponent();

            // The event is static: drop the handlers of an earlier App's page before this one's
            // page subscribes, so a relaunch neither keeps the old page nor reloads its player.
            IsSuspended = null;
            MainPage = new MainPage();
        }

        protected override void OnStart()
        {

        }

        protected override void OnSleep()
        {
            IsSuspended?.Invoke(true, EventArgs.Empty);
        }

        protected override void OnResume()
        {
            IsSuspended?.Invoke(false, EventArgs.Empty);
        }
    }
}
