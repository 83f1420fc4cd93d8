/*
 * Opens the exchanges report for the current store and user in a web view. An unreachable server
 * brings up an alert instead of loading a local fallback.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

using WelsaNia.Model;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class relTrocas2 : ContentPage
    {
        public relTrocas2()
        {
            InitializeComponent();

            clsTesteHttp oHttp = new clsTesteHttp();

            try
            {
                if (oHttp.TestaHttp() == "ERRO")
                { 
                    // DisplayAlert is not awaited, so the constructor returns at once and sets no
                    // source.
                    DisplayAlert("ERRO", "Servidor não localizado", "Cancelar");
                    return;
                }
                // Filial and USER are concatenated without URL encoding.
                string cPath = App.Servidor + "/meldario/trocas/reltrocas.aspx?FILIAL=" + App.Filial + "&USER=" + App.USER;
                Browser.Source = cPath;
            }
            catch
            {

            }
        }
    }
}
