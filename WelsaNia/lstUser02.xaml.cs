/*
 * Sets the page's Browser control to either clsTesteHttp's local source or a page on App.Servidor,
 * based on the result of an HTTP check.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class lstUser02 : ContentPage
    {
        public lstUser02()
        {
            InitializeComponent();
            WelsaNia.Model.clsTesteHttp clsteste = new Model.clsTesteHttp();
            // Only the exact string "ERRO" selects the local source; any other result, including
            // null, loads the server URL.
            if (clsteste.TestaHttp() == "ERRO")
            {
                Browser.Source = clsteste.BrowserLocal();
            }
            else
            {
                var url = App.Servidor + "/fontenova/frmlstuser.aspx";
                Browser.Source = url;
            }
                
        }
    }
}
