/*
 * Builds a page whose list view shows the ClsNotaEmTransito items deserialized from the JSON array
 * string passed to its constructor.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.DeviceInfo;
using WelsaNia.Model;
using ZXing.Net.Mobile.Forms;
using Newtonsoft.Json;

namespace WelsaNia.recebimento
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListarNotaEmTransito : ContentPage
    {
        public ListarNotaEmTransito(string lista)
        {
            // This must run first so that MyListView exists before its source is set.
            InitializeComponent();
            ObservableCollection<ClsNotaEmTransito> oTransito = JsonConvert.DeserializeObject<ObservableCollection<ClsNotaEmTransito>>(lista);      
            MyListView.ItemsSource = oTransito;
        }
    }

}
