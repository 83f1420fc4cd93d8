/*
 * Code-behind for a content page whose layout comes entirely from its XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMasterPageDetail : ContentPage
    {
        public MainMasterPageDetail()
        {
            // Controls declared in the XAML exist only after this call.
            InitializeComponent();
        }
    }
}
