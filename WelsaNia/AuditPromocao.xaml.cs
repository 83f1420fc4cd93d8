/*
 * Loads a server-side audit page into the Browser web view for one product code, typed by hand or
 * read with the camera scanner. Both handlers first check the server through clsTesteHttp, then
 * build the same query URL from the code and App.USER, escaping each value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelsaNia.Model;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace WelsaNia
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AuditPromocao : ContentPage
	{
        /// <summary>
        /// Starts as the bare page address; the query button overwrites it with the full URL.
        /// </summary>
        string vBrowser = App.Servidor + "/app/vda2/AuditPromocao.aspx";


        public AuditPromocao ()
		{
			InitializeComponent ();
		}

        void Btnconsultar_Clicked(object sender, EventArgs e)
        {
            clsTesteHttp _TesteHttp = new clsTesteHttp();
            try
            {
                // A result of "ERRO" means the server was not reached, so the alert is shown and
                // no page is loaded.
                if (_TesteHttp.TestaHttp() == "ERRO")
                {
                    DisplayAlert("ERRO", "Servidor não localizado", "Cancelar");
                    return;
                }
                vBrowser = App.Servidor + "/app/vda2/AuditPromocao.aspx?" + "EAN=" + Uri.EscapeDataString(mycode.Text ?? "") + "&USER=" + Uri.EscapeDataString(App.USER ?? "");
                Browser.Source = vBrowser;
            }
            catch
            {

            }
        }

        private async void Scan_Clicked(object sender, EventArgs e)
        {
            

            clsTesteHttp  _TesteHttp = new clsTesteHttp();
            if (_TesteHttp.TestaHttp() == "ERRO")
            {
                // Unlike the query button, an unreachable server here shows the local page from
                // BrowserLocal instead of an alert.
                Browser.Source = _TesteHttp.BrowserLocal();
                return;
            }

            //configurando leitura de código de barras
            var scan = new ZXingScannerPage();
            await Navigation.PushAsync(scan);
            scan.OnScanResult +=(result) =>
            {
                // The camera stops at the first result, so the page is popped once.
                scan.IsScanning = false;
                // Popping the page and changing the entry and web view touch the UI, so they run
                // on the main thread.
                Device.BeginInvokeOnMainThread ( async () => {
                    // Pop the page and show the result
                    await Navigation.PopAsync();

                    mycode.Text = result.Text;
                    //buscar os dados do código

                    string vLink = App.Servidor + "/app/vda2/AuditPromocao.aspx?" + "EAN=" + Uri.EscapeDataString(mycode.Text ?? "") + "&USER=" + Uri.EscapeDataString(App.USER ?? "");
                    try
                    {
                        Browser.Source = vLink;
                    }
                    catch
                    {

                    }
                });
            };

        }
    }
}
