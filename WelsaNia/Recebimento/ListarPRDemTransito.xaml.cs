/*
 * Displays item rows from a caller-supplied JSON array, bound to the list view once at
 * construction.
 */
using Newtonsoft.Json;
using WelsaNia.Model;
using System.Collections.ObjectModel;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WelsaNia.recebimento
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListarPRDemTransito : ContentPage
    {
        public ListarPRDemTransito(string lista)
        {
            InitializeComponent();
            // Invalid JSON throws here, which aborts page construction.
            var lst = JsonConvert.DeserializeObject<ObservableCollection<ClsProdutoTransito>>(lista);
            MyListView.ItemsSource = lst;
        }
    }
}
