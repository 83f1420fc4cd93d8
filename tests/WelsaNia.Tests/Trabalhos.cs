// One short test a job of the app, from the phone's start against the back office stand-in.
using System;
using System.Linq;
using WelsaNia;
using WelsaNia.Inventario;
using WelsaNia.Model;
using WelsaNia.Recebimento;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static Aplicativo;

/// <summary>
/// Drives each job of the app end to end. A test logs in through a helper and moves through the
/// pages with taps, typed text, toolbar items and camera reads. It then checks the page, the
/// alerts, the phone's local store (AcessoDB) or the server's data. Failures are made by pointing
/// App.Servidor at an address where requests fail, or by setting one of the server's lists to null
/// so that the query reading it throws. Both last only until the next test's Novo.
/// </summary>
public class Trabalhos
{
    [Fact]
    public void Inicio_ServidorForaAparelhoNovoEAparelhoRegistrado()
    {
        // Novo with an address where the start-up request fails shows a plain page with the
        // connection notice instead of the login page.
        var fora = (ContentPage)Novo("http://127.0.0.1:9");
        Assert.Equal("Verifique sua conexão", ((Label)((StackLayout)fora.Content).Children[0]).Text);

        // Started again on the same device at the server's address, the app shows the login page,
        // because no user holds this device's serie yet.
        Assert.IsType<inicio>(Abrir());
        // This overload calls Novo again, so the server data and the local store are fresh before
        // ADMIN logs in; the login stores the device's id as ADMIN's Serie.
        Entrar("ADMIN", "ADMIN");
        // Abrir keeps both the server data and the local store, so the registered device goes
        // straight to the menu with ADMIN's branch.
        Assert.IsType<MainMasterPage>(Abrir());
        Assert.Equal("001", App.Filial);
    }

    [Fact]
    public void Login_VazioErradoECerto()
    {
        var inicio = (inicio)Novo();
        var mensagem = inicio.FindByName<Label>("lbLogin");
        // An empty name and password give the invalid-user message.
        Tocar(inicio, "btn");
        Assert.Equal("Usuário inválido", mensagem.Text);

        inicio.FindByName<Entry>("txtNome").Text = "admin";
        inicio.FindByName<Entry>("txtSenha").Text = "errada";
        // Cleared so that the next assert proves the wrong password set the message again.
        mensagem.Text = "";
        Tocar(inicio, "btn");
        Assert.Equal("Usuário inválido", mensagem.Text);

        // The server compares name and password ignoring case, so "admin"/"admin" matches the seed
        // ADMIN, and App.USER gets the stored upper-case name.
        inicio.FindByName<Entry>("txtSenha").Text = "admin";
        Tocar(inicio, "btn");
        Assert.IsType<MainMasterPage>(Application.Current.MainPage);
        Assert.Equal(("001", "ADMIN", "ADMIN"), (App.Filial, App.USER, App.Cargo));
        // The login registers this device's id as the user's Serie through SelectSerie, which also
        // clears that serie from any other user holding it.
        Assert.Equal(Plugin.DeviceInfo.CrossDeviceInfo.Current.Id, Dados.Usuarios.Single(u => u.Nome == "ADMIN").Serie);
    }

    /// <summary>
    /// Logs in as ADMIN, opens the trocas page and imports the server's catalogue into the local
    /// store, then closes the import page and returns the trocas page.
    /// </summary>
    static Page Trocas()
    {
        var trocas = Menu(Entrar("ADMIN", "ADMIN"), "Lançamento de trocas");
        Barra(trocas, "Importar");
        Esperar(() => Atual is ImportarProdutos);
        Tocar(Atual, "btnImport");
        Esperar(() => Atual.FindByName<Label>("txtImportar").Text == "Processo concluído!");
        Atual.Navigation.PopAsync();
        return trocas;
    }

    [Fact]
    public void ImportarCadastro_EnchePaginaLocal()
    {
        var trocas = Trocas();
        var produtos = Dados.Produtos.Select(p => p.Ean).ToList();
        using (var dados = new AcessoDB())
        {
            // The local catalogue holds the server's products in the same order.
            Assert.Equal(produtos, dados.GetCadastro().Select(c => c.EAN));
            Assert.Equal("1002", dados.GetCadastro("7891000200209").COD);
        }

        // The server's catalogue query fails: the phone keeps its products and the button works again.
        Dados.Produtos = null;
        // With the list gone, the server's ListaCadastro throws on null and the import fails.
        Barra(trocas, "Importar");
        Esperar(() => Atual is ImportarProdutos);
        Tocar(Atual, "btnImport");
        // The button comes back enabled when the import ends, even though it failed.
        Esperar(() => Atual.FindByName<Button>("btnImport").IsEnabled);
        Assert.Equal("Falha na importação!", Atual.FindByName<Label>("txtImportar").Text);
        // The failed import left the earlier catalogue in place.
        using (var dados = new AcessoDB())
            Assert.Equal(produtos, dados.GetCadastro().Select(c => c.EAN));
    }

    [Fact]
    public void Trocas_CodigoDigitadoQuantidadeComVirgulaEGravada()
    {
        var trocas = Trocas();
        Assert.Equal("Filial número: 001", trocas.FindByName<Label>("lbFilial").Text);
        // Typing a code and leaving the field looks it up in the imported catalogue and fills in
        // the description and the product code.
        Digitar(trocas, "mycode", "7891000100103");
        Assert.Equal("ARROZ TIPO 1 5KG", trocas.FindByName<Entry>("lbRetorno").Text);
        Assert.Equal("1001", trocas.FindByName<Entry>("txtCodigo").Text);
        // A quantity with two separators is refused with an alert.
        trocas.FindByName<Entry>("txtQtd").Text = "2##5";
        Tocar(trocas, "Gravar");
        Esperar(() => Alertas.Contains("Gravar trocas: Digite a quantidade!"));
        trocas.FindByName<Entry>("txtQtd").Text = "2#5";
        // "2#5" reads back as "2,5", so the entry turns # into the decimal comma, and the saved
        // record then holds 2.5.
        Assert.Equal("2,5", trocas.FindByName<Entry>("txtQtd").Text);
        Tocar(trocas, "Gravar");
        Esperar(() => Alertas.Contains("Gravar trocas: Produto incluído com sucesso!"));
        using (var dados = new AcessoDB())
        {
            var troca = dados.GetTrocas().Single();
            Assert.Equal(("7891000100103", "1001", "001", 2.5), (troca.EAN, troca.COD, troca.Filial, troca.QTD));
        }
        // After a save, the code field is emptied for the next product.
        Assert.Equal("", trocas.FindByName<Entry>("mycode").Text);
    }

    [Fact]
    public void Trocas_CodigoLidoDesconhecidoLimpaCampos()
    {
        var trocas = Trocas();
        // A known code is typed first, so the later clearing of its fields can be seen.
        Digitar(trocas, "mycode", "7891000300305");
        Assert.Equal("1003", trocas.FindByName<Entry>("txtCodigo").Text);
        // The camera reports the unknown code twice; Assert.Single below shows that the not-found
        // alert still comes only once.
        Ler(trocas, "scan", "7890000000000");
        Esperar(() => Atual == trocas);
        Assert.Equal("7890000000000", trocas.FindByName<Entry>("mycode").Text);
        Assert.Single(Alertas, "Trocas: Produto não localizado, atualize a lista offline");
        // The code stays as read, while the description and the product code are emptied.
        Assert.Equal(("", ""), (trocas.FindByName<Entry>("lbRetorno").Text, trocas.FindByName<Entry>("txtCodigo").Text));
    }

    [Fact]
    public void ListaTrocas_TotalApagarExportarERelatorio()
    {
        // No import here: the three records go straight into the local store, two for branch 001
        // and one for 002.
        var trocas = Menu(Entrar("ADMIN", "ADMIN"), "Lançamento de trocas");
        using (var dados = new AcessoDB())
        {
            dados.InserirTrocas(new Trocas { EAN = "7891000100103", COD = "1001", Descricao = "ARROZ TIPO 1 5KG", Filial = "001", QTD = 3 });
            dados.InserirTrocas(new Trocas { EAN = "7891000200209", COD = "1002", Descricao = "FEIJAO CARIOCA 1KG", Filial = "001", QTD = 1.5 });
            dados.InserirTrocas(new Trocas { EAN = "7891000500507", COD = "1005", Descricao = "CAFE TORRADO 500G", Filial = "002", QTD = 1 });
        }
        Barra(trocas, "Lista");
        Esperar(() => Atual is ListaTrocas);
        var lista = Atual;
        // Only the two records of the user's branch 001 are counted.
        Assert.Equal("Total de registros:2", lista.FindByName<Label>("lbTotalTrocas").Text);

        // Tapping a row asks to delete it, and the default answer accepts, so ARROZ is gone and
        // only FEIJAO of branch 001 is left to export.
        lista.FindByName<ListView>("lvTrocas").NotifyRowTapped(0, null);
        Esperar(() => Alertas.Contains("CUIDADO: Apagar o item:ARROZ TIPO 1 5KG"));

        // The server can't be reached: nothing counts as exported and the phone keeps its records.
        App.Servidor = "http://127.0.0.1:9";
        Barra(lista, "Exportar");
        // The failed export sends nothing and keeps both remaining local records: FEIJAO and the
        // one for branch 002.
        Esperar(() => Alertas.Contains("Exportar trocas: Ocorreu um erro. na exportação."));
        Assert.Empty(Dados.Trocas);
        using (var dados = new AcessoDB())
            Assert.Equal(2, dados.GetTrocas().Count);

        App.Servidor = Endereco;
        Barra(lista, "Exportar");
        Esperar(() => Alertas.Contains("Exportar trocas: Exportação concluída e base local apagada"));
        // One record reaches the server, shaped by the app: 1002 padded to 01002, the description
        // with a trailing space, 1.5 written as "1,5", and the user added.
        var exportada = Dados.Trocas.Single();
        Assert.Equal(("7891000200209", "01002", "FEIJAO CARIOCA 1KG ", "1,5", "001", "ADMIN"),
            (exportada.EAN, exportada.COD, exportada.DESCR, exportada.QTD, exportada.Filial, exportada.USER));
        // A successful export deletes only the exported branch's records.
        using (var dados = new AcessoDB())
            Assert.Equal(new[] { "002" }, dados.GetTrocas().Select(t => t.Filial));

        Barra(lista, "Rel. Exportados");
        Esperar(() => Atual is relTrocas2);
        // The report of exported items loads a server page for this branch and user.
        Servida(Url(Atual), "/meldario/trocas/reltrocas.aspx", "FILIAL=001", "USER=ADMIN");
    }

    [Fact]
    public void ConsultaEstoque_CodigoNaPagina()
    {
        var pagina = Menu(Entrar("ADMIN", "ADMIN"), "Consultar Movimentação");
        pagina.FindByName<Entry>("mycode").Text = "7891000100103";
        // The typed code goes into the EAN parameter of the page loaded in the WebView.
        Tocar(pagina, "btnconsultar");
        Servida(Url(pagina), "/meldario/frmconsped.aspx", "EAN=7891000100103");
    }

    [Fact]
    public void AuditoriaPrecos_FilialECodigoNaPagina()
    {
        var pagina = Menu(Entrar("ADMIN", "ADMIN"), "Auditoria de preços");
        // The branch is filled in from login.
        Assert.Equal("001", pagina.FindByName<Entry>("filial").Text);
        pagina.FindByName<Entry>("mycode").Text = "7891000200209";
        Tocar(pagina, "btnconsultar");
        Servida(Url(pagina), "/lojaexemplo/frmAudPreco.aspx", "EAN=7891000200209", "LOJA=001");
        // The toolbar's Listar loads the branch's price list into the same WebView.
        Barra(pagina, "Listar");
        Servida(Url(pagina), "/lojaexemplo/frmlistaprc.aspx", "FILIAL=001");
    }

    [Fact]
    public void Rupturas_PaginaDoServidor()
    {
        // This page loads its URL as it opens, with no input.
        Servida(Url(Menu(Entrar("ADMIN", "ADMIN"), "Rupturas de Venda")), "/meldario/vda2/ruptura.aspx");
    }

    [Fact]
    public void VendasOnline_PaginaInicialEBotoes()
    {
        // ADMIN's menu opens on VendaOn, which loads its first report for the user at once.
        var pagina = ((NavigationPage)Entrar("ADMIN", "ADMIN").Detail).CurrentPage;
        Servida(Url(pagina), "/lojaweb/vda2/nvda1.aspx", "user=ADMIN");
        ((IButtonController)Todos<Button>(pagina).Single(b => b.Text == "Vda Online 2")).SendClicked();
        // The button is found anywhere in the page's logical tree and loads the second report into
        // the same WebView.
        Servida(Url(pagina), "/lojaweb/vda2/nvda2.aspx", "user=ADMIN");
    }

    [Fact]
    public void Gerencial_PaginaDaLoja()
    {
        // BEATRIZ's branch, 001, goes into the loja parameter.
        Servida(Url(Menu(Entrar("BEATRIZ", "B123"), "Gerencial")), "/meldario/menuGerencial.aspx", "loja=001");
    }

    [Fact]
    public void AlterarPreco_CodigoNaPagina()
    {
        var pagina = Menu(Entrar("ADMIN", "ADMIN"), "Alterar Preço");
        pagina.FindByName<Entry>("mycode").Text = "789 100&1";
        Tocar(pagina, "btnconsultar");
        // The space and the & are escaped as %20 and %26, so the whole code stays one EAN value
        // instead of splitting the query.
        Servida(Url(pagina), "/lojaprecos/vda2/admPreco.aspx", "EAN=789%20100%261", "USER=ADMIN");
    }

    [Fact]
    public void AuditoriaPromocao_BotaoOkConsultaCodigo()
    {
        var pagina = Menu(Entrar("ADMIN", "ADMIN"), "Auditoria de Promoção");
        pagina.FindByName<Entry>("mycode").Text = "7891000500507";
        Tocar(pagina, "btnconsultar");
        Servida(Url(pagina), "/app/vda2/AuditPromocao.aspx", "EAN=7891000500507", "USER=ADMIN");
    }

    [Fact]
    public void Transferencias_ColetaParaOutraFilial()
    {
        var pagina = Menu(Entrar("ADMIN", "ADMIN"), "Transferências");
        // The page first loads the transfer list for the user's branch.
        Servida(Url(pagina), "/loja/transfer/transflojas2.aspx", "Filial=001", "USER=ADMIN");
        // Destination "2" is padded to 002, and the page switches to the collection from 001 to
        // 002 and shows the code field.
        Digitar(pagina, "filialE", "2");
        Servida(Url(pagina), "/loja/transfer/transfercoleta2.aspx", "FilialS=001", "FilialE=002", "USER=ADMIN");
        Assert.True(pagina.FindByName<Entry>("mycode").IsVisible);
    }

    [Fact]
    public void OutrasConsultas_PaginaDaLoja()
    {
        var pagina = Menu(Entrar("EDUARDO", "E123"), "Outras consultas");
        Assert.IsType<Menu_base>(pagina);
        // EDUARDO's branch is 003.
        Servida(Url(pagina), "/loja/menu_base.aspx", "LOJA=003");
    }

    [Fact]
    public void Inventarios_ListaAbertoFechadoEContagem()
    {
        var pagina = Menu(Entrar("ADMIN", "ADMIN"), "Inventários");
        var lista = pagina.FindByName<ListView>("lstView");
        // The inventory list fills in the background, so the test waits for its source.
        Esperar(() => lista.ItemsSource != null);
        // The open inventory comes first, then the closed one.
        Assert.Equal(new[] { "2612010800 2026-12-01 Aberto", "2611030900 2026-11-03 Fechado" },
            lista.ItemsSource.Cast<ClsInventario>().Select(i => i.ID + " " + i.Data + " " + i.Aberto));

        // Even the closed inventory opens the count page, with the branch and the inventory number
        // filled in.
        lista.NotifyRowTapped(1, null);
        Esperar(() => Atual is IncluirInventario);
        var contagem = Atual;
        Assert.Equal(("001", "2611030900"), (contagem.FindByName<Entry>("filial").Text, contagem.FindByName<Entry>("NumInventario").Text));
        // Area index 1 is sent as AREA=DEPOSITO.
        contagem.FindByName<Picker>("PkArea").SelectedIndex = 1;
        contagem.FindByName<Entry>("mycode").Text = "7891000100103";
        Tocar(contagem, "btnconsultar");
        Servida(Url(contagem), "/estoque/inventario/contagem.aspx", "InvID=2611030900", "EAN=7891000100103", "Loja=001", "AREA=DEPOSITO");
        // A camera read stays on the count page and reloads it with the code that was read and the
        // same area.
        Ler(contagem, "btnScanner", "7891000200209");
        Assert.Same(contagem, Atual);
        Servida(Url(contagem), "/estoque/inventario/contagem.aspx", "EAN=7891000200209", "AREA=DEPOSITO");

        // Back on the list, its Importar opens the external-inventory import page for the branch.
        contagem.Navigation.PopAsync();
        Barra(pagina, "Importar");
        Esperar(() => Atual is ImportarInventario);
        Servida(Url(Atual), "/exemplo/inventario/importarInvExterno.aspx", "LOJA=001");
    }

    static ListaNotaRecebimento Recebimento()
    {
        // Opens the receipt page as ADMIN, whose store field shows 001, and sets the entry date to
        // the day the seed invoices carry.
        var pagina = (ListaNotaRecebimento)Menu(Entrar("ADMIN", "ADMIN"), "Recebimento");
        Assert.Equal("001", pagina.FindByName<Editor>("edLoja").Text);
        pagina.FindByName<DatePicker>("DtEntrada").Date = new DateTime(2026, 12, 10);
        return pagina;
    }

    /// <summary>
    /// Lists the day's invoices, opens the products of the invoice at that row, and returns that
    /// page once it is in front.
    /// </summary>
    internal static ListaProdutoRecebimento ProdutosDaNota(int linha)
    {
        var notas = Recebimento();
        Tocar(notas, "btOk");
        notas.FindByName<ListView>("MyListView").NotifyRowTapped(linha, null);
        Esperar(() => Atual is ListaProdutoRecebimento);
        return (ListaProdutoRecebimento)Atual;
    }

    // Types a quantity and picks a date in a product row of the invoice, then taps its Gravar.
    internal static void GravarLinha(ListaProdutoRecebimento produtos, int linha, string quantidade, DateTime validade)
    {
        // Each product row is a ViewCell: its first Entry takes the quantity, its first DatePicker
        // the validity date, and its only Button is the row's Gravar.
        var celula = (ViewCell)Linha(produtos.FindByName<ListView>("MyListView"), linha);
        Todos<Entry>(celula.View).First().Text = quantidade;
        Todos<DatePicker>(celula.View).First().Date = validade;
        ((IButtonController)Todos<Button>(celula.View).Single()).SendClicked();
    }

    [Fact]
    public void Recebimento_NotasDoDiaProdutosEQuantidadeGravada()
    {
        var notas = Recebimento();
        Tocar(notas, "btOk");
        // The day's three invoices appear in this order; the first, 34501, is entry 5001 on the
        // server.
        Assert.Equal(new[] { "34501", "34502", "8812" }, notas.FindByName<ListView>("MyListView").ItemsSource.Cast<ExpRecebimento>().Select(n => n.Nota));

        var produtos = ProdutosDaNota(0);
        Assert.Equal("Nota Fiscal:34501", produtos.FindByName<Label>("lbNota").Text);
        var validade = DateTime.Today.AddDays(40);
        // The server keeps quantities as sent, so "3#5" arrives as "3,5"; it stores the date
        // alone, which equals Today plus 40 days.
        GravarLinha(produtos, 1, "3#5", validade);
        Esperar(() => Alertas.Contains("Atualização: Processo concluído!"));
        var item = Dados.Notas.Single(n => n.CodigoNotaEntrada == "5001").Itens[1];
        Assert.Equal(("3,5", validade), (item.Qtd1, item.DataValidade));

        // The server fails: the rows not saved are named, and a list that can't be loaded is reported.
        Dados.Notas = null;
        // With the invoices gone, the update throws on the server; although only row 0's button
        // was tapped, the alert names both products, 1001 and 1002.
        GravarLinha(produtos, 0, "1", validade);
        Esperar(() => Alertas.Contains("Atualização: Produtos não gravados: 1001 1002"));
        produtos.Navigation.PopAsync();
        // Reopening the invoice now fails to load its products, and the page says so.
        Atual.FindByName<ListView>("MyListView").NotifyRowTapped(0, null);
        Esperar(() => Alertas.Contains("Atualização: Falha ao carregar os produtos da nota!"));
    }

    [Fact]
    public void Recebimento_ScannerAchaCodigoNaNotaEGrava()
    {
        var produtos = ProdutosDaNota(0);
        // The product list's scan button opens the receipt scanner page, whose own scan button
        // reads a code and stays in front.
        Tocar(produtos, "scan");
        Esperar(() => Atual is ScannerRecebimento);
        var scanner = Atual;
        Ler(scanner, "scan", "7891000200209");
        Assert.Same(scanner, Atual);
        var item = Dados.Notas.Single(n => n.CodigoNotaEntrada == "5001").Itens[1];
        var terceira = DateTime.Today.AddDays(60);
        (item.Qtd3, item.DataValidade3) = ("2", terceira);
        // OK looks the code up in the invoice on the server and loads the item, including the
        // third quantity and date set just above.
        Tocar(scanner, "btnOK");
        Esperar(() => scanner.FindByName<Label>("txtDescr").Text == "FEIJAO CARIOCA 1KG");
        scanner.FindByName<Editor>("editQtd1").Text = "4";
        var validade = DateTime.Today.AddDays(30);
        scanner.FindByName<DatePicker>("DtValAte1").Date = validade;

        // The server fails: the page says so and keeps what was typed.
        var notas = Dados.Notas;
        // Both OK and Gravar then meet the throwing server, giving the same alert twice while the
        // scanner page stays in front.
        Dados.Notas = null;
        Tocar(scanner, "btnOK");
        Tocar(scanner, "btnGravar");
        Esperar(() => Alertas.Count(a => a == "ERRO: Servidor não localizado") == 2);
        Assert.Same(scanner, Atual);
        Dados.Notas = notas;

        Tocar(scanner, "btnGravar");
        Esperar(() => Atual == produtos);
        Assert.Contains("Atualização: Produto 1002 atualizado!", Alertas);
        // The server overwrites all three quantities and dates on each update, so the surviving
        // Qtd3 and DataValidade3 show that the page sent back what OK had loaded.
        Assert.Equal(("4", validade, "2", terceira), (item.Qtd1, item.DataValidade, item.Qtd3, item.DataValidade3));
        // Back on the product list, row 1 (product 1002) shows the new quantity.
        Assert.Equal("4", produtos.FindByName<ListView>("MyListView").ItemsSource.Cast<ExpRecebimento>().ElementAt(1).Qtd1);
    }

    [Fact]
    public void Agrupamento_JuntaNotasDoFornecedor()
    {
        var notas = Recebimento();
        Barra(notas, "Agrupar");
        Esperar(() => Atual is WelsaNia.recebimento.ListaFornAgrupado);
        var fornecedores = Atual.FindByName<ListView>("MyListView");
        // The suppliers of the day's invoices, one line for each distinct CNPJ and name.
        Assert.Equal(new[] { "DISTRIBUIDORA SUL LTDA", "CAFEEIRA MINAS SA" }, fornecedores.ItemsSource.Cast<clsListaNotaAgrupada>().Select(f => f.Razao));
        // Choosing the first supplier joins its two invoices and returns to the invoice list.
        fornecedores.NotifyRowTapped(0, null);
        Esperar(() => Atual == notas);
        Tocar(notas, "btOk");
        // The server removes the joined invoices and appends the new one, so it lists after 8812,
        // with the numbers joined by a slash and the items of both invoices.
        Assert.Equal(new[] { "8812", "34501/34502" }, notas.FindByName<ListView>("MyListView").ItemsSource.Cast<ExpRecebimento>().Select(n => n.Nota));
        Assert.Equal(3, Dados.Notas.Single(n => n.Nota == "34501/34502").Itens.Count);
    }

    [Fact]
    public void NotasEmTransito_DaLoja()
    {
        var notas = Recebimento();
        Barra(notas, "NFs em trânsito");
        Esperar(() => Atual is WelsaNia.recebimento.ListarNotaEmTransito);
        // Amounts appear with a decimal comma and dot thousands, as in 1.520,00.
        Assert.Equal(new[] { "90011 LOJA CENTRO 1.520,00", "90012 LOJA BAIRRO 310,40" },
            Atual.FindByName<ListView>("MyListView").ItemsSource.Cast<ClsNotaEmTransito>().Select(n => n.NumNF + " " + n.Fantasia + " " + n.Valor));
    }

    [Fact]
    public void ProdutosEmTransito_ComTotal()
    {
        var notas = Recebimento();
        Barra(notas, "Produtos em trânsito");
        Esperar(() => Atual is WelsaNia.recebimento.ListarPRDemTransito);
        // Each total equals quantity times unit value: 10 × 25,90 = 259,00 and 2,5 × 8,00 = 20,00.
        Assert.Equal(new[] { "1001 10 25,90 259,00", "1003 2,5 8,00 20,00" },
            Atual.FindByName<ListView>("MyListView").ItemsSource.Cast<ClsProdutoTransito>().Select(p => p.codprod + " " + p.qtd + " " + p.valor + " " + p.total));
    }

    [Fact]
    public void Administrador_NovoUsuarioEntraComSuaFuncao()
    {
        var admin = Menu(Entrar("ADMIN", "ADMIN"), "Administrador");
        admin.FindByName<Picker>("pckCargo").SelectedIndex = 2;
        admin.FindByName<Entry>("txtFilial").Text = "004";
        // Role index 2 and branch 004 but no name or password: the server refuses, and the page
        // shows the server's message.
        Tocar(admin, "btn");
        Assert.Equal("Preencha loja, nome, senha e cargo", admin.FindByName<Label>("lbLogin").Text);
        App.Servidor = "http://127.0.0.1:9";
        // With no server, the page raises the connection alert instead.
        Tocar(admin, "btn");
        Assert.Contains("ERRO: Servidor não localizado", Alertas);
        App.Servidor = Endereco;
        admin.FindByName<Entry>("txtNome").Text = "fabio";
        admin.FindByName<Entry>("txtSenha").Text = "f1";
        Tocar(admin, "btn");
        // The page shows the name in upper case, and the later login returns FABIO as the stored
        // name, so the app sent it that way.
        Assert.Equal("FABIO", admin.FindByName<Label>("lbLogin").Text);

        Barra(admin, "Listar");
        Esperar(() => Atual is lstUser02);
        Servida(Url(Atual), "/fontenova/frmlstuser.aspx");

        // Every device registration is cleared, so the reopened app shows the login page instead
        // of entering as ADMIN, whose login registered this device.
        Dados.Usuarios.ForEach(u => u.Serie = null);
        // The lower-case name matches because the server ignores case; the new user gets branch
        // 004 and the role picked at index 2.
        Entrar((inicio)Abrir(), "fabio", "f1");
        Assert.Equal(("004", "FABIO", "GERENTE"), (App.Filial, App.USER, App.Cargo));
    }
}
