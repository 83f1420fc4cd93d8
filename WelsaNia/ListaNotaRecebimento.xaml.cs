/*
 * Lists incoming invoices for a store and date. The OK button fetches JSON through the IConfig
 * dependency service, deserializes it into ExpRecebimento rows and binds them to the list, and
 * tapping a row opens that invoice's products. The other buttons pass the same zero-padded store
 * code to modal pages.
 */
using Newtonsoft.Json;
using WelsaNia.Model;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WelsaNia
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ListaNotaRecebimento : ContentPage
	{
		public ObservableCollection<string> Items { get; set; }
		
		public ListaNotaRecebimento()
		{
			InitializeComponent();			
			// Zero-pads the store code to three characters, e.g. "7" becomes "  7" and then "007".
			// The field stays locked unless the code is "999".
			this.edLoja.Text = App.Filial.PadLeft(3).Replace(" ", "0");
			this.edLoja.IsEnabled = false;

			if (App.Filial == "999"){
				this.edLoja.IsEnabled = true;
			}
		}
		async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
		{
			if (e.Item == null)
				return;

			// The list rows come from the ExpRecebimento collection set in BtOk_Clicked, so the
			// cast matches what the list holds.
			ExpRecebimento seItem = (ExpRecebimento)e.Item;			
			await Navigation.PushAsync(new ListaProdutoRecebimento(seItem.CodigoNotaEntrada, seItem.Loja));
		}

		private void BtOk_Clicked(object sender, EventArgs e)
		{
			// The store text is padded again because a "999" user can type a shorter code.
			var json = DependencyService.Get<IConfig>().ListarNFEntradas(DtEntrada.Date.ToString("yyyy-MM-dd"), this.edLoja.Text.PadLeft(3).Replace(" ", "0"));
			var GetlistaNt = JsonConvert.DeserializeObject<ObservableCollection<ExpRecebimento>>(json);

			this.MyListView.ItemsSource = GetlistaNt;
		}

		async void ToolbarItem_Clicked(object sender, EventArgs e)
		{
			await Navigation.PushModalAsync(new recebimento.ListaFornAgrupado(DtEntrada.Date.ToString("yyyy-MM-dd"), this.edLoja.Text.PadLeft(3).Replace(" ", "0")));
		}

		async void ListaEmTransito_Clicked(object sender, EventArgs e)
		{
			var temp = await DependencyService.Get<IConfig>().ConsultaNotaEmTransito(this.edLoja.Text.PadLeft(3).Replace(" ", "0"));

			await Navigation.PushModalAsync(new recebimento.ListarNotaEmTransito(temp));
		}

		async void ListaPrdEmTransito_Clicked(object sender, EventArgs e)
		{
			var temp = await DependencyService.Get<IConfig>().ConsultaPrdEmTransito(this.edLoja.Text.PadLeft(3).Replace(" ", "0"));

			await Navigation.PushModalAsync(new recebimento.ListarPRDemTransito(temp));
		}

	}
}
