using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WelsaNia
{
    public partial class App : Application
    {
        /// <summary>
        /// Static and settable from any page; other pages read USER from here.
        /// </summary>
        public static string Plataforma { set; get; }
        public static string cLocalDBpath { set; get; }
        public static string USER { set; get; }
        public static int REGDESC { set; get; }
        public static string IDMEN { set; get; }

        public App()
        {
            DependencyService.Register<IAppInterface>();
            InitializeComponent();
            MainPage = new NavigationPage(new Page1());

            // On Android the database path is the documents folder joined with ".", which names
            // the same directory; iOS uses the folder as is.
            if (Device.RuntimePlatform == Device.Android)
            {
                App.cLocalDBpath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), ".");

            }
            // Any other platform leaves both Plataforma and cLocalDBpath null.
            if (Device.RuntimePlatform == Device.Android)
            {
                App.Plataforma = "Android";
            }

            else if (Device.RuntimePlatform == Device.iOS)
            {
                App.Plataforma = "IOS";
                App.cLocalDBpath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }

        }







    }
}
