/*
 * Looks up stock for a product code that is either scanned with the camera or typed in, and shows
 * the matching server page in the Browser web view. The scan and manual lookups first run a
 * connectivity test. If the test fails, the browser is given the source from BrowserLocal instead.
 * After a scan, the platform service VerificaEstoque also receives the code.
 */
using System;
using System.Net.NetworkInformation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WelsaNia.Model;
using ZXing;
using ZXing.Net.Mobile.Forms;
using Newtonsoft.Json;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsEstq : ContentPage
    {
        public ConsEstq()
        {
            InitializeComponent();
        }

        async void Scan_Clicked(object sender, EventArgs e)
        {
            clsTesteHttp testeHttp = new clsTesteHttp();

            // An "ERRO" result stops here, so no scanner page is opened.
            if (testeHttp.TestaHttp() == "ERRO")
            {
                Browser.Source = testeHttp.BrowserLocal();
                return;
            }
            ZXingScannerPage scan = new ZXingScannerPage();
            await Navigation.PushAsync(scan); //segue para a tela do scanner

            string vCode = "";
            // The handler is attached after the scanner page is pushed. Each click builds a new
            // page with its own handler.
            scan.OnScanResult += (result) =>
            {
              // The camera stops at the first result, so the page is popped once.
              scan.IsScanning = false;
              // Popping the page and updating the controls are queued onto the main thread.
              Device.BeginInvokeOnMainThread(async () =>
              {
                  await Navigation.PopAsync();
                  mycode.Text = result.Text;
                  vCode = result.Text;
                  try
                  {
                      // The scanned text goes straight into the EAN query. Any exception from
                      // setting Source is swallowed, so VerificaEstoque still runs.
                      Browser.Source = App.Servidor + "/meldario/frmconsped.aspx?EAN=" + vCode;
                  }
                  catch
                  {
                  }
                  DependencyService.Get<IConfig>().VerificaEstoque(vCode);
              });
            };
        }

        void Btnconsultar_Clicked(object sender, EventArgs e)
        {
            clsTesteHttp testeHttp = new clsTesteHttp();

            if (testeHttp.TestaHttp() == "ERRO")
            {
                Browser.Source = testeHttp.BrowserLocal();
                return;
            }

            // This builds the same URL as the scan path, but from the typed text, and it does not
            // call VerificaEstoque.
            Browser.Source = App.Servidor + "/meldario/frmconsped.aspx?EAN=" + mycode.Text;

        }

        void ToolbarItem_Activated(object sender, EventArgs e)
        {
            // The menu page loads without the connectivity test.
            Browser.Source = App.Servidor + "/meldario/menuBase.aspx?TIPOUSER=BASE";
        }

        void Lista_Activated(object sender, EventArgs e)
        {
        }
    }

    /// <summary>
    /// All five properties are strings, so numeric values are held as text.
    /// </summary>
    public class ProductItem
    {
        public string codigo { get; set; }
        public string descricao { get; set; }
        public string qtd { get; set; }
        public string valor { get; set; }
        public string custo { get; set; }
    }

}
