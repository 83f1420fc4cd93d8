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
    public class Config : IConfig
    {
        WelsaNia.Droid.MeldaRio2.SevenWS WSLocal = new MeldaRio2.SevenWS();
        string _diretorioSQLite;
        public string DiretorioSQLite
        {
            get
            {
                if (string.IsNullOrEmpty(_diretorioSQLite))
                {
                    _diretorioSQLite = System.Environment
                        .GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                }

                return _diretorioSQLite;
            }
        }
        
        public string VerificaEan(string EAN)
        {
            return WSLocal.SelecionaItem(EAN);
        }
        
        public DataSet VerificaEstoque(string EAN)
        {
            return WSLocal.SelecionaItemEstq(EAN);
        }

        public string GravarTroca(string EAN,string DESCR,string COD,string QTD,string Filial,int id)
        {
            MeldaRio2.SevenWS servico = new MeldaRio2.SevenWS();
            string retorno = servico.GravarItem(EAN, COD, DESCR, QTD, Filial, id.ToString(), App.USER);
            return retorno;
        }
       
        public string Login(string NOME, string SENHA)
        {
            MeldaRio2.SevenWS servico = new MeldaRio2.SevenWS();
            string retorno = servico.Login(NOME,SENHA);
            return retorno;
        }

        public string IncluirLogin(string LOJA,string NOME,string SENHA, string CARGO)
        {
            MeldaRio2.SevenWS servico = new MeldaRio2.SevenWS();
            string retorno = servico.IncluirLogin(LOJA,NOME,SENHA,CARGO);
            return retorno;
        }

        public string SelectSerie(string LOJA, string NOME, string SERIE)
        {
            MeldaRio2.SevenWS servico = new MeldaRio2.SevenWS();
            string retorno = servico.SelectSerie(LOJA, NOME, SERIE);
            return retorno;
        }

        public string SelectApenasSerie (string SERIE)
        {
            MeldaRio2.SevenWS servico = new MeldaRio2.SevenWS();
            string retorno = servico.SelectApenasSerie(SERIE);
            return retorno;
        }

        public string TESTE(string EAN)
        {
            string resultado = VerificaEan(EAN);
            return resultado;

        }
        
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

        public async Task<DataSet> ListaPostgres()
        {
            return WSLocal.ListaCadastro();
        }
        
        public async Task<string> ConsultaNotaEmTransito(string loja)
        {
            List<ClsNotaEmTransito> lstModelNotaEmTransito = new List<ClsNotaEmTransito>();
            using HttpClient client = new HttpClient();
            ClsListaNotaEmTransito clsProdutos = new ClsListaNotaEmTransito();
            client.BaseAddress = new Uri(string.Format(App.Servidor + "/", string.Empty));
            var responseBody = await client.GetStringAsync("meldario/dadosapp/api/App/GetNFTransito?LojaOrigemT=" + loja);
            string content = responseBody;
            string outPut = JsonConvert.DeserializeObject(content).ToString();
            return outPut;
        }

        public async Task<string> ConsultaPrdEmTransito(string loja)
        {
            List<ClsProdutoTransito> lstModelNotaEmTransito = new List<ClsProdutoTransito>();
            HttpClient client = new HttpClient();
            ClsListaNotaEmTransito clsProdutos = new ClsListaNotaEmTransito();
            client.BaseAddress = new Uri(string.Format(App.Servidor + "/", string.Empty));
            var responseBody = await client.GetStringAsync("meldario/dadosapp/api/App/GetPRODTransito?LojaDestinoPrd=" + loja);
            string content = responseBody;
            string outPut = JsonConvert.DeserializeObject(content).ToString();
            return outPut;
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
            string strRec = WSLocal.ListaNotas(Data, Loja);
            return strRec;    
        }

        public string ListarAgrupamento(string Data, string Loja)
        {
            string strRec = WSLocal.ListaNotasAgrupadas(Data, Loja,App.USER);
            return strRec;
        }

        public string IncluirAgrupamento(string CNPJ, string RAZAO,string Data, string Loja)
        {
            string strRec = WSLocal.GetListarProdutoAgrupadaGerencial(CNPJ,RAZAO, Data, Loja,App.USER);
            return strRec;
        }
        public string ListarProdutosNF(string CodigoEntrada, string Loja)
        {
            string strRec = WSLocal.GetListarProdutoPorNotaGerencial(CodigoEntrada, Loja,App.USER);
            return strRec;
        }

        public string ListarProdutoScannerNF(string CodigoEntrada, string Loja,string CodEan)
        {
            string strRec = WSLocal.GetListarProdutoNFScannerGerencial(CodigoEntrada, Loja, CodEan, App.USER);
            return strRec;
        }

        public string GravarProdutoNF(string CodigoEntrada, string Loja, string CodProd, string Qtd1, string Qtd2, string Qtd3, string Data1, string Data2, string Data3, string EAN)
        {
            string strRec = WSLocal.AtualizarProdutoNFGerencial2(CodigoEntrada, Loja, CodProd, Qtd1, Qtd2, Qtd3, Data1, Data2, Data3, App.USER, EAN);
            return strRec;
        }

        public async Task<List<WelsaNia.Model.ExpRecebimento>> ListaNFRecebimento(string Data, string Loja)
        {
            List<ExpRecebimento> vRec = new List<ExpRecebimento>();
            using HttpClient client = new HttpClient();
            string link = App.Servidor + "/dadosapi/api/seven/GetListarNF?Data=" + Data + "&Loja=" + Loja.PadLeft(3).Replace(" ", "0");
            var responseBody = await client.GetStringAsync(link);
            string content = responseBody;

            List<ExpRecebimento> LstContent = JsonConvert.DeserializeObject<List<ExpRecebimento>>(content.Replace("\"", ""));

            for (var i = 0; i <= LstContent.Count - 1; i++)
            {
                vRec.Add(LstContent[i]);
            }

            return vRec;
        }

        public async void ListaProdutosNF(string CodigoEntrada, string Loja)
        {
            List<ExpRecebimento> vRec = new List<ExpRecebimento>();
            HttpClient client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(10);
            string link = App.Servidor + "/dadosapi/api/seven/GetListarProdutoPorNota?CodigoNotaEntrada=" + CodigoEntrada + "&Loja=" + Loja.PadLeft(3).Replace(" ", "0");
            try { var responseBody = await client.GetStringAsync(link);
                string content = responseBody;
            }
            catch
            {
            }
        }
        public async Task<List<WelsaNia.Model.ExpRecebimento>> ListaProdutosNF2(string CodigoEntrada, string Loja)
        {
            List<ExpRecebimento> vRec = new List<ExpRecebimento>();
            using HttpClient client = new HttpClient();
            List<ExpRecebimento> ProdutoRetorno = new List<ExpRecebimento>();
            client.BaseAddress = new Uri(string.Format(App.Servidor + "/", string.Empty));
            using HttpResponseMessage response = await client.GetAsync("dadosapi/api/seven/GetListarProdutoPorNota?CodigoNotaEntrada="+CodigoEntrada+"&Loja=" + Loja.PadLeft(3).Replace(" ", "0") + "&Uuser" + App.USER);
            return vRec;
        }

        public async Task<string> LerInventario(string Loja)
        {
            HttpClient client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(10);
            string link = App.Servidor + "/meldario/dados/api/seven/GetInventarios?Filial=" + Loja;
            var responseBody = await client.GetStringAsync(link);
            string content = responseBody;

           
            return content;

        }

        public async Task<string> ImportarInventarioExterno(string CodInventario, string Loja)
        {
            var client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(10);
            var link = App.Servidor + "/meldario/dados/api/seven/GetIncluirInventarioExterno?InvIDExt="+ CodInventario + "&Filial="+Loja;
            var responseBody = await client.GetStringAsync(link);
            var content = responseBody;
            return content;
        }

        public string ListarNotaEmTransito(string Filial)
        {
            return WSLocal.GetNFTransito(Filial);
        }
        
    }
}
