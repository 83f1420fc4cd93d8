/*
 * Sets out the back-office calls that the shared pages make without knowing the platform. Eleven
 * of them return their result directly and block the caller, and five return a Task to be awaited.
 * Arguments travel as strings, except Gravar's id.
 */
using System.Data;
using System.Threading.Tasks;

namespace WelsaNia
{
    /// <summary>
    /// The back office as the pages reach it; the platform head implements it (Droid's Config).
    /// </summary>
    public interface IConfig
    {
        string SelectApenasSerie(string SERIE);
        string Login(string NOME, string SENHA);
        string SelectSerie(string LOJA, string NOME, string SERIE);
        string IncluirLogin(string LOJA, string NOME, string SENHA, string CARGO);
        /// <summary>
        /// The id is an int here, though the service's GravarItem sends every argument, id
        /// included, as text.
        /// </summary>
        Task<string> Gravar(string EAN, string DESCR, string COD, string QTD, string Filial, int id);
        Task<DataSet> ListaPostgres();
        DataSet VerificaEstoque(string EAN);
        string ListarNFEntradas(string Data, string Loja);
        Task<string> ConsultaNotaEmTransito(string loja);
        Task<string> ConsultaPrdEmTransito(string loja);
        string ListarAgrupamento(string Data, string Loja);
        string IncluirAgrupamento(string CNPJ, string RAZAO, string Data, string Loja);
        string ListarProdutosNF(string CodigoEntrada, string Loja);
        string ListarProdutoScannerNF(string CodigoEntrada, string Loja, string CodEan);
        string GravarProdutoNF(string CodigoEntrada, string Loja, string CodProd, string Qtd1, string Qtd2, string Qtd3, string Data1, string Data2, string Data3, string EAN);
        Task<string> LerInventario(string Loja);
    }
}
