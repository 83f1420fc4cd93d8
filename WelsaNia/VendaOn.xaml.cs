/*
 * A page that shows pages from App.ServidorLoja in its Browser view, with toolbar handlers pushing
 * other pages. The constructor tests connectivity through clsTesteHttp first. If that test fails,
 * it shows what BrowserLocal returns instead. The buttons then switch the source directly, without
 * testing again.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WelsaNia.Model;

namespace WelsaNia
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VendaOn : ContentPage
	{
        public VendaOn()
        {
            // This must run before Browser is touched, because the XAML-created field is unset
            // until then.
            this.InitializeComponent();
            clsTesteHttp testehttp = new clsTesteHttp();

            // Only the exact string "ERRO" selects the fallback; any other result loads nvda1 with
            // App.USER as the user query value.
            if (testehttp.TestaHttp() == "ERRO")
            {
                Browser.Source = testehttp.BrowserLocal();
            }
            else
            {
                Browser.Source = App.ServidorLoja + "/lojaweb/vda2/nvda1.aspx?user=" + App.USER;
            }
        }


        async void Consutar_Activated(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ConsEstq());

        }
        async void Main_Activated(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage());

        }
        void Venda_Activated(object sender, EventArgs e)
        {
            
        }


        void BtnVda_Clicked(object sender, EventArgs e)
        {
            Browser.Source = App.ServidorLoja + "/lojaweb/vda2/nvda1.aspx?user=" + App.USER;
        }

        void BtnVdaMobil2_Clicked(object sender, EventArgs e)
        {
            Browser.Source = App.ServidorLoja + "/lojaweb/vda2/nvda2.aspx?user=" + App.USER;
        }
        void BtnFinalizadora_Clicked(object sender, EventArgs e)
        {
            // This page and vdaCompLoja receive no user parameter, unlike nvda1 and nvda2.
            Browser.Source = App.ServidorLoja + "/lojaweb/frmFinalizadoras.aspx";
        }

        void BtnConfere_Clicked(object sender, EventArgs e)
        {
            Browser.Source = App.ServidorLoja + "/lojaweb/vda2/vdaCompLoja.aspx";
        }

    }
}
