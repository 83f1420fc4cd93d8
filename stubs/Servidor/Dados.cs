// Stand-in for the back office: its data, loaded from a seed file (dados.json) and changed in memory.
using System.Globalization;
using System.Text.Json;

namespace Servidor;

public class Usuario
{
    public string Nome { get; set; }
    public string Senha { get; set; }
    public string Loja { get; set; }
    public string Cargo { get; set; }
    public string Serie { get; set; }
}

public class Produto
{
    public string Codigo { get; set; }
    public string Descricao { get; set; }
    public string Ean { get; set; }
    public Dictionary<string, decimal> Estoque { get; set; } = new();
}

public class ItemNota
{
    public string CodigoProduto { get; set; }
    public string Ean { get; set; }
    public string Descr { get; set; }
    public string Qtd1 { get; set; } = "";
    public string Qtd2 { get; set; } = "";
    public string Qtd3 { get; set; } = "";
    public DateTime? DataValidade { get; set; }
    public DateTime? DataValidade2 { get; set; }
    public DateTime? DataValidade3 { get; set; }
}

public class NotaEntrada
{
    public string CodigoNotaEntrada { get; set; }
    public string Loja { get; set; }
    public string Data { get; set; }
    public string Nota { get; set; }
    public string Cnpj { get; set; }
    public string Razao { get; set; }
    public List<ItemNota> Itens { get; set; } = new();
}

public class NotaTransito
{
    public string Loja { get; set; }
    public string NumLoja { get; set; }
    public string Fantasia { get; set; }
    public string NumNF { get; set; }
    public string Valor { get; set; }
}

public class ProdutoTransito
{
    public string LojaDestino { get; set; }
    public string codprod { get; set; }
    public string descricao { get; set; }
    public string qtd { get; set; }
    public string vunit { get; set; }
    public string seq { get; set; }
}

public class Inventario
{
    public string Filial { get; set; }
    public string ID { get; set; }
    public string Data { get; set; }
    public string Aberto { get; set; }
}

public class Troca
{
    public string EAN { get; set; }
    public string COD { get; set; }
    public string DESCR { get; set; }
    public string QTD { get; set; }
    public string Filial { get; set; }
    public string id { get; set; }
    public string USER { get; set; }
}

public class Dados
{
    public static readonly CultureInfo Brasil = new("pt-BR");

    public List<Usuario> Usuarios { get; set; } = new();
    public List<Produto> Produtos { get; set; } = new();
    public List<NotaEntrada> Notas { get; set; } = new();
    public List<NotaTransito> NotasTransito { get; set; } = new();
    public List<ProdutoTransito> ProdutosTransito { get; set; } = new();
    public List<Inventario> Inventarios { get; set; } = new();
    public List<Troca> Trocas { get; set; } = new();

    public static Dados Carregar(string arquivo) =>
        JsonSerializer.Deserialize<Dados>(File.ReadAllText(arquivo), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
}
