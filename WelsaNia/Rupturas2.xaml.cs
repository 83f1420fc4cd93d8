/*
 * Shows the ruptures page in a web view, using the local fallback source when the clsTesteHttp
 * probe returns "ERRO".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WelsaNia.Model;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Rupturas2 : ContentPage
    {
        public Rupturas2()
        {
            InitializeComponent();

            clsTesteHttp oHttp = new clsTesteHttp();
            if (oHttp.TestaHttp() == "ERRO")
            {
                Browser.Source = oHttp.BrowserLocal();
                // Returning keeps the fallback from being replaced by the server URL.
                return;
            }
            string cPath = App.Servidor + "/meldario/vda2/ruptura.aspx";
            Browser.Source = cPath;
        }
    }
}
