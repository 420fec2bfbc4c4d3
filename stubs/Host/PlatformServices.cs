// Stand-in for the Xamarin.Forms platform services that a phone's platform project provides:
// the main thread, the animation ticker, timers and a few device facts. Nothing is drawn.
namespace WarriorSmasher.Host
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    public class PlatformServices : IPlatformServices
    {
        readonly MainLoop loop;

        public PlatformServices(MainLoop loop)
        {
            this.loop = loop;
        }

        public bool IsInvokeRequired => !loop.IsLoopThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is fixed as Unspecified here, while a phone reports its own light or dark
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(action);

        public Ticker CreateTicker() => new LoopTicker(loop);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => loop.StartTimer(interval, callback);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        /// <summary>
        /// Every named size gives 14 here, whatever the size or element type, unlike a phone, where
        /// Small, Large and the others differ.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        /// <summary>
        /// Nothing is drawn, so views have no size of their own.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        public void OpenUriAction(Uri uri) => Console.WriteLine("open " + uri);

        public Color GetNamedColor(string name) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();

        /// <summary>
        /// Signals running animations about every 16 ms while any is running.
        /// </summary>
        class LoopTicker : Ticker
        {
            readonly MainLoop loop;
            int generation;

            public LoopTicker(MainLoop loop)
            {
                this.loop = loop;
            }

            protected override void EnableTimer()
            {
                int current = ++generation;
                loop.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (current != generation)
                        return false;
                    SendSignals();
                    return true;
                });
            }

            protected override void DisableTimer() => generation++;
        }
    }
}
