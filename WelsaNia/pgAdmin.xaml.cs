namespace WelsaNia
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml.Serialization;
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;

	using WelsaNia;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class pgAdmin : global::Xamarin.Forms.ContentPage
	{
		public pgAdmin ()
		{
			InitializeComponent ();
		}

		void Btn_Clicked(object sender, EventArgs e)
		{
			// Without a role selected, nothing is saved and no message appears.
			if (pckCargo.SelectedIndex < 0)
				return;
   			// The service returns ';'-separated fields; only the first, the generated login, is
   			// shown. An empty field goes as it is, and the service's refusal is shown the same way.
			try {
   			string [] novo = DependencyService.Get<IConfig>().IncluirLogin(txtFilial.Text, txtNome.Text?.ToUpper(), txtSenha.Text, pckCargo.Items[pckCargo.SelectedIndex]).Split(';');
                   	lbLogin.Text = novo[0];
			} catch { DisplayAlert("ERRO", "Servidor não localizado", "Cancelar"); }
		}
		
		private async void ListaUser_Clicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new lstUser02());
		}
	}
}
