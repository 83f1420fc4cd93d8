// Stand-in for the chain's back office, on 127.0.0.1 (--urls picks the address): the SevenWS SOAP
// service, the REST calls the app makes, its connectivity probe, and a plain page for each web
// report (the reports themselves are beyond the app and are not rebuilt).
using System.Net;
using System.Text.Json;

namespace Servidor;

public class Programa
{
    public static readonly string Semente = Path.Combine(AppContext.BaseDirectory, "dados.json");

    // The data the server works on; a new load starts it again from the seed.
    public Dados Dados { get; private set; } = Dados.Carregar(Semente);

    public void Recarregar() => Dados = Dados.Carregar(Semente);

    public static void Main(string[] args) => new Programa().Criar(args).Run();

    public WebApplication Criar(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        var servico = new SevenWS(() => Dados);

        app.MapPost("/meldario/SevenWS.asmx", servico.Atender);

        app.MapGet("/meldario/dadosapp/api/App/GetNFTransito", (string LojaOrigemT) => Json(dados =>
            dados.NotasTransito.Where(n => n.Loja == LojaOrigemT).Select(n => new { n.NumLoja, n.Fantasia, n.NumNF, n.Valor })));

        app.MapGet("/meldario/dadosapp/api/App/GetPRODTransito", (string LojaDestinoPrd) => Json(dados =>
            dados.ProdutosTransito.Where(p => p.LojaDestino == LojaDestinoPrd).Select(p => new
            {
                p.codprod, p.descricao, p.qtd, valor = p.vunit, p.vunit, p.seq,
                total = (decimal.Parse(p.qtd, Dados.Brasil) * decimal.Parse(p.vunit, Dados.Brasil)).ToString("N2", Dados.Brasil)
            })));

        app.MapGet("/meldario/dados/api/seven/GetInventarios", (string Filial) => Json(dados =>
            dados.Inventarios.Where(i => i.Filial == Filial).Select(i => new { i.ID, Data = i.Data + " 00:00:00", i.Aberto })));

        app.MapGet("/exemplo/testehttp.html", () => Results.Content("<html><body><div>OK</div></body></html>", "text/html"));

        app.MapFallback("{*pagina}", async contexto =>
        {
            if (!HttpMethods.IsGet(contexto.Request.Method) || !contexto.Request.Path.Value.EndsWith(".aspx", StringComparison.OrdinalIgnoreCase))
            {
                contexto.Response.StatusCode = 404;
                return;
            }
            var parametros = string.Concat(contexto.Request.Query.Select(p => "<li>" + WebUtility.HtmlEncode(p.Key + "=" + p.Value) + "</li>"));
            contexto.Response.ContentType = "text/html; charset=utf-8";
            await contexto.Response.WriteAsync("<html><body><h1>" + WebUtility.HtmlEncode(contexto.Request.Path) + "</h1><ul>" + parametros + "</ul></body></html>");
        });
        return app;
    }

    IResult Json(Func<Dados, object> consulta)
    {
        var dados = Dados;
        lock (dados)
            return Results.Content(JsonSerializer.Serialize(consulta(dados)), "application/json");
    }
}
