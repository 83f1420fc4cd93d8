/*
 * At startup, probes the server over HTTP and, if the probe returns "ERRO", shows only a
 * connection message. Otherwise it looks up this device's stored record through the platform's
 * IConfig service, fills the static branch, user and role, and opens MainMasterPage. A device with
 * no usable record opens inicio instead.
 */
using System;
using Xamarin.Forms;
using WelsaNia.Model;

using Xamarin.Forms.Xaml;
using Plugin.DeviceInfo;
using Newtonsoft.Json.Linq;

namespace WelsaNia
{
    public partial class App : Xamarin.Forms.Application
    {
        // The branch (filial) the pages read: the LOJA of the login reply or of the device record.
        public static string Filial;
        /// <summary>
        /// This constructor sets USER and Cargo only when a device record is found.
        /// </summary>
        public static string USER;
        public static string Cargo;
        public static string Serie;
        // Back office addresses; the environment points them elsewhere (a test or stand-in server).
        public static string Servidor = Environment.GetEnvironmentVariable("WELSANIA_SERVIDOR") ?? "http://203.0.113.10:8082";
        public static string ServidorLoja = Environment.GetEnvironmentVariable("WELSANIA_SERVIDOR_LOJA") ?? "http://203.0.113.50:8082";

        public App()
        {
            InitializeComponent();

            clsTesteHttp testeHttp = new clsTesteHttp();
            // An exception from the probe is swallowed by the empty catch, so startup carries on
            // to the device lookup; only the exact reply "ERRO" shows the message page.
            try { if (testeHttp.TestaHttp() == "ERRO") 
            {
                    Label bt = new Label
                    {
                        Text = "Verifique sua conexão",
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        FontSize = 14,
                    };

                    MainPage = new ContentPage
                    {
                        Content = new StackLayout
                        {
                            Children =
                    {
                        bt,
                    }
                        }
                    };

                    // Returning here skips the device lookup, so the message page stays as
                    // MainPage.
                    return;
                }
            }catch { }




            IConfig config = DependencyService.Get<IConfig>();

            // The device id is the key for the stored record.
            string serie = CrossDeviceInfo.Current.Id;

            // The stored record is semicolon-separated; fields 1 to 3 hold branch, user and
            // role, and field 0 is not read.
            string[] listavalores = config.SelectApenasSerie(serie).Split(';');

            // For example, "x;L01;ana;GER" splits into four parts and gives Filial L01, USER ana
            // and Cargo GER. A reply with no semicolon gives one part and leads to inicio.
            if (listavalores.Length > 1)
            {
                Filial = listavalores[1];
                USER = listavalores[2];
                Cargo = listavalores[3];

                MainPage = new MainMasterPage();
            }
            else
            {
                MainPage = new inicio();
            }
        }

        protected override void OnStart()
        {
            
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
