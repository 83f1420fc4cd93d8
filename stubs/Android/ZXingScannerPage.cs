// Stand-in for the camera scanner of ZXing.Net.Mobile.Forms, which is not served here: in place of
// the camera, the page holds an entry named codigo where the code is typed and a button that reads it.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(ZXing.Result result);

    public class ZXingScannerPage : ContentPage
    {
        public event ScanResultDelegate OnScanResult;

        public Entry Codigo { get; } = new Entry { Placeholder = "CÓDIGO LIDO PELA CÂMERA" };
        public Button Ler { get; } = new Button { Text = "LER" };
        public bool IsScanning { get; set; } = true;

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null, View customOverlay = null)
        {
            Title = "Scanner";
            INameScope nomes = new NameScope();
            nomes.RegisterName("codigo", Codigo);
            NameScope.SetNameScope(this, nomes);
            // A camera that is stopped or reads nothing raises no result.
            Ler.Clicked += (s, e) =>
            {
                if (IsScanning && !string.IsNullOrEmpty(Codigo.Text))
                    OnScanResult?.Invoke(new ZXing.Result(Codigo.Text, null, null, BarcodeFormat.EAN_13));
            };
            Content = new StackLayout { Children = { Codigo, Ler } };
        }
    }
}

namespace ZXing.Mobile
{
    // Stand-in for the camera's scanning options; the typed code needs none of them.
    public class MobileBarcodeScanningOptions
    {
        public bool AutoRotate { get; set; }
        public bool UseNativeScanning { get; set; }
        public bool TryHarder { get; set; }
        public bool TryInverted { get; set; }
        public bool UseFrontCameraIfAvailable { get; set; }
    }
}
