/*
 * Checks that the server answers by downloading a test page from App.Servidor and looking for a
 * marker, and builds a local page with an offline message.
 */
using System;
using Xamarin.Forms;
using System.Net;

namespace WelsaNia.Model
{
    public class clsTesteHttp
    {

        /// <summary>
        /// Builds a new HtmlWebViewSource holding a fixed connection-failure page and makes no
        /// network call.
        /// </summary>
        public HtmlWebViewSource BrowserLocal()
        {
            HtmlWebViewSource htmlSource = new HtmlWebViewSource();

            htmlSource.Html = @"<html><body><h1>Falha de conexão!</h1></br>" +
                              "<strong>Você não está online</strong>" +
                              "<div>Verifique seu wifi ou dados moveis ou entre em contato com o administrador da rede</div>" +
                              "<p><div></div>" +
                              " </body></html>";
            return htmlSource;
        }

        public string TestaHttp()
        {


            // Any exception from the download, such as a lost connection, is swallowed and ends at
            // the ERRO return below.
            try
            {
                using (WebClient client = new WebClient())
                {
                    // Returns OK only when the downloaded text contains exactly <div>OK</div>, and
                    // any other content gives ERRO.
                    if (client.DownloadString(App.Servidor + "/exemplo/testehttp.html").IndexOf("<div>OK</div>") > -1)
                    {
                        return "OK";
                    }
                    else
                    {
                       BrowserLocal();
                       return "ERRO";
                    }
                }
            }
            catch
            {
               
            }

            BrowserLocal();
            return "ERRO";

        }
    }
}
