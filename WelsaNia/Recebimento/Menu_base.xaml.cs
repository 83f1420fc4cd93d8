/*
 * Loads the server's base menu page in a web view, passing App.Filial as LOJA.
 */
using Xamarin.Forms;

namespace WelsaNia.Recebimento
{
    public partial class Menu_base : ContentPage
    {
        public Menu_base()
        {
            InitializeComponent();
            Browser.Source = App.Servidor + "/loja/menu_base.aspx?LOJA=" + App.Filial;
        }
    }
}
