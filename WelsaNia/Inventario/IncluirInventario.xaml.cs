/*
 * A Xamarin.Forms page for counting stock in an inventory. It shows an inventory number and the
 * branch, asks for an area, and loads server pages into the embedded web view, with inventory
 * number, barcode, branch and area passed as query parameters. The scanner and consult buttons
 * first check clsTesteHttp's answer, then require an area. Scanning pushes a ZXing page and, on a
 * result, returns and loads the count page. Listing loads the listing page, and leaving the area
 * picker resets the view to a blank page.
 */
using System;
using System.Xml.Serialization;
using WelsaNia.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Net.Http.Headers;
using ZXing.Net.Mobile.Forms;

namespace WelsaNia.Inventario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncluirInventario : ContentPage
    {
        public IncluirInventario(String NInvent)
        {
            InitializeComponent();
            // The branch comes from the static DigacaoInventario.VFil, so it must be set before
            // this page is built.
            filial.Text = DigacaoInventario.VFil;

            if (string.IsNullOrEmpty(NInvent))
            {
                // With no number passed, a new one is made from the clock as ten digits: two each
                // for year, month, day, hour and minute, so pages created in the same minute get
                // the same number.
                NumInventario.Text = DateTime.Now.ToString("yyMMddHHmm");
            }
            else
            {
                NumInventario.Text = NInvent;
            }
        }

        private void Btnconsultar_Clicked()
        {
  
        }

        void Btnconsultar_Clicked(object sender, System.EventArgs e)
        {

        }

        async void BtnScanner_Clicked(object sender, System.EventArgs e)
        {
            clsTesteHttp clsTeste = new clsTesteHttp();
            if (clsTeste.TestaHttp() == "ERRO")
            {
                // When the check answers "ERRO", the web view shows the local page instead of
                // opening the camera.
                Browser.Source = clsTeste.BrowserLocal();
                return;
            }
            // Every URL carries the area, so the user is sent back to the picker until one is
            // chosen.
            if (PkArea.SelectedItem == null)
            {
                PkArea.Focus();
                return;
            }
            var scan = new ZXingScannerPage();
            await Navigation.PushAsync(scan);
            string vCode = "";
            scan.OnScanResult += (result) =>
            {
                // The camera stops at the first result, so the page is popped once.
                scan.IsScanning = false;
                // The scan callback may run off the UI thread, so popping and updating controls
                // are marshalled onto the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PopAsync();
                    mycode.Text = result.Text;
                    vCode = result.Text;
                    string lhttp = App.Servidor + "/estoque/inventario/contagem.aspx?InvID=" + NumInventario.Text + "&EAN=" + vCode + "&Loja=" + filial.Text + "&AREA=" + PkArea.SelectedItem;
                    try
                    {
                        Browser.Source = lhttp;
                    }
                    catch
                    {

                    }
                    
                });
            };

          
        }
        void Btnconsultar_Clicked_2(object sender, System.EventArgs e)
        {
            clsTesteHttp clsTeste = new clsTesteHttp();

            try {
                if (clsTeste.TestaHttp() == "ERRO")
                {
                    // Unlike the scanner, a failed check here shows an alert rather than the local
                    // page.
                    DisplayAlert("ERRO", "Servidor não localizado", "Cancelar");
                    return;
                }
                if (PkArea.SelectedItem == null)
                {
                    PkArea.Focus();
                    return;
                }
                // Uses whatever is in mycode, either typed by hand or left by the last scan.
                string lhttp = App.Servidor + "/estoque/inventario/contagem.aspx?InvID=" + NumInventario.Text + "&EAN=" + mycode.Text + "&Loja=" + filial.Text + "&AREA=" + PkArea.SelectedItem;
                Browser.Source = lhttp;
                return;
            }
            catch
            {

            }
        }
        void ToolbarItem_Clicked(object sender, System.EventArgs e)
        {

        }
        void Listar_Clicked(object sender, System.EventArgs e)
        {
            if (PkArea.SelectedItem == null)
            {
                PkArea.Focus();
                return;
            }
            string lhttp = App.Servidor + "/estoque/inventario/listagem.aspx?InvID=" + NumInventario.Text + "&EAN=" + mycode.Text + "&Loja=" + filial.Text + "&AREA=" + PkArea.SelectedItem;
            Browser.Source = lhttp;
            return;
        }

        private void PkArea_Unfocused(object sender, FocusEventArgs e)
        {
            Browser.Source = App.Servidor + "/estoque/blank.aspx";
        }
        void Importar_Clicked(object sender, System.EventArgs e)
        {

        }
    }
}
