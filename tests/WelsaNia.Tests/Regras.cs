// The rules the jobs rest on: the menu each role gets, the receipt's date rule, the transfer's
// branch rule and the local notice when the server can't be reached.
using System;
using System.Linq;
using WelsaNia;
using Xamarin.Forms;
using Xunit;
using static Aplicativo;

/// <summary>
/// Every test starts from Entrar, or from a helper that calls it, and so from Novo. Novo reloads
/// the server's seed data, opens an empty local store and points App.Servidor back at the server.
/// An address changed inside one test therefore never reaches the next.
/// </summary>
public class Regras
{
    /// <summary>
    /// Each row is a seed user with its password, the page type the menu's detail opens on, and the
    /// exact menu titles in order.
    /// </summary>
    [Theory]
    [InlineData("EDUARDO", "E123", typeof(AudiPreco), "Lançamento de trocas", "Consultar Movimentação", "Auditoria de preços", "Rupturas de Venda", "Recebimento", "Transferências", "Inventários", "Outras consultas")]
    [InlineData("DANIELA", "D123", typeof(AudiPreco), "Lançamento de trocas", "Consultar Movimentação", "Auditoria de preços", "Gerencial", "Rupturas de Venda", "Recebimento", "Alterar Preço", "Transferências", "Inventários", "Outras consultas")]
    [InlineData("CARLOS", "C123", typeof(VendaOn), "Lançamento de trocas", "Margem Online", "Consultar Movimentação", "Auditoria de preços", "Gerencial", "Rupturas de Venda", "Recebimento", "Transferências", "Inventários")]
    [InlineData("BEATRIZ", "B123", typeof(VendaOn), "Lançamento de trocas", "Margem Online", "Consultar Movimentação", "Auditoria de preços", "Gerencial", "Rupturas de Venda", "Alterar Preço", "Auditoria de Promoção", "Transferências", "Inventários")]
    [InlineData("ADMIN", "ADMIN", typeof(VendaOn), "Lançamento de trocas", "Margem Online", "Consultar Movimentação", "Auditoria de preços", "Gerencial", "Rupturas de Venda", "Alterar Preço", "Auditoria de Promoção", "Transferências", "Inventários", "Recebimento", "Administrador")]
    public void Menu_CadaFuncaoComSuasPaginas(string nome, string senha, Type inicial, params string[] titulos)
    {
        var menu = Entrar(nome, senha);
        Assert.Equal(titulos, menu.menuList.Select(m => m.Titulo));
        Assert.IsType(inicial, ((NavigationPage)menu.Detail).CurrentPage);
        Assert.Equal(" Usuário:" + nome, menu.FindByName<Label>("txtUserMenu").Text);
        // The entries for trocas, receipt, transfers and inventories must each carry the logged-in
        // user's branch in Loja.
        foreach (var item in menu.menuList.Where(m => new[] { "Lançamento de trocas", "Recebimento", "Transferências", "Inventários" }.Contains(m.Titulo)))
            Assert.Equal(App.Filial, item.Loja);
    }

    [Fact]
    public void Recebimento_DataAteAmanhaRecusadaENadaEnviado()
    {
        var produtos = Trabalhos.ProdutosDaNota(0);
        // A validity date of tomorrow is refused on the product list, and the alert names product
        // 1001.
        Trabalhos.GravarLinha(produtos, 0, "2", DateTime.Today.AddDays(1));
        Esperar(() => Alertas.Contains("Atualização: Data inválida para o código.:1001"));
        Assert.DoesNotContain("Atualização: Processo concluído!", Alertas);

        Tocar(produtos, "scan");
        Esperar(() => Atual is ScannerRecebimento);
        var scanner = Atual;
        scanner.FindByName<Entry>("mycode").Text = "7891000200209";
        Tocar(scanner, "btnOK");
        scanner.FindByName<Editor>("editQtd2").Text = "1";
        // Today's date is refused too on the scanner page, which stays in front after the alert.
        scanner.FindByName<DatePicker>("DtValAte2").Date = DateTime.Today;
        Tocar(scanner, "btnGravar");
        Esperar(() => Alertas.Contains("Atualização: Data inválida para o código.:1002"));
        Assert.Same(scanner, Atual);

        // Neither refusal reached the server: every item of invoice 5001 keeps its empty
        // quantities and null date.
        Assert.All(Dados.Notas.Single(n => n.CodigoNotaEntrada == "5001").Itens, i => Assert.Equal(("", "", null), (i.Qtd1, i.Qtd2, i.DataValidade)));
    }

    [Fact]
    public void Transferencia_ParaAMesmaFilialRecusada()
    {
        var pagina = Menu(Entrar("ADMIN", "ADMIN"), "Transferências");
        Assert.False(pagina.FindByName<Entry>("filial").IsEnabled);
        // Destination "1" names the user's own branch 001; the transfer test in Trabalhos shows
        // "2" becoming FilialE=002.
        Digitar(pagina, "filialE", "1");
        Assert.Contains("ERRO: Filial inválida!", Alertas);
        Assert.Null(Url(pagina));
        Assert.False(pagina.FindByName<Entry>("mycode").IsVisible);
    }

    [Fact]
    public void ServidorFora_PaginaMostraAvisoLocal()
    {
        var menu = Entrar("ADMIN", "ADMIN");
        // Changed after login, so the login still reaches the server and only the page opened next
        // fails to connect.
        App.Servidor = "http://127.0.0.1:9";
        var pagina = Menu(menu, "Rupturas de Venda");
        Assert.Contains("Falha de conexão!", ((HtmlWebViewSource)pagina.FindByName<WebView>("Browser").Source).Html);
    }
}
