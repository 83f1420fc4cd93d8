/*
 * Android launcher activity that starts the shared Xamarin.Forms App in a portrait-only window.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace WelsaNia.Droid
{
    /// <summary>
    /// Rotation and screen-size changes do not recreate the activity, and the window stays in
    /// portrait.
    /// </summary>
    [Activity(Label = "Estoque Loja", Icon = "@drawable/fn_icon", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Set before base.OnCreate, which reads these layouts while building the activity.
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            // Forms must be initialized before LoadApplication builds App, whose pages use Forms.
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
