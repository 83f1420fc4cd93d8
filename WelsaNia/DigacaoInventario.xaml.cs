/*
 * Shows the inventories of a branch in a list. It fetches JSON from the IConfig platform service,
 * turns the S/N open flag into words and binds the result to the list view. The list reloads on
 * start, when the branch field loses focus, after each navigation and on refresh.
 */
using Newtonsoft.Json;
using WelsaNia.Inventario;
using WelsaNia.Model;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigacaoInventario : ContentPage
    {
        public DigacaoInventario()
        {
            InitializeComponent();
            filial.Text = App.Filial;
            LerInventario(App.Filial);
        }

        /// <summary>
        /// Holds the raw response of the most recent load.
        /// </summary>
        string vRet = "";
        /// <summary>
        /// Callers don't await this, so each call replaces the list's source whenever its own
        /// response arrives.
        /// </summary>
        async void LerInventario(string Filial)
        {
            IConfig servico = DependencyService.Get<IConfig>();
            try
            {
                vRet = await servico.LerInventario(Filial);
                // The first untyped parse gives a JSON token whose text is then stripped of every
                // " 00:00:00" time suffix before the typed parse, so a date such as "X 00:00:00"
                // binds as "X".
                object model = JsonConvert.DeserializeObject(vRet);
                ObservableCollection<ClsInventario> items = JsonConvert.DeserializeObject<ObservableCollection<ClsInventario>>(model.ToString().Replace(" 00:00:00", ""));
                ArrayList itensI = new ArrayList();
                for (int i = 0; i <= items.Count - 1; i++)
                {
                    // "S" becomes "Aberto" and "N" becomes "Fechado"; any other value is left as
                    // it is.
                    if (items[i].Aberto == "S")
                        items[i].Aberto = "Aberto";
                    if (items[i].Aberto == "N")
                        items[i].Aberto = "Fechado";
                    itensI.Add("nº:" + items[i].ID + " Data:" + items[i].Data.Replace("00:00:00", " ") + " Aberto:" + items[i].Aberto);

                }
                this.lstView.ItemsSource = items;
            }
            catch
            {
                // An error from the service call or from either parse ends here.
                await DisplayAlert("Erro", "Digite a filial corretamente!", "Fechar");
            }
        }

        /// <summary>
        /// Set once from App.Filial when the type initializes, then overwritten from the field
        /// before each navigation.
        /// </summary>
        public static string VFil = App.Filial;
        private void ListaPeck_Clicked(object sender, EventArgs e)
        {

        }

        private void Btnconsultar_Clicked(object sender, EventArgs e)
        {

        }

        private void PickerInv_Focused(object sender, FocusEventArgs e)
        {

        }
        private void Scan_Clicked(object sender, EventArgs e)
        {

        }

        private void Filial_Unfocused(object sender, FocusEventArgs e)
        {
            LerInventario(filial.Text);
        }

        private async void IncluirInventario_Clicked(object sender, EventArgs e)
        {
            VFil = filial.Text;
            // PushAsync completes once the page is pushed, so the reload below runs then.
            await Navigation.PushAsync(new IncluirInventario(""));
            LerInventario(filial.Text);
        }

        private async void LstView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            VFil = filial.Text;
            // Opens the same page with the tapped inventory's ID, where the add button passes an
            // empty string.
            await Navigation.PushAsync(new IncluirInventario(((ClsInventario)e.Item).ID));
            LerInventario(filial.Text);
        }

        private async void Importar_Clicked(object sender, EventArgs e)
        {
            VFil = filial.Text;
            await Navigation.PushAsync(new ImportarInventario(VFil));
            LerInventario(filial.Text);
        }

        private void Atualizar_Lista(object sender, EventArgs e)
        {
            LerInventario(filial.Text);
        }
    }
}
