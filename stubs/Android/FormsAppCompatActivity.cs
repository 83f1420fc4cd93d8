// Stand-in for Xamarin.Forms' Android activity, the host that MainActivity derives from: it takes
// the application in, enables each page that enters it, answers its alerts and shows the page as
// text, where a phone would draw it.
using System;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity
    {
        static readonly object Assinante = new object();

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        // How an alert is answered; by default, with its accept button (or its only button).
        public static Func<AlertArguments, bool> Responder { get; set; } = alerta => true;

        protected virtual void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
        }

        protected void LoadApplication(Application application)
        {
            Habilitar(application.MainPage);
            application.DescendantAdded += (s, e) => Habilitar(e.Element);
            application.ModalPushing += (s, e) => Habilitar(e.Modal);

            MessagingCenter.Unsubscribe<Page, AlertArguments>(Assinante, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(Assinante, Page.AlertSignalName, (pagina, alerta) =>
            {
                Console.WriteLine("Alerta: " + alerta.Title + ": " + alerta.Message);
                alerta.SetResult(Responder(alerta));
            });
            Tela.Mostrar();
        }

        static void Habilitar(Element elemento)
        {
            if (elemento == null)
                return;
            if (elemento is Page pagina)
                pagina.IsPlatformEnabled = true;
            foreach (var filho in ((IElementController)elemento).LogicalChildren.ToList())
                Habilitar(filho);
        }
    }
}
