/*
 * Bridges the shared app's IConfig calls to the store's back ends on Android. Most calls go
 * through a generated SOAP-style proxy, MeldaRio2.SevenWS, and hand its string or DataSet reply
 * straight back. A few build REST URLs from App.Servidor and fetch them with HttpClient. Every
 * caller-facing method is stateless apart from the shared WSLocal proxy and the cached SQLite
 * folder, so calls may come in any order. Several requests also add App.USER, which must be set
 * before those calls.
 */
using System;
using ZXing.Mobile;
using Xamarin.Forms;
using WelsaNia.Droid;
using Xamarin.Forms.Platform;
using System.Threading.Tasks;
using WelsaNia.Model;
using Newtonsoft.Json;
using System.Net.Http;
using System.Data;
using System.Collections.Generic;

[assembly: Dependency(typeof(Config))]
namespace WelsaNia.Droid
{
    /// <summary>
    /// The assembly-level Dependency attribute registers this class with the Xamarin.Forms
    /// DependencyService, so shared code gets it by resolving IConfig.
    /// </summary>
    public class Config : IConfig
    {
        /// <summary>
        /// One proxy shared by most methods below, while GravarTroca, Login, IncluirLogin,
        /// SelectSerie and SelectApenasSerie each build their own instance.
        /// </summary>
        WelsaNia.Droid.MeldaRio2.SevenWS WSLocal = new MeldaRio2.SevenWS();
        string _diretorioSQLite;
        public string DiretorioSQLite
        {
            get
            {
                // The folder is fetched on first read and cached; an empty result is not cached,
                // so it is fetched again on the next read.
                if (string.IsNullOrEmpty(_diretorioSQLite))
                {
                    _diretorioSQLite = System.Environment
                        .GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                }

                return _diretorioSQLite;
            }
        }
        
        /// <summary>
        /// Returns the service's reply for the EAN as-is; errors from the call reach the caller.
        /// </summary>
        public string VerificaEan(string EAN)
        {
            return WSLocal.SelecionaItem(EAN);
        }
        
        public DataSet VerificaEstoque(string EAN)
        {
            return WSLocal.SelecionaItemEstq(EAN);
        }

        /// <summary>
        /// Maps the interface order (EAN, DESCR, COD) to the service's order (EAN, COD, DESCR),
        /// sends id as text and adds App.USER.
        /// </summary>
        public string GravarTroca(string EAN,string DESCR,string COD,string QTD,string Filial,int id)
        {
            MeldaRio2.SevenWS servico = new MeldaRio2.SevenWS();
            return servico.GravarItem(EAN, COD, DESCR, QTD, Filial, id.ToString(), App.USER);
        }
       
        public string Login(string NOME, string SENHA)
        {
            MeldaRio2.SevenWS servico = new MeldaRio2.SevenWS();
            return servico.Login(NOME,SENHA);
        }

        public string IncluirLogin(string LOJA,string NOME,string SENHA, string CARGO)
        {
            MeldaRio2.SevenWS servico = new MeldaRio2.SevenWS();
            return servico.IncluirLogin(LOJA,NOME,SENHA,CARGO);
        }

        public string SelectSerie(string LOJA, string NOME, string SERIE)
        {
            MeldaRio2.SevenWS servico = new MeldaRio2.SevenWS();
            return servico.SelectSerie(LOJA, NOME, SERIE);
        }

        public string SelectApenasSerie (string SERIE)
        {
            MeldaRio2.SevenWS servico = new MeldaRio2.SevenWS();
            return servico.SelectApenasSerie(SERIE);
        }

        public string TESTE(string EAN)
        {
            return VerificaEan(EAN);

        }
        
        /// <summary>
        /// Has no await, so the service call blocks the caller and the returned Task is already
        /// complete. Only the exact reply "OK" passes through; anything else, null included,
        /// becomes "Erro".
        /// </summary>
        public async Task<string> Gravar(string EAN, string DESCR, string COD, string QTD, string Filial, int id)
        {
            string saida = "";
            // A send that fails, with no network or a server error, is an "Erro" like a refusal.
            try { saida = GravarTroca(EAN, DESCR, COD, QTD, Filial, id); } catch { }
            if(saida == "OK")
            {
                return saida;
            }
            else
            {
                return "Erro";
            }
        }

        /// <summary>
        /// Runs synchronously like Gravar; the Task only wraps the DataSet.
        /// </summary>
        public async Task<DataSet> ListaPostgres()
        {
            return WSLocal.ListaCadastro();
        }
        
        public async Task<string> ConsultaNotaEmTransito(string loja)
        {
            using HttpClient client = new HttpClient();
            // The format string has no placeholders, so it yields App.Servidor plus "/". The
            // trailing slash makes the relative path below append to the base path instead of
            // replacing its last segment.
            client.BaseAddress = new Uri(string.Format(App.Servidor + "/", string.Empty));
            string content = await client.GetStringAsync("meldario/dadosapp/api/App/GetNFTransito?LojaOrigemT=" + loja);
            // The parsed JSON is turned back into text. A body of JSON null gives null here, so
            // ToString throws.
            return JsonConvert.DeserializeObject(content).ToString();
        }

        public async Task<string> ConsultaPrdEmTransito(string loja)
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri(string.Format(App.Servidor + "/", string.Empty));
            string content = await client.GetStringAsync("meldario/dadosapp/api/App/GetPRODTransito?LojaDestinoPrd=" + loja);
            return JsonConvert.DeserializeObject(content).ToString();
        }

        public DataSet ListaTrocas(string Filial)
        {
            return WSLocal.ListaTrocas(Filial);
        }

        public string ApagarTroca(string EAN, string DESCR, string COD, string QTD, string Filial)
        {
            return WSLocal.ApagarTroca(EAN,DESCR,COD,QTD,Filial);
        }

        public string ListarNFEntradas(string Data, string Loja)
        {
            return WSLocal.ListaNotas(Data, Loja);
        }

        /// <summary>
        /// The three methods below add App.USER as the last argument so the service knows the
        /// acting user.
        /// </summary>
        public string ListarAgrupamento(string Data, string Loja)
        {
            return WSLocal.ListaNotasAgrupadas(Data, Loja,App.USER);
        }

        public string IncluirAgrupamento(string CNPJ, string RAZAO,string Data, string Loja)
        {
            return WSLocal.GetListarProdutoAgrupadaGerencial(CNPJ,RAZAO, Data, Loja,App.USER);
        }
        public string ListarProdutosNF(string CodigoEntrada, string Loja)
        {
            return WSLocal.GetListarProdutoPorNotaGerencial(CodigoEntrada, Loja,App.USER);
        }

        public string ListarProdutoScannerNF(string CodigoEntrada, string Loja,string CodEan)
        {
            return WSLocal.GetListarProdutoNFScannerGerencial(CodigoEntrada, Loja, CodEan, App.USER);
        }

        /// <summary>
        /// App.USER goes before EAN because of the service's parameter order.
        /// </summary>
        public string GravarProdutoNF(string CodigoEntrada, string Loja, string CodProd, string Qtd1, string Qtd2, string Qtd3, string Data1, string Data2, string Data3, string EAN)
        {
            return WSLocal.AtualizarProdutoNFGerencial2(CodigoEntrada, Loja, CodProd, Qtd1, Qtd2, Qtd3, Data1, Data2, Data3, App.USER, EAN);
        }

        public async Task<List<WelsaNia.Model.ExpRecebimento>> ListaNFRecebimento(string Data, string Loja)
        {
            List<ExpRecebimento> vRec = new List<ExpRecebimento>();
            using HttpClient client = new HttpClient();
            // Loja is left-padded to three digits: "7" becomes "  7", then "007".
            string link = App.Servidor + "/dadosapi/api/seven/GetListarNF?Data=" + Data + "&Loja=" + Loja.PadLeft(3).Replace(" ", "0");
            string content = await client.GetStringAsync(link);

            // Every double quote is removed from the body before it is parsed into ExpRecebimento
            // items.
            List<ExpRecebimento> LstContent = JsonConvert.DeserializeObject<List<ExpRecebimento>>(content.Replace("\"", ""));

            // Copies the parsed items in order into vRec. A null list from a JSON null body throws
            // at Count.
            for (var i = 0; i <= LstContent.Count - 1; i++)
            {
                vRec.Add(LstContent[i]);
            }

            return vRec;
        }

        public async void ListaProdutosNF(string CodigoEntrada, string Loja)
        {
            HttpClient client = new HttpClient();
            // A 10-second limit. A timeout or any other failure is caught and dropped, and the
            // method gives the caller nothing back.
            client.Timeout = TimeSpan.FromSeconds(10);
            string link = App.Servidor + "/dadosapi/api/seven/GetListarProdutoPorNota?CodigoNotaEntrada=" + CodigoEntrada + "&Loja=" + Loja.PadLeft(3).Replace(" ", "0");
            try { await client.GetStringAsync(link);
            }
            catch
            {
            }
        }
        public async Task<List<WelsaNia.Model.ExpRecebimento>> ListaProdutosNF2(string CodigoEntrada, string Loja)
        {
            List<ExpRecebimento> vRec = new List<ExpRecebimento>();
            using HttpClient client = new HttpClient();
            client.BaseAddress = new Uri(string.Format(App.Servidor + "/", string.Empty));
            using HttpResponseMessage response = await client.GetAsync("dadosapi/api/seven/GetListarProdutoPorNota?CodigoNotaEntrada="+CodigoEntrada+"&Loja=" + Loja.PadLeft(3).Replace(" ", "0") + "&Uuser" + App.USER);
            return vRec;
        }

        public async Task<string> LerInventario(string Loja)
        {
            HttpClient client = new HttpClient();
            // A timeout here cancels the request, and the exception reaches the awaiting caller.
            // Loja is sent unpadded, unlike the dadosapi calls.
            client.Timeout = TimeSpan.FromSeconds(10);
            string link = App.Servidor + "/meldario/dados/api/seven/GetInventarios?Filial=" + Loja;
            return await client.GetStringAsync(link);

        }

        public async Task<string> ImportarInventarioExterno(string CodInventario, string Loja)
        {
            var client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(10);
            // Both values are joined into the query without escaping, so they must already be
            // URL-safe.
            var link = App.Servidor + "/meldario/dados/api/seven/GetIncluirInventarioExterno?InvIDExt="+ CodInventario + "&Filial="+Loja;
            return await client.GetStringAsync(link);
        }

        public string ListarNotaEmTransito(string Filial)
        {
            return WSLocal.GetNFTransito(Filial);
        }
        
    }
}
