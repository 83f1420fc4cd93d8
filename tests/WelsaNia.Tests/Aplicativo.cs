// The harness: the back office stand-in in-process on a free loopback port, and the app started as
// the phone starts it (the MainLauncher activity's OnCreate), driven through its real pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using WelsaNia;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using ZXing.Net.Mobile.Forms;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Aplicativo
{
    static readonly Servidor.Programa Servidor = new Servidor.Programa();
    public static readonly string Endereco = Iniciar(Servidor);
    public static readonly List<string> Alertas = new List<string>();
    // The user's answer to an alert: accept unless a test says otherwise.
    public static Func<AlertArguments, bool> Resposta;

    public static Servidor.Dados Dados => Servidor.Dados;

    static string Iniciar(Servidor.Programa servidor)
    {
        var app = servidor.Criar(new[] { "--urls", "http://127.0.0.1:0" });
        app.StartAsync().Wait();
        return app.Urls.First();
    }

    // A new device: the seed data on the server, an empty local store, the app started.
    public static Page Novo(string endereco = null)
    {
        Servidor.Recarregar();
        Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Directory.CreateTempSubdirectory("welsania").FullName);
        return Abrir(endereco);
    }

    // The app started again on the same device.
    public static Page Abrir(string endereco = null)
    {
        App.Servidor = App.ServidorLoja = endereco ?? Endereco;
        Alertas.Clear();
        Resposta = a => true;
        FormsAppCompatActivity.Responder = a => { Alertas.Add(a.Title + ": " + a.Message); return Resposta(a); };
        var atividade = typeof(WelsaNia.Droid.MainActivity).Assembly.GetTypes()
            .First(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
        atividade.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(atividade), new object[] { null });
        return Application.Current.MainPage;
    }

    public static MainMasterPage Entrar(string nome, string senha) => Entrar((inicio)Novo(), nome, senha);

    public static MainMasterPage Entrar(inicio inicio, string nome, string senha)
    {
        inicio.FindByName<Entry>("txtNome").Text = nome;
        inicio.FindByName<Entry>("txtSenha").Text = senha;
        Tocar(inicio, "btn");
        return (MainMasterPage)Application.Current.MainPage;
    }

    // Taps the side menu's entry with that title and returns the page it opens.
    public static Page Menu(MainMasterPage menu, string titulo)
    {
        var lista = menu.FindByName<ListView>("paginaMestreList");
        lista.NotifyRowTapped(menu.menuList.FindIndex(m => m.Titulo == titulo), null);
        return Atual;
    }

    // The page in front: the last modal page, else the page on top of the menu's detail.
    public static Page Atual
    {
        get
        {
            var principal = Application.Current.MainPage;
            if (principal.Navigation.ModalStack.Count > 0)
                return principal.Navigation.ModalStack.Last();
            return principal is MasterDetailPage mestre ? ((NavigationPage)mestre.Detail).CurrentPage : principal;
        }
    }

    public static void Tocar(Page pagina, string botao) => ((IButtonController)pagina.FindByName<Button>(botao)).SendClicked();

    // Reads a code with the camera that the button opens; the camera reports it twice, as it can
    // before its page closes.
    public static void Ler(Page pagina, string botao, string codigo)
    {
        Tocar(pagina, botao);
        Esperar(() => Atual is ZXingScannerPage);
        var scanner = (ZXingScannerPage)Atual;
        scanner.Codigo.Text = codigo;
        ((IButtonController)scanner.Ler).SendClicked();
        ((IButtonController)scanner.Ler).SendClicked();
    }

    public static void Barra(Page pagina, string item) => ((IMenuItemController)pagina.ToolbarItems.First(t => t.Text == item)).Activate();

    public static void Digitar(Page pagina, string campo, string texto)
    {
        var entry = pagina.FindByName<Entry>(campo);
        entry.Text = texto;
        Tela.Desfocar(entry);
    }

    public static IEnumerable<T> Todos<T>(Element elemento) =>
        new[] { elemento }.OfType<T>().Concat(((IElementController)elemento).LogicalChildren.SelectMany(Todos<T>));

    public static Cell Linha(ListView lista, int indice) => ((ITemplatedItemsView<Cell>)lista).TemplatedItems[indice];

    public static void Esperar(Func<bool> condicao)
    {
        for (int i = 0; i < 200 && !condicao(); i++)
            Thread.Sleep(50);
        Assert.True(condicao());
    }

    public static string Url(Page pagina) => ((UrlWebViewSource)pagina.FindByName<WebView>("Browser").Source).Url;

    // The URL starts at the server, carries the parameters, and the server serves it.
    public static void Servida(string url, params string[] parametros)
    {
        Assert.StartsWith(Endereco + "/", url);
        foreach (var parametro in parametros)
            Assert.Contains(parametro, url);
        using (var cliente = new HttpClient())
            Assert.Contains(new Uri(url).AbsolutePath, cliente.GetStringAsync(url).Result);
    }
}
