// The phone's part: starts the activity marked MainLauncher = true (OnCreate with no saved state),
// as Android does, then takes the user's touches from standard input, one a line:
//   nome=texto   types texto into the field named nome (x:Name) of the page shown
//   texto        taps the button, toolbar item or list row that shows texto
//   voltar       the back button
// Once a row is tapped, its own fields and buttons are reached too, after the page's own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

static class Aparelho
{
    static Cell linha;

    static void Main()
    {
        var atividade = typeof(WelsaNia.Droid.MainActivity).Assembly.GetTypes()
            .First(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
        atividade.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(Activator.CreateInstance(atividade), new object[] { null });

        string linha;
        while ((linha = Console.ReadLine()) != null)
        {
            if (linha.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + linha);
            var igual = linha.IndexOf('=');
            if (linha.Trim() == "voltar")
                Voltar();
            else if (igual > 0)
                Digitar(linha.Substring(0, igual).Trim(), linha.Substring(igual + 1));
            else
                Tocar(linha.Trim());
            Thread.Sleep(1000);
            Tela.Mostrar();
        }
    }

    static IEnumerable<Element> Elementos(Element elemento) =>
        new[] { elemento }.Concat(((IElementController)elemento).LogicalChildren.Where(e => !(e is Page)).SelectMany(Elementos));

    // The row last tapped, while its list is still on the screen.
    static IEnumerable<Cell> LinhaTocada() =>
        linha != null && Tela.Paginas(Tela.Atual).SelectMany(Elementos).Contains(linha.Parent) ? new[] { linha } : new Cell[0];

    static void Voltar()
    {
        var pagina = Tela.Atual;
        if (pagina.Navigation.ModalStack.Count > 0)
            pagina.Navigation.PopModalAsync();
        else if (Tela.Paginas(pagina).OfType<NavigationPage>().LastOrDefault() is NavigationPage navegacao && navegacao.StackDepth > 1)
            navegacao.PopAsync();
    }

    static void Digitar(string nome, string texto)
    {
        var campo = Tela.Paginas(Tela.Atual).Concat<Element>(LinhaTocada()).Select(p => p.FindByName(nome)).FirstOrDefault(c => c != null);
        switch (campo)
        {
            case Entry entry:
                entry.Text = texto;
                Tela.Desfocar(entry);
                break;
            case Editor editor:
                editor.Text = texto;
                break;
            case Picker picker:
                picker.SelectedIndex = picker.Items.IndexOf(texto);
                break;
            case DatePicker data:
                data.Date = DateTime.Parse(texto);
                break;
            default:
                Console.WriteLine("Campo não encontrado: " + nome);
                break;
        }
    }

    static void Tocar(string texto)
    {
        foreach (var alvo in Tela.Paginas(Tela.Atual).Reverse().Concat<Element>(LinhaTocada()))
        {
            var item = (alvo as Page)?.ToolbarItems.FirstOrDefault(t => t.Text == texto);
            if (item != null)
            {
                ((IMenuItemController)item).Activate();
                return;
            }
            foreach (var elemento in Elementos(alvo))
            {
                if (elemento is Button botao && botao.Text == texto && botao.IsVisible)
                {
                    ((IButtonController)botao).SendClicked();
                    return;
                }
                if (elemento is ListView lista && lista.ItemsSource != null)
                {
                    var itens = lista.ItemsSource.Cast<object>().ToList();
                    var indice = itens.FindIndex(i => i.GetType().GetProperties().Any(p => Equals(p.GetValue(i) as string, texto)));
                    if (indice >= 0)
                    {
                        linha = ((ITemplatedItemsView<Cell>)lista).TemplatedItems[indice];
                        lista.NotifyRowTapped(indice, linha);
                        return;
                    }
                }
            }
        }
        Console.WriteLine("Nada a tocar: " + texto);
    }
}
