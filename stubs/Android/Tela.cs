// Stand-in for the phone's screen: prints the page that is shown (its title, labels, entries,
// buttons, lists and web views), and tells Xamarin.Forms when an entry loses focus.
using System;
using System.Collections.Generic;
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

        // The pages on the screen: the top page, and inside it the menu and the page in front.
        public static IEnumerable<Page> Paginas(Page pagina)
        {
            if (pagina == null)
                yield break;
            yield return pagina;
            var dentro = pagina is MasterDetailPage mestre ? new[] { mestre.Master, mestre.Detail }
                : pagina is NavigationPage navegacao ? new[] { navegacao.CurrentPage } : new Page[0];
            foreach (var p in dentro.SelectMany(Paginas))
                yield return p;
        }

        static void Mostrar(Page pagina)
        {
            foreach (var p in Paginas(pagina).Where(p => !(p is MasterDetailPage || p is NavigationPage)))
            {
                Console.WriteLine("== " + p.Title + " ==");
                foreach (var item in p.ToolbarItems)
                    Console.WriteLine("[" + item.Text + "]");
                Escrever(p);
            }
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
