/*
 * Shows the server's inventory import web page inside the app, with the store code from the
 * constructor added as the LOJA query parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WelsaNia.Model;
using Plugin.DeviceInfo;

namespace WelsaNia.Inventario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImportarInventario : ContentPage
    {

        public ImportarInventario(string Filial)
        {

            InitializeComponent();
            Browser.Source = App.Servidor + "/exemplo/inventario/importarInvExterno.aspx?LOJA=" + Filial;
           

        }

      
    }
}
