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
