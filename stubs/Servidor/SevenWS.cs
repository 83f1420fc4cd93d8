// Stand-in for the back office's SevenWS web service: SOAP 1.1, document/literal wrapped, namespace
// http://tempuri.org/, as ASMX answers it (a DataSet result holds its XML schema and a diffgram).
using System.Data;
using System.Globalization;
using System.Text.Json;
using System.Xml.Linq;

namespace Servidor;

public class SevenWS
{
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Tempuri = "http://tempuri.org/";

    readonly Func<Dados> _dados;

    public SevenWS(Func<Dados> dados) => _dados = dados;

    public async Task Atender(HttpContext contexto)
    {
        var pedido = await XDocument.LoadAsync(contexto.Request.Body, LoadOptions.None, contexto.RequestAborted);
        // The operation is taken from the body's first element and the SOAPAction header is
        // ignored, whereas ASMX routes on that header by default.
        var operacao = pedido.Root?.Element(Soap + "Body")?.Elements().FirstOrDefault();
        // A missing argument reads as an empty string here, where ASMX passes null for a missing
        // string parameter.
        string Arg(string nome) => (string)operacao.Element(Tempuri + nome) ?? "";

        object resultado;
        var dados = _dados();
        lock (dados)
        {
            resultado = operacao?.Name.LocalName switch
            {
                "Login" => Login(dados, Arg("NOME"), Arg("SENHA")),
                "IncluirLogin" => IncluirLogin(dados, Arg("LOJA"), Arg("NOME"), Arg("SENHA"), Arg("CARGO")),
                "SelectSerie" => SelectSerie(dados, Arg("LOJA"), Arg("NOME"), Arg("SERIE")),
                "SelectApenasSerie" => SelectApenasSerie(dados, Arg("SERIE")),
                "GravarItem" => GravarItem(dados, new Troca { EAN = Arg("EAN"), COD = Arg("COD"), DESCR = Arg("DESCR"), QTD = Arg("QTD"), Filial = Arg("Filial"), id = Arg("id"), USER = Arg("USER") }),
                "ListaCadastro" => ListaCadastro(dados),
                "SelecionaItemEstq" => SelecionaItemEstq(dados, Arg("EAN")),
                "ListaNotas" => ListaNotas(dados, Arg("Data"), Arg("Loja")),
                "ListaNotasAgrupadas" => ListaNotasAgrupadas(dados, Arg("Data"), Arg("Loja")),
                "GetListarProdutoAgrupadaGerencial" => Agrupar(dados, Arg("CNPJ"), Arg("RAZAO"), Arg("Data"), Arg("Loja")),
                "GetListarProdutoPorNotaGerencial" => ProdutosDaNota(dados, Arg("CodigoEntrada"), Arg("Loja"), null),
                "GetListarProdutoNFScannerGerencial" => ProdutosDaNota(dados, Arg("CodigoEntrada"), Arg("Loja"), Arg("CodEan")),
                "AtualizarProdutoNFGerencial2" => AtualizarProduto(dados, Arg("CodigoEntrada"), Arg("Loja"), Arg("CodProd"),
                    new[] { Arg("Qtd1"), Arg("Qtd2"), Arg("Qtd3") }, new[] { Arg("Data1"), Arg("Data2"), Arg("Data3") }),
                _ => null
            };
        }

        contexto.Response.ContentType = "text/xml; charset=utf-8";
        XElement corpo;
        if (resultado == null)
        {
            contexto.Response.StatusCode = 500;
            corpo = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"),
                new XElement("faultstring", "Operação desconhecida: " + operacao?.Name.LocalName));
        }
        else
        {
            var nome = operacao.Name.LocalName;
            var valor = new XElement(Tempuri + (nome + "Result"));
            if (resultado is DataSet ds)
            {
                var diffgram = new StringWriter();
                ds.WriteXml(diffgram, XmlWriteMode.DiffGram);
                valor.Add(XDocument.Parse(ds.GetXmlSchema()).Root, XDocument.Parse(diffgram.ToString()).Root);
            }
            else
                valor.Value = (string)resultado;
            corpo = new XElement(Tempuri + (nome + "Response"), valor);
        }
        var resposta = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", corpo)));
        await contexto.Response.WriteAsync(resposta.ToString());
    }

    static bool Igual(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    static string Login(Dados dados, string nome, string senha)
    {
        var usuario = dados.Usuarios.FirstOrDefault(u => Igual(u.Nome, nome) && Igual(u.Senha, senha));
        return usuario == null ? "Usuario invalido" : usuario.Loja + ";" + usuario.Nome + ";" + usuario.Cargo;
    }

    static string IncluirLogin(Dados dados, string loja, string nome, string senha, string cargo)
    {
        if (new[] { loja, nome, senha, cargo }.Any(string.IsNullOrWhiteSpace))
            return "Preencha loja, nome, senha e cargo";
        if (dados.Usuarios.Any(u => Igual(u.Nome, nome)))
            return "Usuario ja cadastrado: " + nome;
        dados.Usuarios.Add(new Usuario { Loja = loja, Nome = nome, Senha = senha, Cargo = cargo });
        return nome + ";" + loja + ";" + cargo;
    }

    static string SelectSerie(Dados dados, string loja, string nome, string serie)
    {
        var usuario = dados.Usuarios.FirstOrDefault(u => Igual(u.Nome, nome) && u.Loja == loja);
        if (usuario == null || string.IsNullOrEmpty(serie))
            return "Usuario invalido";
        foreach (var outro in dados.Usuarios.Where(u => u.Serie == serie))
            outro.Serie = null;
        usuario.Serie = serie;
        return "OK";
    }

    static string SelectApenasSerie(Dados dados, string serie)
    {
        var usuario = dados.Usuarios.FirstOrDefault(u => !string.IsNullOrEmpty(serie) && u.Serie == serie);
        return usuario == null ? "Aparelho nao cadastrado" : serie + ";" + usuario.Loja + ";" + usuario.Nome + ";" + usuario.Cargo;
    }

    static string GravarItem(Dados dados, Troca troca)
    {
        if (string.IsNullOrWhiteSpace(troca.EAN) || string.IsNullOrWhiteSpace(troca.QTD))
            return "EAN e quantidade obrigatorios";
        dados.Trocas.Add(troca);
        return "OK";
    }

    static DataSet Tabela(params string[] colunas)
    {
        var ds = new DataSet();
        var tabela = ds.Tables.Add("Table");
        foreach (var coluna in colunas)
            tabela.Columns.Add(coluna);
        return ds;
    }

    static DataSet ListaCadastro(Dados dados)
    {
        var ds = Tabela("prd_codigo", "prd_descricao", "prd_ean");
        foreach (var p in dados.Produtos)
            ds.Tables[0].Rows.Add(p.Codigo, p.Descricao, p.Ean);
        return ds;
    }

    static DataSet SelecionaItemEstq(Dados dados, string ean)
    {
        var ds = Tabela("prd_codigo", "prd_descricao", "loja", "estoque");
        foreach (var p in dados.Produtos.Where(p => p.Ean == ean))
            foreach (var estoque in p.Estoque)
                ds.Tables[0].Rows.Add(p.Codigo, p.Descricao, estoque.Key, estoque.Value.ToString(Dados.Brasil));
        return ds;
    }

    static IEnumerable<NotaEntrada> NotasDoDia(Dados dados, string data, string loja) =>
        dados.Notas.Where(n => n.Data == data && n.Loja == loja);

    static string ListaNotas(Dados dados, string data, string loja) =>
        JsonSerializer.Serialize(NotasDoDia(dados, data, loja).Select(n => new { n.CodigoNotaEntrada, n.Loja, n.Nota, n.Razao }));

    static string ListaNotasAgrupadas(Dados dados, string data, string loja) =>
        JsonSerializer.Serialize(NotasDoDia(dados, data, loja).Select(n => new { n.Cnpj, n.Razao }).Distinct());

    // Joins the supplier's invoices of the day into one new entry that holds all their items.
    static string Agrupar(Dados dados, string cnpj, string razao, string data, string loja)
    {
        var notas = NotasDoDia(dados, data, loja).Where(n => n.Cnpj == cnpj).ToList();
        if (notas.Count == 0)
            return "Nenhuma nota do fornecedor " + cnpj + " em " + data;
        var agrupada = new NotaEntrada
        {
            CodigoNotaEntrada = (dados.Notas.Max(n => long.Parse(n.CodigoNotaEntrada)) + 1).ToString(),
            Loja = loja,
            Data = data,
            Nota = string.Join("/", notas.Select(n => n.Nota)),
            Cnpj = cnpj,
            Razao = string.IsNullOrEmpty(razao) ? notas[0].Razao : razao,
            Itens = notas.SelectMany(n => n.Itens).ToList()
        };
        dados.Notas.RemoveAll(notas.Contains);
        dados.Notas.Add(agrupada);
        return agrupada.CodigoNotaEntrada;
    }

    static string Data(DateTime? data) => (data ?? new DateTime(1900, 1, 1)).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

    static string ProdutosDaNota(Dados dados, string codigo, string loja, string ean)
    {
        var nota = dados.Notas.FirstOrDefault(n => n.CodigoNotaEntrada == codigo && n.Loja == loja);
        var itens = nota?.Itens.Where(i => ean == null || i.Ean == ean) ?? Enumerable.Empty<ItemNota>();
        return JsonSerializer.Serialize(itens.Select(i => new
        {
            nota.CodigoNotaEntrada, nota.Loja, nota.Nota, i.CodigoProduto, i.Ean, i.Descr, i.Qtd1, i.Qtd2, i.Qtd3,
            DataValidade = Data(i.DataValidade), DataValidade2 = Data(i.DataValidade2), DataValidade3 = Data(i.DataValidade3)
        }));
    }

    // Quantities are kept as typed; dates arrive in the phone's format (pt-BR).
    static string AtualizarProduto(Dados dados, string codigo, string loja, string produto, string[] quantidades, string[] datas)
    {
        var item = dados.Notas.FirstOrDefault(n => n.CodigoNotaEntrada == codigo && n.Loja == loja)?.Itens.FirstOrDefault(i => i.CodigoProduto == produto);
        if (item == null)
            return "Produto " + produto + " nao encontrado na entrada " + codigo;
        var lidas = new DateTime?[3];
        for (int i = 0; i < 3; i++)
        {
            if (string.IsNullOrWhiteSpace(datas[i]))
                continue;
            if (!DateTime.TryParse(datas[i], Dados.Brasil, DateTimeStyles.None, out var data))
                return "Data invalida: " + datas[i];
            lidas[i] = data.Date;
        }
        (item.Qtd1, item.Qtd2, item.Qtd3) = (quantidades[0], quantidades[1], quantidades[2]);
        (item.DataValidade, item.DataValidade2, item.DataValidade3) = (lidas[0], lidas[1], lidas[2]);
        return "OK";
    }
}
