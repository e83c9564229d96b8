// Stand-in for Mono.Android: the Android and Java types that the Droid files call, with the
// lifecycle entry points and the main thread that the phone (stubs/Device) drives.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing) { }
    }
}

namespace Java.IO
{
    public class IOException : System.Exception { }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object { }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public class Handler : Java.Lang.Object
    {
        // Android's main thread: one thread runs what is posted, in turn, and what is posted
        // delayed once it falls due.
        static readonly BlockingCollection<Action> Messages = new BlockingCollection<Action>();
        static readonly PriorityQueue<Action, long> Delayed = new PriorityQueue<Action, long>();
        static readonly Thread MainThread = new Thread(Loop) { IsBackground = true };

        static Handler() => MainThread.Start();

        static void Loop()
        {
            while (true)
            {
                var wait = Delayed.TryPeek(out _, out var due) ? (int)Math.Max(0, due - Environment.TickCount64) : Timeout.Infinite;
                if (Messages.TryTake(out var message, wait)) message();
                else Delayed.Dequeue()();
            }
        }

        public static bool IsMainThread => Thread.CurrentThread == MainThread;

        public void Post(Action action) => Messages.Add(action);

        public void PostDelayed(Action action, long delayMillis)
        {
            var due = Environment.TickCount64 + delayMillis;
            Post(() => Delayed.Enqueue(action, due));
        }

        /// <summary>
        /// Posts the action and waits until the main thread has run it.
        /// </summary>
        public void Send(Action action)
        {
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { action(); } finally { done.Set(); } });
                done.Wait();
            }
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _text;

        Uri(string text) => _text = text;

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => _text;
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // The ids in Resource.Designer.cs are the app's own; no library's ids need updating here.
        public static void UpdateIdValues() { }
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Android.Content.Context context) { }

        public bool KeepScreenOn { get; set; }
    }

    public class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Android.Content.Context context) : base(context) { }

        public int ChildCount => _children.Count;

        public void AddView(View child) => _children.Add(child);

        public View GetChildAt(int index) => _children[index];
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
    }

    public class Application
    {
        public static Android.Content.Context Context { get; } = new Android.Content.Context();
    }

    /// <summary>
    /// The phone calls the Perform methods in Android's order; the layout pass gives the content
    /// the screen's size.
    /// </summary>
    public class Activity : Android.Content.Context
    {
        public Android.Views.View ContentView { get; private set; }

        public void SetContentView(Android.Views.View view) => ContentView = view;

        public void PerformCreate(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformLayout(int width, int height) => OnLayout(width, height);
        public void PerformPause() => OnPause();
        public void PerformResume() => OnResume();
        public void PerformDestroy() => OnDestroy();

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnLayout(int width, int height) { }
        protected virtual void OnPause() { }
        protected virtual void OnResume() { }
        protected virtual void OnDestroy() { }
    }
}
