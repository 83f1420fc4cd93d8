/*
 * Login page that checks both fields are filled, then sends the upper-cased name and password to
 * IConfig.Login. On any reply other than "Usuario invalido", it stores branch, user and role in
 * App fields, registers the device Id, and swaps the main page to MainMasterPage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.DeviceInfo;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class inicio : ContentPage
    {
        public inicio()
        {
            InitializeComponent();
        }



        private void Btn_Clicked(object sender, EventArgs e)
        {

            // Whitespace-only input passes this check, because IsNullOrEmpty does not trim.
            if (string.IsNullOrEmpty(txtNome.Text) || string.IsNullOrEmpty(txtSenha.Text))
            {
                lbLogin.Text = "Usuário inválido";
            }
            else
            {
                IConfig config = DependencyService.Get<IConfig>();


                string UUID = CrossDeviceInfo.Current.Id;
                // Upper-casing both values means abc and ABC log in alike.
                string log = config.Login(txtNome.Text.ToUpper(), txtSenha.Text.ToUpper());

                // Any other reply must hold at least three ';'-separated fields: branch,
                // user, role.
                if (log != "Usuario invalido")
                {
                    string[] valores = log.Split(';');
                    App.Filial = valores[0];
                    App.USER = valores[1];
                    App.Cargo = valores[2];

                    // Registers this device's Id under the branch and user.
                    config.SelectSerie(valores[0], valores[1], UUID);

                    // Setting MainPage replaces the root page, so this login page is no longer
                    // shown.
                    Application.Current.MainPage = new MainMasterPage();
                }
                else
                {
                    lbLogin.Text = "Usuário inválido";
                }

            }
        }
    }
}
