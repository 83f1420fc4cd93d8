// The web reference to the back office's SevenWS service: a SOAP 1.1 client (document/literal
// wrapped, namespace http://tempuri.org/), with one synchronous method per operation the head calls.
using System;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace WelsaNia.Droid.MeldaRio2
{
    /// <summary>
    /// Each public method names one service operation, hands Chamar its arguments as name/value
    /// pairs in the parameters' order, and converts the Result element: text operations go through
    /// Texto and DataSet operations through Dados.
    /// </summary>
    public class SevenWS
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Tempuri = "http://tempuri.org/";
        /// <summary>
        /// This field is static, so every instance and every call shares one client.
        /// </summary>
        static readonly HttpClient Cliente = new HttpClient();

        public string Url { get; set; }

        public SevenWS()
        {
            // App.Servidor is read only once, here. A later change to it does not reach an
            // instance already built, but setting Url does.
            Url = App.Servidor + "/meldario/SevenWS.asmx";
        }

        public string SelecionaItem(string EAN) => Texto(Chamar("SelecionaItem", "EAN", EAN));
        public DataSet SelecionaItemEstq(string EAN) => Dados(Chamar("SelecionaItemEstq", "EAN", EAN));
        public string GravarItem(string EAN, string COD, string DESCR, string QTD, string Filial, string id, string USER) =>
            Texto(Chamar("GravarItem", "EAN", EAN, "COD", COD, "DESCR", DESCR, "QTD", QTD, "Filial", Filial, "id", id, "USER", USER));
        public string Login(string NOME, string SENHA) => Texto(Chamar("Login", "NOME", NOME, "SENHA", SENHA));
        public string IncluirLogin(string LOJA, string NOME, string SENHA, string CARGO) =>
            Texto(Chamar("IncluirLogin", "LOJA", LOJA, "NOME", NOME, "SENHA", SENHA, "CARGO", CARGO));
        public string SelectSerie(string LOJA, string NOME, string SERIE) => Texto(Chamar("SelectSerie", "LOJA", LOJA, "NOME", NOME, "SERIE", SERIE));
        public string SelectApenasSerie(string SERIE) => Texto(Chamar("SelectApenasSerie", "SERIE", SERIE));
        /// <summary>
        /// ListaCadastro passes no pairs, so the loop in Chamar never runs and the operation
        /// element goes out empty.
        /// </summary>
        public DataSet ListaCadastro() => Dados(Chamar("ListaCadastro"));
        public DataSet ListaTrocas(string Filial) => Dados(Chamar("ListaTrocas", "Filial", Filial));
        public string ApagarTroca(string EAN, string DESCR, string COD, string QTD, string Filial) =>
            Texto(Chamar("ApagarTroca", "EAN", EAN, "DESCR", DESCR, "COD", COD, "QTD", QTD, "Filial", Filial));
        public string ListaNotas(string Data, string Loja) => Texto(Chamar("ListaNotas", "Data", Data, "Loja", Loja));
        public string ListaNotasAgrupadas(string Data, string Loja, string USER) => Texto(Chamar("ListaNotasAgrupadas", "Data", Data, "Loja", Loja, "USER", USER));
        public string GetListarProdutoAgrupadaGerencial(string CNPJ, string RAZAO, string Data, string Loja, string USER) =>
            Texto(Chamar("GetListarProdutoAgrupadaGerencial", "CNPJ", CNPJ, "RAZAO", RAZAO, "Data", Data, "Loja", Loja, "USER", USER));
        public string GetListarProdutoPorNotaGerencial(string CodigoEntrada, string Loja, string USER) =>
            Texto(Chamar("GetListarProdutoPorNotaGerencial", "CodigoEntrada", CodigoEntrada, "Loja", Loja, "USER", USER));
        public string GetListarProdutoNFScannerGerencial(string CodigoEntrada, string Loja, string CodEan, string USER) =>
            Texto(Chamar("GetListarProdutoNFScannerGerencial", "CodigoEntrada", CodigoEntrada, "Loja", Loja, "CodEan", CodEan, "USER", USER));
        public string AtualizarProdutoNFGerencial2(string CodigoEntrada, string Loja, string CodProd, string Qtd1, string Qtd2, string Qtd3, string Data1, string Data2, string Data3, string USER, string EAN) =>
            Texto(Chamar("AtualizarProdutoNFGerencial2", "CodigoEntrada", CodigoEntrada, "Loja", Loja, "CodProd", CodProd, "Qtd1", Qtd1, "Qtd2", Qtd2, "Qtd3", Qtd3,
                "Data1", Data1, "Data2", Data2, "Data3", Data3, "USER", USER, "EAN", EAN));
        public string GetNFTransito(string Filial) => Texto(Chamar("GetNFTransito", "Filial", Filial));

        // Sends one operation with its arguments (name, value, name, value...) and returns its
        // Result element; a SOAP fault or an HTTP error throws.
        XElement Chamar(string metodo, params string[] argumentos)
        {
            var corpo = new XElement(Tempuri + metodo);
            // Arguments come as pairs, with the name at the even index and the value right after
            // it. Every call above passes an even count.
            for (int i = 0; i < argumentos.Length; i += 2)
            {
                // A null value drops the element altogether, while an empty string sends an empty
                // element. For example, SelectSerie("1", null, "X") sends only LOJA and SERIE.
                if (argumentos[i + 1] != null)
                    corpo.Add(new XElement(Tempuri + argumentos[i], argumentos[i + 1]));
            }
            var envelope = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", corpo)));

            var pedido = new HttpRequestMessage(HttpMethod.Post, Url) { Content = new StringContent(envelope.ToString(), Encoding.UTF8, "text/xml") };
            // The quoted action is the tempuri namespace joined with the operation name, the same
            // name that tags the body element.
            pedido.Headers.Add("SOAPAction", "\"http://tempuri.org/" + metodo + "\"");
            using (var resposta = Cliente.Send(pedido))
            {
                XDocument doc = null;
                // A body that is not XML, such as an error page, leaves doc null instead of
                // throwing, so the status check below reports the failure.
                try { doc = XDocument.Load(resposta.Content.ReadAsStream()); } catch (XmlException) { }
                // The fault is checked before the status because a SOAP 1.1 fault comes with an
                // error status. This way the caller gets the server's faultstring, which SOAP 1.1
                // leaves unqualified, rather than a bare HTTP error.
                var falha = doc?.Descendants(Soap + "Fault").FirstOrDefault();
                if (falha != null)
                    throw new InvalidOperationException((string)falha.Element("faultstring"));
                resposta.EnsureSuccessStatusCode();
                // The answer sits in an element named after the operation plus Result, for example
                // LoginResult for Login. When that element is absent this gives null, which Texto
                // passes on as null and Dados turns into an empty DataSet.
                return doc.Descendants(Tempuri + metodo + "Result").FirstOrDefault();
            }
        }

        /// <summary>
        /// Value joins the text of all descendants.
        /// </summary>
        static string Texto(XElement resultado) => resultado?.Value;

        static DataSet Dados(XElement resultado)
        {
            var ds = new DataSet();
            if (resultado == null)
                return ds;
            // Elements are matched by local name, since the inline schema and the diffgram each
            // carry their own namespace.
            var schema = resultado.Elements().FirstOrDefault(e => e.Name.LocalName == "schema");
            // The schema is read first so that the diffgram's rows land in the tables and columns
            // it defines.
            if (schema != null)
                ds.ReadXmlSchema(schema.CreateReader());
            var diffgram = resultado.Elements().FirstOrDefault(e => e.Name.LocalName == "diffgram");
            if (diffgram != null)
                ds.ReadXml(diffgram.CreateReader(), XmlReadMode.DiffGram);
            return ds;
        }
    }
}
