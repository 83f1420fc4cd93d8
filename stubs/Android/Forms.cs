// Stand-in for Xamarin.Forms' Android platform start (Forms.Init): Xamarin.Forms runs with no
// renderer, on this thread, with the phone's locale pt-BR.
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(FormsAppCompatActivity activity, global::Android.OS.Bundle bundle)
        {
            var local = new CultureInfo("pt-BR");
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = local;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = local;
            // The app's own documents folder, where Android keeps its files (its SQLite among them).
            var documentos = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR") ?? Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? Path.GetTempPath(), ".welsania");
            Directory.CreateDirectory(documentos);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", documentos);
            Device.PlatformServices = new ServicosSemTela();
            Device.Info = new Aparelho();
            DependencyService.Register<ISystemResourcesProvider, RecursosDoSistema>();
        }

        class ServicosSemTela : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Runs the action at once on the calling thread, whereas Xamarin.Forms on Android
            /// posts it to the UI thread's queue.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public Ticker CreateTicker() => new Relogio();
            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using (var cliente = new HttpClient())
                    return new MemoryStream(await cliente.GetByteArrayAsync(uri));
            }

            /// <summary>
            /// Throws, whereas Xamarin.Forms on Android returns the app's isolated storage.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("sem armazenamento isolado");
            public void OpenUriAction(Uri uri) => Console.WriteLine("Abrir: " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                // The callback runs on a thread-pool thread rather than on the UI thread as on
                // Android. It repeats every interval until it returns false, which disposes the
                // timer.
                timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
            }

            public void QuitApplication() { }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(Math.Min(widthConstraint, 360), Math.Min(heightConstraint, 40)));
        }

        class Relogio : Ticker
        {
            Timer _timer;
            protected override void EnableTimer() => _timer = new Timer(_ => SendSignals(), null, 16, 16);
            protected override void DisableTimer() => _timer?.Dispose();
        }

        class Aparelho : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class RecursosDoSistema : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
