// Stand-in for the phone's screen: prints the page that is shown (its title, labels, entries,
// buttons, lists and web views), and tells Xamarin.Forms when an entry loses focus.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Tela
    {
        // The page on top: the last modal page, else the application's MainPage.
        public static Page Atual
        {
            get
            {
                var principal = Application.Current?.MainPage;
                var modais = principal?.Navigation.ModalStack;
                return modais != null && modais.Count > 0 ? modais.Last() : principal;
            }
        }

        public static void Mostrar()
        {
            Mostrar(Atual);
            Console.WriteLine();
        }

        // The platform's report that the user left the field, which raises its Unfocused event.
        public static void Desfocar(VisualElement elemento)
        {
            var controlador = (IElementController)elemento;
            controlador.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            controlador.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        static void Mostrar(Page pagina)
        {
            switch (pagina)
            {
                case null:
                    return;
                case MasterDetailPage mestre:
                    Mostrar(mestre.Master);
                    Mostrar(mestre.Detail);
                    return;
                case NavigationPage navegacao:
                    Mostrar(navegacao.CurrentPage);
                    return;
            }
            Console.WriteLine("== " + pagina.Title + " ==");
            foreach (var item in pagina.ToolbarItems)
                Console.WriteLine("[" + item.Text + "]");
            Escrever(pagina);
        }

        static void Escrever(Element elemento)
        {
            if (elemento is VisualElement visual && !visual.IsVisible)
                return;
            switch (elemento)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    Console.WriteLine(label.Text);
                    break;
                case Entry entry:
                    Console.WriteLine(entry.Placeholder + ": " + entry.Text);
                    break;
                case Editor editor:
                    Console.WriteLine(editor.Placeholder + ": " + editor.Text);
                    break;
                case Button button:
                    Console.WriteLine("(" + button.Text + ")");
                    break;
                case Picker picker:
                    Console.WriteLine(picker.Title + ": " + picker.SelectedItem);
                    break;
                case DatePicker data:
                    Console.WriteLine("Data: " + data.Date.ToShortDateString());
                    break;
                case WebView web:
                    Console.WriteLine("Web: " + (web.Source is UrlWebViewSource url ? url.Url : (web.Source as HtmlWebViewSource)?.Html));
                    break;
                case ListView lista:
                    foreach (var item in lista.ItemsSource ?? new object[0])
                        Console.WriteLine("- " + Linha(item));
                    return;
            }
            foreach (var filho in ((IElementController)elemento).LogicalChildren)
                Escrever(filho);
        }

        // A list row: the item's texts and numbers.
        static string Linha(object item) =>
            item is string texto ? texto : string.Join(" | ", item.GetType().GetProperties()
                .Where(p => p.PropertyType == typeof(string) || p.PropertyType == typeof(int) || p.PropertyType == typeof(double))
                .Select(p => Convert.ToString(p.GetValue(item))).Where(v => !string.IsNullOrEmpty(v)));
    }
}
