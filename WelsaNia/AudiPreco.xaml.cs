/*
 * Shows store price pages in a web view, for a barcode that is either scanned with the camera or
 * typed in, and for the branch shown on the page. Each button first calls clsTesteHttp.TestaHttp.
 * When that returns "ERRO", the scan and list buttons load its local page instead, and the lookup
 * button shows an alert.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using System.Xml.Serialization;
using WelsaNia;
using WelsaNia.Model;

namespace WelsaNia
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AudiPreco : ContentPage
	{
		public AudiPreco ()
		{
			InitializeComponent ();
			// The branch label is set once here, and every URL built below reads the branch back
			// from this label.
			filial.Text = App.Filial;
		}

		private async void Scan_Clicked(object sender, EventArgs e)
		{
			clsTesteHttp testeHttp = new clsTesteHttp();
			if (testeHttp.TestaHttp() == "ERRO")
			{
				Browser.Source = testeHttp.BrowserLocal();
			}
			else
			{
				ZXingScannerPage scan = new ZXingScannerPage();

				await Navigation.PushAsync(scan);

				var vCode = "";

				scan.OnScanResult += (result) =>
				{
					// The camera stops at the first result, so the page is popped once.
					scan.IsScanning = false;
					// Popping the scanner and setting controls are sent to the main thread, where
					// Xamarin.Forms expects UI work.
					Device.BeginInvokeOnMainThread(async () =>
					{
						await Navigation.PopAsync();
						mycode.Text = result.Text;
						vCode = result.Text;

						// The code is appended without encoding, so barcode 123 and branch 5 give
						// Servidor + "/lojaexemplo/frmAudPreco.aspx?EAN=123&LOJA=5".
						string myweb = App.Servidor + "/lojaexemplo/frmAudPreco.aspx?EAN=" + vCode + "&LOJA=" + filial.Text;
					    try { 
						this.Browser.Source = myweb; } catch { }
					});
				};
			};
		}


		private void Btnconsultar_Clicked(object sender, EventArgs e)
		{
			clsTesteHttp testeHttp = new clsTesteHttp();
			try {
			if (testeHttp.TestaHttp() == "ERRO")
			{
				DisplayAlert("ERRO", "Servidor não localizado", "Cancelar");
				return;
			} else
			{

					// Uses whatever mycode holds, which may be typed in or left there by the last
					// scan.
					string myweb = App.Servidor + "/lojaexemplo/frmAudPreco.aspx?EAN=" + mycode.Text + "&LOJA=" + filial.Text;
					Browser.Source = myweb;
			}
			} catch { }
		}

		private void ListaPrco_Clicked(object sender, EventArgs e)
		{
			clsTesteHttp testeHttp = new clsTesteHttp();
			if (testeHttp.TestaHttp() == "ERRO")
			{
				Browser.Source = testeHttp.BrowserLocal();
			} else {
				// The price list needs only the branch, not a barcode.
				string myweb = App.Servidor + "/lojaexemplo/frmlistaprc.aspx?FILIAL=" + filial.Text;
				Browser.Source = myweb;
			}
		}
	}

}
