/*
 * Shows a store price-change web page in an embedded browser, passing the typed or scanned EAN and
 * the current user as query parameters. A server check runs first when consulting or scanning. On
 * the scan path a camera page opens, and its result handler closes that page, fills the code field
 * and reloads the browser.
 */
using WelsaNia.Model;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlterarPreco : ContentPage
    {
        string vBrowser = App.ServidorLoja + "/lojaprecos/vda2/admPreco.aspx?USER=" + WelsaNia.App.USER;
        public AlterarPreco()
        {
            InitializeComponent();
            // The URL is built after InitializeComponent so that mycode exists; an empty field
            // gives "EAN=" in the URL.
            vBrowser = App.ServidorLoja + "/lojaprecos/vda2/admPreco.aspx?EAN=" + CodificaEan(mycode.Text) + "&USER=" + WelsaNia.App.USER;
            Browser.Source = vBrowser;
        }

        private static string CodificaEan(string ean)
        {
            // Escapes characters that would break the query, so "12 3&4" becomes "12%203%264";
            // null becomes an empty string.
            return Uri.EscapeDataString(ean ?? string.Empty);
        }

        private void Btnconsultar_Clicked(object sender, EventArgs e)
        {
            clsTesteHttp testahttp = new clsTesteHttp();
            try
            {
                if (testahttp.TestaHttp() == "ERRO")
                {
                    // The alert is not awaited, so the method returns while the message is still
                    // on screen.
                    DisplayAlert("ERRO", "Servidor não localizado", "Cancelar");
                    return;
                }
                vBrowser = App.ServidorLoja + "/lojaprecos/vda2/admPreco.aspx?EAN=" + CodificaEan(mycode.Text) + "&USER=" + WelsaNia.App.USER;
                Browser.Source = vBrowser;
            }
            catch
            {
            }
        }

        private async void Scan_Clicked(object sender, EventArgs e)
        {
            clsTesteHttp testahttp = new clsTesteHttp();
            if (testahttp.TestaHttp() == "ERRO")
            {
                // When the server can't be reached, a local page is shown and the scanner is not
                // opened.
                Browser.Source = testahttp.BrowserLocal();
                return;
            }

            var scan = new ZXingScannerPage();
            await Navigation.PushAsync(scan);

            scan.OnScanResult += (result) =>
            {
                // The camera stops at the first result, so the page is popped once.
                scan.IsScanning = false;
                // The scanner page is closed before the field and browser change, and this work is
                // posted to the UI thread because it touches navigation and controls.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PopAsync();

                    mycode.Text = result.Text;
                    string vUrl = App.ServidorLoja + "/lojaprecos/vda2/admPreco.aspx?EAN=" + CodificaEan(mycode.Text) + "&USER=" + WelsaNia.App.USER;
                    try
                    {
                        Browser.Source = vUrl;
                    }
                    catch
                    {
                    }
                });
            };
        }

        private void ListaPrco_Clicked(object sender, EventArgs e)
        {
        }
    }
}
