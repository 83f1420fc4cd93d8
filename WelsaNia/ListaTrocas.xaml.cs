/*
 * Lists the stored exchange records for the current filial, read through AcessoDB when the page is
 * built and bound to lvTrocas through the Lprodutos collection. Tapping a row asks for
 * confirmation, then deletes that record from the local store and removes it from the list. Export
 * sends each record of the filial through the IConfig service from DependencyService. Only after
 * every send returns "OK" does it delete all of the filial's local records and clear the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Plugin.DeviceInfo;


namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaTrocas : ContentPage
    {
        public ObservableCollection<string> Items { get; set; }

        Produtos pr = new Produtos();
        /// <summary>
        /// Lprodutos is the ItemsSource of lvTrocas, so adding or removing items here updates the
        /// list on screen.
        /// </summary>
        ObservableCollection<Trocas> Lprodutos = new ObservableCollection<Trocas>();
        Trocas vExec = new Trocas();
        /// <summary>
        /// Set from App.Filial in the constructor, then read again from the lbFilial label text
        /// when exporting.
        /// </summary>
        public string filial = "";


        public ListaTrocas()
        {
            InitializeComponent();

            filial = App.Filial;
            lbFilial.Text = "Filial:" + filial;

            //Listar todos os contados da filial

            using (var dados = new AcessoDB())
            {
                List<Trocas> list = dados.GetTrocasFilial(filial);
                // vCtdReg ends equal to list.Count, so three stored records show "Total de
                // registros:3".
                int vCtdReg = 0;
                for (int i = 0; i <= list.Count - 1; i++)
                {
                    // Each record is copied into a new Trocas rather than added directly, and only
                    // these six properties are carried over.
                    var proditem = new Trocas
                    {
                        Filial = list[i].Filial,
                        COD = list[i].COD,
                        Descricao = list[i].Descricao,
                        EAN = list[i].EAN,
                        QTD = list[i].QTD,
                        Id = list[i].Id
                    };
                    Lprodutos.Add(proditem);
                    vCtdReg = vCtdReg + 1;
                }
                lbTotalTrocas.Text = "Total de registros:" + vCtdReg.ToString();
                lvTrocas.ItemsSource = Lprodutos;
            }
        }


        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;
            // The description shown comes from lvTrocas.SelectedItem, not e.Item, so this relies
            // on the tapped row already being selected.
            var vSelecao = await DisplayAlert("CUIDADO",
         "Apagar o item:" + ((Trocas)lvTrocas.SelectedItem).Descricao, "SIM", "NÃO");


            if (vSelecao)
            {
                vExec = (Trocas)lvTrocas.SelectedItem;
                
                using (var dados = new AcessoDB())
                {
                    // vExec is the selected item, which is an element of Lprodutos, so the Remove
                    // call that follows finds that same instance.
                    dados.DeletaTrocas(vExec);
                }
                Lprodutos.Remove(vExec);
            }

            //deselect item t
            ((ListView)sender).SelectedItem = null;
        }

        async void Exportar_Clicked(System.Object sender, System.EventArgs e)
        {
            // Strips the "Filial:" prefix set in the constructor, so a label reading "Filial:12"
            // gives "12".
            filial = lbFilial.Text.Replace("Filial:", "");

            var vSelecao = await DisplayAlert("Exportar trocas",
                "Exportar para o gerencial? Após a exportação os dados serão apagados do celular.", "Sim", "Não");

            if (vSelecao == false)
                return;



            using (var dados = new AcessoDB())
            {
                IConfig config = DependencyService.Get<IConfig>();

                try
                {
                    // Records are read again from the store rather than taken from Lprodutos, so
                    // the export sends what is stored at this moment.
                    var vLoop =  dados.GetTrocasFilial(filial);
                    int vTotExp = 0;
                    for (int i = 0; i <= vLoop.Count - 1; i++)
					{

                        // The code is sent with a leading "0" and the description with a trailing
                        // space, so a code of 123 goes out as "0123". A failed send stops the
                        // export before anything is deleted.
                        if (await config.Gravar(vLoop[i].EAN, vLoop[i].Descricao + " ", "0" + vLoop[i].COD, vLoop[i].QTD.ToString(),
                                              vLoop[i].Filial, vLoop[i].Id) != "OK")
                        {
                            await DisplayAlert("Exportar trocas", "Ocorreu um erro. na exportação.", "Fechar");
                            return;
                        }
                        // mensagem returns its argument after awaiting an empty task, so the label
                        // shows each description in turn as the loop advances.
                        txtExportar.Text = await mensagem("Exportando:" + vLoop[i].Descricao);
                        vTotExp = vTotExp + 1;
                    }
                    txtExportar.Text = await mensagem("Exportados " + vTotExp.ToString() + " registros");

                    //ao exportar com sucesso apaga registros da base local. 
                    dados.DeletaTrocasAllFilial(filial);
                    // Empties the on-screen list to match the local records deleted just before.
                    Lprodutos.Clear();
                    lbTotalTrocas.Text = "Total de registros:0";
                    await DisplayAlert("Exportar trocas", "Exportação concluída e base local apagada", "Fechar");
                }
                catch
                {
                    // An exception from any send or from the store shows the same error message as
                    // a rejected send.
                    await DisplayAlert("Exportar trocas", "Ocorreu um erro. na exportação.", "Fechar");
                }
            }
        }

        /// <summary>
        /// Awaits an empty Task.Run and then hands back msg unchanged.
        /// </summary>
        private async Task<string> mensagem(string msg)
        {
            await Task.Run(() =>
            {

            });
            return msg;

        }

        //visualizar produtos contados na web
        async void ListarRemoto_Clicked(System.Object sender, System.EventArgs e)
        {

            // Pushes relTrocas2 onto the navigation stack, so this page stays underneath and going
            // back returns here.
            await Navigation.PushAsync(new relTrocas2());
        }

    }
}
