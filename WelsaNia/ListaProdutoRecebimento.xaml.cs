/*
 * Shows the products of one invoice for one store and lets the user enter up to three quantities,
 * each with its own validity date, then save them. The constructor gets the product list as JSON
 * from the IConfig dependency service and deserializes it twice. One copy is bound to the list
 * view and edited; the other keeps the values as loaded. Saving checks each row in order with
 * VerificaDigitacao and sends a row through GravarProdutoNF only when it differs from the loaded
 * copy. Scanning first stores this page's list view in a static field, then opens the scanner
 * page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using WelsaNia.Model;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaProdutoRecebimento : ContentPage
    {
        public ObservableCollection<string> Items { get; set; }
        string _CodigoNota = "";
        string _Loja = "";
        Entry DtValAte1 = new Entry();
        ObservableCollection<ExpRecebimento> Lista;
        public static ListView listView;
        /// <summary>
        /// Holds the values as loaded. It is matched to Lista by index, so both lists must keep the
        /// same order and count.
        /// </summary>
        private ObservableCollection<ExpRecebimento> Lista2;
        private ObservableCollection<ExpRecebimento> vs;

        public ListaProdutoRecebimento(string CodigoNota, string Loja)
        {
            InitializeComponent();

            var service = DependencyService.Get<IConfig>();

            _CodigoNota = CodigoNota;
            _Loja = Loja;

            string json = "";
            try
            {

                json = service.ListarProdutosNF(CodigoNota, Loja);
            }
            catch
            {
                // When loading fails the page says so and Lista stays empty, so a later save has
                // nothing to send.
                Lista = new ObservableCollection<ExpRecebimento>();
                DisplayAlert("Atualização", "Falha ao carregar os produtos da nota!", "Fechar");
                return;
            }

            // Removing " 00:00:00" from the JSON drops a midnight time part from the date strings.
            // Each list is deserialized separately, so its items are distinct objects and edits to
            // Lista leave Lista2 unchanged.
            Lista = JsonConvert.DeserializeObject<ObservableCollection<ExpRecebimento>>(json.Replace(" 00:00:00", ""));
            Lista2 = JsonConvert.DeserializeObject<ObservableCollection<ExpRecebimento>>(json.Replace(" 00:00:00", ""));

            try
            {
                // An empty Lista makes index 0 throw. The empty catch then leaves the label with
                // its XAML text.
                lbNota.Text = "Nota Fiscal:" + Lista[0].Nota;
            }
            catch { }

            MyListView.ItemsSource = Lista;




        }
        void MyListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            ExpRecebimento item = (ExpRecebimento)e.SelectedItem;
        }
        void MyListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            BackgroundColor = System.Drawing.Color.White;
        }
        async void Scan_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(App.Filial))
            {
                await DisplayAlert("ERRO", "Digite o número da Filial", "Fechar");
                return;
            }

            // This is set before the scanner page is pushed, so that page can reach this page's
            // list view through the static field.
            listView = MyListView;
            await Navigation.PushAsync(new ScannerRecebimento(_CodigoNota, _Loja), true);
        }

        private async Task<bool> VerificaDigitacao(int x)
        {
            try
            {
                // Putting "0" in front lets an empty quantity parse as 0: "" becomes "0", and "5"
                // becomes "05", which is 5. A value such as "-3" becomes "0-3", which fails to
                // parse, and so does a null quantity through Trim. Both cases fall to the catch.
                if (Convert.ToDecimal("0" + Lista[x].Qtd1.Trim()) > 0 || Convert.ToDecimal("0" + Lista[x].Qtd2.Trim()) > 0 || Convert.ToDecimal("0" + Lista[x].Qtd3.Trim()) > 0)
                {
                    // A slot with a positive quantity needs a validity date later than now plus
                    // one day. At 10:00 on day D, a date of D+1 (midnight) is at or before D+1
                    // 10:00 and is rejected. D+2 passes.
                    if ((Lista[x].DataValidade <= DateTime.Now.AddDays(1) && Convert.ToDecimal("0" + Lista[x].Qtd1.Trim()) > 0) ||
                            (Lista[x].DataValidade2 <= DateTime.Now.AddDays(1) && Convert.ToDecimal("0" + Lista[x].Qtd2.Trim()) > 0) ||
                            (Lista[x].DataValidade3 <= DateTime.Now.AddDays(1) && Convert.ToDecimal("0" + Lista[x].Qtd3.Trim()) > 0))
                    {
                        await DisplayAlert("Atualização", "Data inválida para o código.:" + Lista[x].CodigoProduto, "Fechar");
                        return false;
                    }
                }
            }
            catch (Exception)
            {

                await DisplayAlert("Atualização", "Verifique os dados do produto:" + Lista[x].CodigoProduto, "Fechar");
                return false;
            }
            return true;
        }


        async void BtnGravar2_Clicked(object sender, EventArgs e)
        {

            var Recebemimento = DependencyService.Get<IConfig>();
            string falhas = "";

            // The first row that fails validation ends the whole save with no summary alert. Rows
            // before it may already have been sent.
            for (int x = 0; x <= Lista.Count - 1; x++)
            {
                try
                {
                    #region VERIFICA DIGITAÇÃO 
                    if (!await VerificaDigitacao(x)) { return; }
                    #endregion
                    // A row is sent only when its codes, quantities or dates differ from the copy
                    // loaded with the page.
                    if (Lista[x].CodigoNotaEntrada + Lista[x].Loja + Lista[x].CodigoProduto + Lista[x].Qtd1 + Lista[x].Qtd2 + Lista[x].Qtd3 + Lista[x].DataValidade.ToShortDateString() + Lista[x].DataValidade2.ToShortDateString() + Lista[x].DataValidade3.ToShortDateString() !=
                        Lista2[x].CodigoNotaEntrada + Lista2[x].Loja + Lista2[x].CodigoProduto + Lista2[x].Qtd1 + Lista2[x].Qtd2 + Lista2[x].Qtd3 + Lista2[x].DataValidade.ToShortDateString() + Lista2[x].DataValidade2.ToShortDateString() + Lista2[x].DataValidade3.ToShortDateString())

                        Recebemimento.GravarProdutoNF(Lista[x].CodigoNotaEntrada, Lista[x].Loja, Lista[x].CodigoProduto,
                            Lista[x].Qtd1, Lista[x].Qtd2, Lista[x].Qtd3, Lista[x].DataValidade.ToShortDateString(), Lista[x].DataValidade2.ToShortDateString(), Lista[x].DataValidade3.ToShortDateString(), Lista[x].Ean);
                }
                catch
                {
                    // An error on one row skips it; the alert below names the rows not saved.
                    falhas += " " + Lista[x].CodigoProduto;
                    continue;

                }
            }
            await DisplayAlert("Atualização", falhas == "" ? "Processo concluído!" : "Produtos não gravados:" + falhas, "Fechar");
        }


        private void DtValAte1_Focused(object sender, FocusEventArgs e)
        {
        }
        private void DtValAte2_Focused(object sender, FocusEventArgs e)
        {
        }
        private void DtValAte3_Focused(object sender, FocusEventArgs e)
        {
        }

        private void DtVal1_DateSelected(object sender, DateChangedEventArgs e)
        {
        }


        private void DtVal2_DateSelected(object sender, DateChangedEventArgs e)
        {
        }


        private void DtVal3_DateSelected(object sender, DateChangedEventArgs e)
        {
        }

        private void EditQtd1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Null text returns early. Any other change binds the list view to Lista again.
            if (e.NewTextValue == null) return;
            var cod = e.NewTextValue.Replace("#", ",").Replace("+", ",").Replace("*", ",");
            vs = new ObservableCollection<ExpRecebimento>();
            MyListView.ItemsSource = Lista;
        }

        private void MyListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
        }

        private void teste001(object sender, FocusEventArgs e)
        {
        }

        private void ViewCell_Tapped(object sender, EventArgs e)
        {
        }
    }
}
