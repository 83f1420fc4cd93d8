/*
 * Loads the management menu page for the current store into a web view. When the clsTesteHttp
 * probe returns "ERRO", the local fallback source is loaded instead.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WelsaNia.Model;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class menuGerencial : ContentPage
    {
        public menuGerencial()
        {
            InitializeComponent();
            // Any exception from the probe or the URL build is silently ignored, so the page opens
            // without showing an error.
            try
            {
                clsTesteHttp oHttp = new clsTesteHttp();
                if (oHttp.TestaHttp() == "ERRO")
                {
                    Browser.Source = oHttp.BrowserLocal();
                    return;
                }
                // The store code from App.Filial is appended without URL encoding.
                string cPath = App.Servidor + "/meldario/menuGerencial.aspx?loja=" + App.Filial;
                Browser.Source = cPath;
            }
            catch
            {

            }
        }
    }
}
