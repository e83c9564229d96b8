// Stand-in for Xamarin.Forms.Platform.Android: it does for these files what the real platform
// does. Forms.Init sets the platform services and registers the ExportRenderer handlers; the
// activity creates the registered renderers, lays the page out at the screen's size, passes the
// app's lifecycle on and disposes the renderers when it is destroyed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class AndroidSystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// This stub returns an empty dictionary. The real provider fills the Device.Styles
            /// keys from the Android theme.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class AndroidPlatformServices : IPlatformServices
        {
            public string RuntimePlatform => Device.Android;

            public bool IsInvokeRequired => !Handler.IsMainThread;

            public void BeginInvokeOnMainThread(Action action) => new Handler().Post(action);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            // Each tick is posted to the main thread, and the next one only while the callback
            // returns true.
            public void StartTimer(TimeSpan interval, Func<bool> callback)
                => new Handler().PostDelayed(() => { if (callback()) StartTimer(interval, callback); }, (long)interval.TotalMilliseconds);

            /// <summary>
            /// The value is fixed here. The real platform reports light or dark from the system's
            /// night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            /// <summary>
            /// Each member from here on throws NotSupportedException in this stub, where the real
            /// platform services implement it. Any Forms feature that relies on one (animations,
            /// named sizes, OpenUri, quitting) fails with that exception.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup, IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        readonly List<IVisualElementRenderer> _renderers = new List<IVisualElementRenderer>();
        Application _application;

        protected void LoadApplication(Application application)
        {
            _application = application;
            var content = new global::Android.Views.ViewGroup(this);
            foreach (var element in ((IElementController)application.MainPage).Descendants())
            {
                var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, this);
                if (renderer == null) continue;
                renderer.SetElement((VisualElement)element);
                _renderers.Add(renderer);
                content.AddView((global::Android.Views.View)renderer);
            }
            SetContentView(content);
            application.SendStart();
        }

        protected override void OnLayout(int width, int height) => _application.MainPage.Layout(new Rectangle(0, 0, width, height));

        protected override void OnPause() => _application.SendSleep();

        protected override void OnResume() => _application.SendResume();

        protected override void OnDestroy()
        {
            foreach (var renderer in _renderers)
                renderer.Dispose();
            _renderers.Clear();
        }
    }
}
