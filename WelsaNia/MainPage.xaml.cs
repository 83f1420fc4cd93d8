/*
 * Runs the product-exchange entry screen for one branch. A barcode comes from the camera scanner
 * or is typed in, is looked up in the offline product table through AcessoDB, and fills the
 * description and code fields. The entry is then saved one of two ways: sent to the remote service
 * through IConfig.Gravar with local copies kept, or stored only as a local Trocas row. Export
 * later sends the branch's Trocas rows through the same Gravar call and deletes them only after
 * every send returns "OK". All handlers share the page fields mycode, txtCodigo, lbRetorno and
 * txtQtd as working state, and use App.Filial as the branch key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace WelsaNia
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
            // App.Filial holds the branch number. It is read only when the page is built, so later
            // changes do not update this label.
            lbFilial.Text = "Filial número: " + App.Filial;
        }

        /// <summary>
        /// Builds the scanner options and refuses to scan without a branch number. Otherwise it
        /// shows the scanner page and fills the fields from the first result.
        /// </summary>
        private async void Scan_Clicked(object sender, EventArgs e)
        {
            MobileBarcodeScanningOptions options = new MobileBarcodeScanningOptions();
            options.AutoRotate = true;
            options.UseNativeScanning = true;
            options.TryHarder = true;
            options.TryInverted = true;
            options.UseFrontCameraIfAvailable = true;

            ZXingScannerPage scan = new ZXingScannerPage(options, null);

            // The branch check comes after the scanner page is built but before it is pushed, so
            // no camera page appears without a branch.
            if (string.IsNullOrEmpty(App.Filial))
            {
                await DisplayAlert("ERRO", "Digite o número da Filial", "Fechar");
                return;
            }

            await Navigation.PushAsync(scan);

            // The handler is attached after PushAsync, so the scanner page is already showing.
            scan.OnScanResult += (result) =>
            {
                // The camera stops at the first result, so the page is popped once.
                scan.IsScanning = false;
                // Navigation and field updates from the scan callback are run on the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The scanner page is popped before the fields are filled, so the result is
                    // shown on this page.
                    await Navigation.PopAsync();
                    mycode.Text = result.Text;

                    using (AcessoDB dados = new AcessoDB())
                    {
                        // An empty scan result leaves every field as it was.
                        if (string.IsNullOrEmpty(mycode.Text))
                        {
                            return;
                        }

                        // The scanned text is looked up as an EAN in the offline table. A miss
                        // clears description, code and quantity so values from an earlier product
                        // do not stay next to the new barcode.
                        CadastroProduto cadastro = dados.GetCadastro(mycode.Text);
                        if (cadastro == null)
                        {
                            await DisplayAlert("Trocas", "Produto não localizado, atualize a lista offline", "Fechar");
                            lbRetorno.Text = "";
                            txtCodigo.Text = "";
                            txtQtd.Text = "";
                            return;
                        }

                        lbRetorno.Text = cadastro.Descricao;
                        txtCodigo.Text = cadastro.COD;
                    }
                });
            };
        }

        /// <summary>
        /// Sends the entry to the remote service first, and writes local Produtos and
        /// CadastroProduto rows only when the service answers "OK".
        /// </summary>
        private async void Gravar_Clicked(object sender, EventArgs e)
        {
            // Only the quantity is checked here: it must parse as a double in the current culture.
            // The barcode and code fields may still be empty.
            if (!double.TryParse(txtQtd.Text, out _))
            {
                await DisplayAlert("Gravar trocas", "Digite a quantidade!", "Fechar");
                return;
            }

            // The page is disabled while the send runs and is re-enabled on both outcomes at the
            // end.
            IsEnabled = false;

            // The last argument 0 fills the position where export passes the local Trocas Id.
            // Calling .Result waits for the task synchronously.
            if (DependencyService.Get<IConfig>().Gravar(mycode.Text, lbRetorno.Text, txtCodigo.Text, txtQtd.Text, App.Filial, 0).Result == "OK")
            {
                await DisplayAlert("Gravar trocas", "Produto incluído com sucesso!", "Fechar");

                // The same field values go into both rows, dated today with the time part dropped.
                // For example, "2,5" becomes 2.5 where comma is the decimal separator.
                Produtos produto = new Produtos
                {
                    COD = txtCodigo.Text,
                    Descricao = lbRetorno.Text,
                    EAN = mycode.Text,
                    Filial = App.Filial,
                    QTD = Convert.ToDouble(txtQtd.Text),
                    Data = DateTime.Now.Date
                };

                CadastroProduto cadastro = new CadastroProduto
                {
                    COD = txtCodigo.Text,
                    Descricao = lbRetorno.Text,
                    EAN = mycode.Text,
                    Filial = App.Filial,
                    QTD = Convert.ToDouble(txtQtd.Text),
                    Data = DateTime.Now.Date
                };

                using (AcessoDB dados = new AcessoDB())
                {
                    dados.InserirProduto(produto);
                    dados.InserirCadastro(cadastro);
                }

                using (AcessoDB dados = new AcessoDB())
                {
                    dados.GetCadastro(cadastro.EAN);
                    dados.InserirCadastro(cadastro);
                }

                // Clearing all four fields readies the page for the next product.
                txtCodigo.Text = "";
                txtQtd.Text = "";
                lbRetorno.Text = "";
                mycode.Text = "";
            }
            else
            {
                await DisplayAlert("Gravar trocas", "Falha na gravação!!", "Fechar");
            }

            IsEnabled = true;
        }

        /// <summary>
        /// Stores the entry only in the local Trocas table, where Exportar_Activated later picks it
        /// up for sending.
        /// </summary>
        private async void GravarLocal_Clicked(object sender, EventArgs e)
        {
            // Barcode and quantity are required. Code and description can still be empty if no
            // lookup succeeded.
            if (string.IsNullOrEmpty(mycode.Text) || string.IsNullOrEmpty(txtQtd.Text))
            {
                await DisplayAlert("Gravar trocas", "Preencha os dados corretamente!", "Fechar");
                return;
            }

            if (!double.TryParse(txtQtd.Text, out _))
            {
                await DisplayAlert("Gravar trocas", "Digite a quantidade!", "Fechar");
                txtQtd.Focus();
                return;
            }

            Produtos produto = new Produtos();
            produto.COD = txtCodigo.Text;
            produto.Descricao = lbRetorno.Text;
            produto.EAN = mycode.Text;
            produto.Filial = App.Filial;
            produto.QTD = Convert.ToDouble(txtQtd.Text);
            produto.Data = DateTime.Now.Date;

            CadastroProduto cadastro = new CadastroProduto();
            cadastro.COD = txtCodigo.Text;
            cadastro.Descricao = lbRetorno.Text;
            cadastro.EAN = mycode.Text;
            cadastro.Filial = App.Filial;
            cadastro.QTD = Convert.ToDouble(txtQtd.Text);
            cadastro.Data = DateTime.Now.Date;

            Trocas troca = new Trocas
            {
                COD = txtCodigo.Text,
                Descricao = lbRetorno.Text,
                EAN = mycode.Text,
                Filial = App.Filial,
                QTD = Convert.ToDouble(txtQtd.Text),
                Data = DateTime.Now.Date
            };

            // If the insert fails, the error is shown and the method returns with the fields kept,
            // so the user can try again.
            try
            {
                using (AcessoDB dados = new AcessoDB())
                {
                    dados.InserirTrocas(troca);
                }
                await DisplayAlert("Gravar trocas", "Produto incluído com sucesso!", "Fechar");
            }
            catch
            {
                await DisplayAlert("Gravar trocas", "Falha na gravação!!", "Fechar");
                IsEnabled = true;
                return;
            }

            txtCodigo.Text = "";
            txtQtd.Text = "";
            lbRetorno.Text = "";
            mycode.Text = "";
            IsEnabled = true;
        }

        private void ToolbarItem_Activated(object sender, EventArgs e)
        {
        }

        private async void Lista_Activated(object sender, EventArgs e)
        {
            // Opens the page for the stored exchanges.
            await Navigation.PushAsync(new ListaTrocas());
        }

        private async void Importa_Activated(object sender, EventArgs e)
        {
            // With two buttons, DisplayAlert returns true for the first one ("Continuar"), so the
            // import page opens only on confirmation.
            if (!await DisplayAlert("Importação do cadastro", "Processo demorado!", "Continuar", "Cancelar"))
            {
                return;
            }
            await Navigation.PushAsync(new ImportarProdutos());
        }

        private async void Exportar_Activated(object sender, EventArgs e)
        {
            // A "Não" answer leaves both the remote side and the local data untouched.
            if (!await DisplayAlert("Exportar trocas", "Exportar para o gerencial e apagar dados do celular?", "Sim", "Não"))
            {
                return;
            }

            using (AcessoDB dados = new AcessoDB())
            {
                IConfig config = DependencyService.Get<IConfig>();
                // Only exchanges whose branch equals App.Filial are sent and later deleted.
                List<Trocas> vLoop = dados.GetTrocasFilial(App.Filial);

                for (int i = 0; i <= vLoop.Count - 1; i++)
                {
                    // Each record is sent with "0" put before COD, a space after Descricao, and
                    // its local Id. A failed send stops the export before anything is deleted.
                    if (await config.Gravar(vLoop[i].EAN, vLoop[i].Descricao + " ", "0" + vLoop[i].COD, vLoop[i].QTD.ToString(), vLoop[i].Filial, vLoop[i].Id) != "OK")
                    {
                        await DisplayAlert("Exportar trocas", "Falha na exportação!", "Fechar");
                        return;
                    }
                    // After each successful send, the status label shows the product just sent.
                    txtExportar.Text = await mensagem("Exportando:" + vLoop[i].Descricao);
                }

                txtExportar.Text = await mensagem("Exportação finalizada");

                // The loop only ends once every record was sent, so the branch's exchanges can
                // all be deleted.
                dados.DeletaTrocasAllFilial(App.Filial);
                await DisplayAlert("Exportar trocas", "Exportação concluída e base local apagada", "Fechar");
            }
        }

        /// <summary>
        /// Awaits an empty Task.Run and returns msg unchanged, so each status update in the export
        /// loop passes through an await before the label is set.
        /// </summary>
        private async Task<string> mensagem(string msg)
        {
            await Task.Run(() => { });
            return msg;
        }

        private async void Consutar_Activated(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ConsEstq());
        }

        private async void Venda_Activated(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new VendaOn());
        }

        private void TxtCodigo_Unfocused(object sender, FocusEventArgs e)
        {
        }

        private void Mycode_Unfocused(object sender, FocusEventArgs e)
        {
            // Leaving the barcode field runs the same lookup as a scan, for codes typed by hand.
            ScannerManual();
        }

        /// <summary>
        /// Looks up the typed barcode in the offline table and fills description and code. On a
        /// miss it clears the fields, the same way the scan handler does.
        /// </summary>
        public void ScannerManual()
        {
            using (AcessoDB dados = new AcessoDB())
            {
                if (string.IsNullOrEmpty(mycode.Text))
                {
                    return;
                }

                CadastroProduto cadastro = dados.GetCadastro(mycode.Text);
                if (cadastro == null)
                {
                    // The alert is not awaited, so the fields are cleared while it is still on
                    // screen.
                    DisplayAlert("Trocas", "Produto não localizado, atualize a lista offline", "Fechar");
                    lbRetorno.Text = "";
                    txtCodigo.Text = "";
                    txtQtd.Text = "";
                    return;
                }

                // Double spaces are collapsed in one pass only. For example, four spaces between
                // words become two.
                lbRetorno.Text = cadastro.Descricao.Replace("  ", " ");
                // Focus moves to the quantity, the next field to fill.
                txtQtd.Focus();
                txtCodigo.Text = cadastro.COD;
            }
        }

        private void TxtCodigo_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void TxtQtd_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each of #, + and * becomes a comma, so "1#5" turns into "1,5". Setting Text can run
            // this handler again, but that pass finds nothing left to replace.
            txtQtd.Text = txtQtd.Text.Replace("#", ",").Replace("+", ",").Replace("*", ",");
        }
    }
}
