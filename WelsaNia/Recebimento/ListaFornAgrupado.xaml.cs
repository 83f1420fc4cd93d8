/*
 * Lists entries fetched as JSON from the IConfig dependency service for a given date and store;
 * tapping one asks for confirmation, then records a grouping with its Cnpj and Razao plus the same
 * date and store, and closes the modal page.
 */
using System;
using WelsaNia.Model;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace WelsaNia.recebimento
{
    public partial class ListaFornAgrupado : ContentPage
    {
        /// <summary>
        /// Kept so the tap handler sends the same date and store that produced the listing.
        /// </summary>
        string VData, VLoja;

        public ListaFornAgrupado(string Data, string Loja)
        {
            VData = Data;
            VLoja = Loja;

            InitializeComponent();          
            ObservableCollection<clsListaNotaAgrupada> _listagem;
            _listagem = JsonConvert.DeserializeObject<ObservableCollection<clsListaNotaAgrupada>>(DependencyService.Get<IConfig>().ListarAgrupamento(VData, VLoja));
            MyListView.ItemsSource = _listagem;      
        }

        private async void MyListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            bool answer = await DisplayAlert("AVISO", "Criar o agrupamento", "SIM", "NÃO");

            if (answer == true)
            {               
                DependencyService.Get<IConfig>().IncluirAgrupamento(((clsListaNotaAgrupada)e.Item).Cnpj, ((clsListaNotaAgrupada)e.Item).Razao, VData, VLoja);
                await Navigation.PopModalAsync();
            }
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {      }

    }
}
