/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML and built by the
 * constructor.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WelsaNia.teclado
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class teclado : ContentPage
    {
        public teclado()
        {
            // Builds the XAML-declared elements, so code using them must run after this call.
            InitializeComponent();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {

        }

        public void TrocaTecla()
        {

        }
    }
}
