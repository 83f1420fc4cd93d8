/*
 * Records the receipt of one product for a given incoming invoice and branch. A barcode is scanned
 * or typed into mycode, and BtnOK asks the IConfig service for that product on the invoice,
 * filling in its description, three quantities and three expiry dates. BtnGravar then validates
 * these values and sends them back. _CodigoEntrada and _Filial come from the constructor and go
 * with every service call, while _CodProd is set only by a successful lookup and controls whether
 * saving is allowed. Service calls are wrapped so a failure shows an alert instead of leaving the
 * page.
 */
using Newtonsoft.Json;
using WelsaNia.Model;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace WelsaNia
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ScannerRecebimento : ContentPage
	{
		private string _CodigoEntrada = "";
		private string _Filial = "";
		/// <summary>
		/// Empty until BtnOK finds a product, and a later lookup that finds nothing leaves the
		/// previous value in place.
		/// </summary>
		private string _CodProd = "";
        public  ScannerRecebimento(string CodigoNFEntrada, string Filial)
		{
            _CodigoEntrada = CodigoNFEntrada;
            _Filial = Filial;
            InitializeComponent ();
		}

        async void Scan_Clicked(object sender, EventArgs e)
        {
            // This checks App.Filial, not the _Filial given to the constructor, so scanning is
            // refused whenever App.Filial is empty.
            if (string.IsNullOrEmpty(App.Filial))
            {
                await DisplayAlert("ERRO", "Digite o número da Filial", "Fechar");
                return;
            }
            var scan = new ZXingScannerPage();
            await Navigation.PushAsync(scan);
            scan.OnScanResult += (result) =>
            {
                // The camera stops at the first result, so the page is popped once.
                scan.IsScanning = false;
                // OnScanResult is not raised on the UI thread, so popping the page and touching
                // the controls is marshalled to the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PopAsync();
                    mycode.Text = result.Text;

                    // Looks the scanned code up in the local database, clearing txtCodigo when
                    // there is no match and showing the record's COD when there is one.
                    using (var dd = new WelsaNia.AcessoDB())
                    {
                        if (string.IsNullOrEmpty(mycode.Text))
                        {
                            return;
                        }
                        var dados = dd.GetCadastro(mycode.Text);
                        if (dados == null)
                        {
                            txtCodigo.Text = "";
                            return;
                        }

                        txtCodigo.Text =  dados.COD;
                    }
                });

            };

          

        }
        private void GravarLocal_Clicked(object sender, EventArgs e)
        {

        }

        void Lista_Activated(System.Object sender, System.EventArgs e)
        {
        }

        void Mycode_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
        }

        void MyListView_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
        }

        void MyListView_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
        }

        async void BtnOK_Clicked(System.Object sender, System.EventArgs e)
        {
            IConfig Recebemimento = DependencyService.Get<IConfig>();
            string json;
            // The lookup uses mycode.Text as it stands, whether scanned or typed.
            try { json = Recebemimento.ListarProdutoScannerNF(_CodigoEntrada, _Filial, mycode.Text); }
            catch { await DisplayAlert("ERRO", "Servidor não localizado", "Cancelar"); return; }
            var List_Recebemimento = JsonConvert.DeserializeObject<System.Collections.Generic.List<ExpRecebimento>>(json);
            // Only the first returned record is used.
            if (List_Recebemimento.Count > 0)
            {
                _CodProd = List_Recebemimento[0].CodigoProduto;
                // txtCodigo gets a label prefix for display, while _CodProd keeps the bare code
                // that is sent on save.
                txtCodigo.Text = "Código do produto:" + List_Recebemimento[0].CodigoProduto;
                txtDescr.Text = List_Recebemimento[0].Descr;
                editQtd1.Text = List_Recebemimento[0].Qtd1;
                editQtd2.Text = List_Recebemimento[0].Qtd2;
                editQtd3.Text = List_Recebemimento[0].Qtd3;
                DtValAte1.Date = List_Recebemimento[0].DataValidade;
                // DtValAte1 is already set on the previous line. DtValAte2 and DtValAte3 are set
                // here.
                if (!string.IsNullOrEmpty(List_Recebemimento[0].DataValidade.ToString()))
                {
                    DtValAte1.Date = List_Recebemimento[0].DataValidade;
                    DtValAte2.Date = List_Recebemimento[0].DataValidade2;
                    DtValAte3.Date = List_Recebemimento[0].DataValidade3;
                }

                // The fields are checked from 3 down to 1, so the last Focus call wins and the
                // cursor lands on the first empty field; with Qtd1 filled and Qtd2 and Qtd3 empty,
                // editQtd3 takes focus and then editQtd2 keeps it.
                if (string.IsNullOrEmpty(editQtd3.Text))
                {
                    editQtd3.Focus();
                }
                if (string.IsNullOrEmpty(editQtd2.Text))
                {
                    editQtd2.Focus();
                }
                if (string.IsNullOrEmpty(editQtd1.Text))
                {
                    editQtd1.Focus();
                }
            }
            else
            {
                await DisplayAlert("Atualização", "Produto não localizado", "Fechar");
            }

        }

        /// <summary>
        /// Returns false after an alert when any quantity above zero has an invalid date. The "0"
        /// prefix makes blank text parse as zero ("" becomes "0", and "5" becomes "05", which is
        /// 5). Text that does not parse, such as "-3" turning into "0-3", throws and ends in the
        /// catch.
        /// </summary>
        async System.Threading.Tasks.Task<Boolean> VerificaDigitacaoScanner()
        {
            try
            {
                if (Convert.ToDecimal("0" + editQtd1.Text.Trim()) > 0 || Convert.ToDecimal("0" + editQtd2.Text.Trim()) > 0 || Convert.ToDecimal("0" + editQtd3.Text.Trim()) > 0)
                {
                    // && binds tighter than ||, so each date is checked only with its own
                    // quantity. DatePicker dates are at midnight and are compared against tomorrow
                    // at the current time, so tomorrow's date is rejected and the day after
                    // passes.
                    if (DtValAte1.Date <= DateTime.Now.AddDays(1) && Convert.ToDecimal("0" + editQtd1.Text.Trim()) > 0 ||
                        DtValAte2.Date <= DateTime.Now.AddDays(1) && Convert.ToDecimal("0" + editQtd2.Text.Trim()) > 0 ||
                        DtValAte3.Date <= DateTime.Now.AddDays(1) && Convert.ToDecimal("0" + editQtd3.Text.Trim()) > 0)
                    {
                        await DisplayAlert("Atualização", "Data inválida para o código.:" + _CodProd, "Fechar");
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                await DisplayAlert("Atualização", "Verifique os dados do produto:" + _CodProd, "Fechar");
                return false;
            }
            return true;
        }

        async void BtnGravar_Clicked(System.Object sender, System.EventArgs e)
        {
            IConfig Recebemimento = DependencyService.Get<IConfig>();
            if (!string.IsNullOrEmpty(_CodProd))
            {
                if (!await VerificaDigitacaoScanner()) return;

                // Without the server the page stays open with what was typed.
                try
                {
                    // Quantities are sent as raw text, and the dates are sent as
                    // DateTime.ToString() in the device culture.
                    Recebemimento.GravarProdutoNF(_CodigoEntrada, _Filial, _CodProd, editQtd1.Text, editQtd2.Text, editQtd3.Text, DtValAte1.Date.ToString(), DtValAte2.Date.ToString(), DtValAte3.Date.ToString(), mycode.Text);
                    await DisplayAlert("Atualização", "Produto " + _CodProd + " atualizado!", "Fechar");
                    // recarregar lista
                    var x = Recebemimento.ListarProdutosNF(_CodigoEntrada, _Filial);
                    // After a save, the list of the invoice's products on the other page is
                    // replaced with a fresh one from the service.
                    ListaProdutoRecebimento.listView.ItemsSource = JsonConvert.DeserializeObject<ObservableCollection<ExpRecebimento>>(x);  
                }
                catch
                {
                    await DisplayAlert("ERRO", "Servidor não localizado", "Cancelar");
                    return;
                }
            }
            else
            {
                await DisplayAlert("Atualização", "Produto não localizado nesta nota!", "Fechar");
            }


            // Both a successful save and the not-found alert close the page.
            await Navigation.PopAsync(true);
        }
    }
}
