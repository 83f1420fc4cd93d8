/*
 * Runs a branch-transfer collection screen by pointing an embedded Browser at server pages built
 * from the origin branch (filial), the destination branch (filialE), App.USER and a typed or
 * scanned barcode. The constructor and the origin field load the branch listing page. Leaving the
 * destination field formats it and calls the consult handler. That handler rejects an empty
 * destination, or one equal to the origin, by clearing the browser and hiding the code entry and
 * scan button. Scanning opens a camera page, then loads the collection page for the read code and
 * runs a platform stock check.
 */
using WelsaNia.Model;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColetaSaidas : ContentPage
    {

        public ColetaSaidas()
        {
            InitializeComponent();
            this.filial.Text = App.Filial; //RECEBE A FILIAL LOGADA

            clsTesteHttp testeHttp = new clsTesteHttp();

            // The origin field stays editable only when the logged branch is "999"; any other
            // branch is locked to its own code.
            if (this.filial.Text != "999")
            {
                this.filial.IsEnabled = false;
            }

            // When the connectivity check returns "ERRO", a local page is shown instead and no
            // server URL is built.
            if (testeHttp.TestaHttp() == "ERRO")
            {
                Browser.Source = testeHttp.BrowserLocal();
                return;
            }


            string html = (App.Servidor + "/loja/transfer/transflojas2.aspx?Filial=" + this.filial.Text + "&USER=" + App.USER);
            try
            {
                Browser.Source = html;
            }
            catch (Exception)
            {
            }

        }

        private void Btnconsultar_Clicked(object sender, System.EventArgs e)
        {
            // The typed code is taken and the field cleared before any validation, so a rejected
            // consult also discards the entry.
            string vCode = mycode.Text;
            mycode.Text = "";

            try
            {
                // Pads a branch code to three digits, e.g. "7" becomes "007" through
                // Convert.ToInt64 = 7 and "  7" from PadLeft. The leading "0" makes an empty field
                // parse as 0, giving "000". Non-numeric text throws, and the catch leaves it
                // unchanged. Codes longer than three digits, like "1234", stay as they are.
                filial.Text = Convert.ToInt64("0" + filial.Text.Trim()).ToString().PadLeft(3).Replace(" ", "0");
            }
            catch
            {
            }

            // With no destination, the page is blanked and the collection controls hidden, and
            // focus goes back to the destination field.
            if (string.IsNullOrEmpty(filialE.Text))
            {
                mycode.IsVisible = false;
                scan.IsVisible = false;
                this.Browser.Source = null;
                mycode.IsVisible = false;
                scan.IsVisible = false;
                filialE.Focus();
                return;
            }


            if (!string.IsNullOrEmpty(filialE.Text))
            {
                try
                {
                    filialE.Text = Convert.ToInt64("0" + filialE.Text.Trim()).ToString().PadLeft(3).Replace(" ", "0");
                }
                catch
                {
                }

                // The comparison runs after both codes are padded, so "7" and "007" count as the
                // same branch and are rejected.
                if (filialE.Text == filial.Text)
                {
                    DisplayAlert("ERRO", "Filial inválida!", "Fechar");
                    mycode.IsVisible = false;
                    scan.IsVisible = false;
                    string html0 = (null);
                    this.Browser.Source = html0;
                    mycode.IsVisible = false;
                    scan.IsVisible = false;
                    filialE.Focus();
                    return;
                }
            }

            // The origin code is sent as both FilialS and Filial. Only the barcode is escaped; the
            // branch codes and USER go in unescaped.
            string html = (App.Servidor + "/loja/transfer/transfercoleta2.aspx?EAN=" + Uri.EscapeDataString(vCode ?? "") + "&FilialS=" + filial.Text + "&Filial=" + filial.Text + "&FilialE=" + filialE.Text + "&USER=" + App.USER);
            try
            {

                this.Browser.Source = html;
                // The code entry and scan button appear only after a destination has passed both
                // checks and the collection page is loaded.
                mycode.IsVisible = true;
                scan.IsVisible = true;


            }
            catch (Exception)
            {

            }
        }



        private void ListaPrco_Clicked(object sender, System.EventArgs e)
        {
        }

        private async void Scan_Clicked(Object sender, System.EventArgs e)
        {
            clsTesteHttp testeHttp = new clsTesteHttp();
            if (testeHttp.TestaHttp() == "ERRO")
            {
                Browser.Source = testeHttp.BrowserLocal();
                return;
            }
            // The result handler is attached only after the scanner page has been pushed.
            var scan = new ZXingScannerPage();
            await Navigation.PushAsync(scan);
            string vCode = "";
            scan.OnScanResult += result =>
            {
                // The camera stops at the first result, so the page is popped once.
                scan.IsScanning = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PopAsync();
                    mycode.Text = result.Text; // só pra visualizar o codigo de barras....
                    vCode = result.Text;
                    // The field is cleared right after being set, so the scanned value survives
                    // only in vCode.
                    mycode.Text = "";
                    // The URL is built like the consult one, but the destination checks are not
                    // repeated; the current filial and filialE values are used as they stand.
                    string html = (App.Servidor + "/loja/transfer/transfercoleta2.aspx?EAN=" + Uri.EscapeDataString(vCode ?? "") + "&FilialS=" + filial.Text + "&Filial=" + filial.Text + "&FilialE=" + filialE.Text + "&USER=" + App.USER);
                    try
                    {
                        Browser.Source = html;
                    }
                    catch (Exception)
                    {
                    }

                    // The stock check goes through the platform's IConfig implementation and
                    // receives the raw scanned code.
                    DependencyService.Get<IConfig>().VerificaEstoque(vCode);

                });
            };
        }

        private void Filial_Unfocused(object sender, FocusEventArgs e)
        {

            // The alert does not stop the handler. An empty origin is then padded to "000" and the
            // listing reloads for it.
            if (string.IsNullOrEmpty(this.filial.Text))
            {
                DisplayAlert("Erro", "Digite uma filial válida", "Fechar");
            }
            //Formata codigo filial

            try
            {
                filial.Text = Convert.ToInt64("0" + filial.Text.Trim()).ToString().PadLeft(3).Replace(" ", "0");
            }
            catch
            {
            }


            string html = (App.Servidor + "/loja/transfer/transflojas2.aspx?Filial=" + this.filial.Text + "&USER=" + App.USER);
            try
            {
                Browser.Source = html;
            }
            catch (Exception)
            {
            }
        }

        private void filialE_Unfocused(object sender, FocusEventArgs e)
        {

            if (string.IsNullOrEmpty(this.filialE.Text)) //valida em branco....
            {
                string html = (null);
                this.Browser.Source = html;
                this.mycode.IsVisible = false;
                this.scan.IsVisible = false;
                this.mycode.IsVisible = false;
                this.scan.IsVisible = false;
                this.filialE.Focus();
                return;
            }

            if (!string.IsNullOrEmpty(this.filialE.Text)) //valida
            {
                //Formata codigo filial
                try
                {
                    filialE.Text = Convert.ToInt64("0" + filialE.Text.Trim()).ToString().PadLeft(3).Replace(" ", "0");
                }
                catch
                {
                }

                if (filialE.Text == filial.Text)
                {
                    DisplayAlert("ERRO", "Filial inválida!", "Fechar");
                    this.mycode.IsVisible = false;
                    this.scan.IsVisible = false;
                    string html0 = (null);
                    this.Browser.Source = html0;
                    this.mycode.IsVisible = false;
                    this.scan.IsVisible = false;
                    this.filialE.Focus();
                    return;
                }
            }
            else
            {
                this.mycode.IsVisible = false;
                this.scan.IsVisible = false;
            }
            // A valid destination triggers a consult directly. It repeats the padding and checks
            // and uses whatever is in the code field, which it then clears.
            Btnconsultar_Clicked(btnconsultar, e);
        }

        private void Voltar_Clicked(object sender, EventArgs e)
        {
            // Going back reloads the origin listing and hides the collection controls. The
            // destination value is kept.
            string html = (App.Servidor + "/loja/transfer/transflojas2.aspx?Filial=" + this.filial.Text + "&USER=" + App.USER);
            this.Browser.Source = html;
            mycode.IsVisible = false;
            scan.IsVisible = false;
        }
    }
}
