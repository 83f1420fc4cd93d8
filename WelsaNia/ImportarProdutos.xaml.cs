/*
 * Replaces the device's local product list with the server's list when the import button is
 * tapped. The handler gets the platform IConfig service, fetches a DataSet with ListaPostgres,
 * deletes every local product through AcessoDB, then inserts one CadastroProduto per row of the
 * first table. It updates the txtImportar label on each row. An exception inside the try block
 * ends the run with a failure message, and the button is enabled again either way.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImportarProdutos : ContentPage
    {
        public ImportarProdutos()
        {
            InitializeComponent();
        }

        private async void BtnImport_Clicked(object sender, EventArgs e)
        {
            // Stays disabled until the import ends, so a second tap cannot start another run.
            btnImport.IsEnabled = false; 
            txtImportar.Text = await Mensagem("Aguarde, comunicando-se com o servidor!");

            IConfig config = DependencyService.Get<IConfig>();

            try
            {
                // The server is queried before the local list is emptied, so if ListaPostgres
                // fails the device keeps the products it had.
                DataSet ds = await config.ListaPostgres();

                using (AcessoDB acesso = new AcessoDB())
                {
                    acesso.DeletaCadastroAll();
                }

                // The counter starts at zero, so three rows show 0/3, 1/3, 2/3 and never 3/3
                // before the final message.
                int total = ds.Tables[0].Rows.Count;
                for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                {
                    txtImportar.Text = await Mensagem("Aguarde, Importando:" + i + "/" + total);

                    CadastroProduto cad = new CadastroProduto();
                    cad.COD = ds.Tables[0].Rows[i]["prd_codigo"].ToString();
                    // Single quotes are stripped from the description, so D'agua is stored as
                    // Dagua.
                    cad.Descricao = ds.Tables[0].Rows[i]["prd_descricao"].ToString().Replace("'", "");
                    cad.EAN = ds.Tables[0].Rows[i]["prd_ean"].ToString();

                    // If an insert throws, the catch only sets the label, so the products deleted
                    // above are not restored.
                    using (AcessoDB acesso = new AcessoDB())
                    {
                        acesso.InserirCadastro(cad);
                    }
                }

                txtImportar.Text = "Processo concluído!";
            }
            catch
            {
                txtImportar.Text = "Falha na importação!";
            }
            btnImport.IsEnabled = true;
        }

        /// <summary>
        /// Returns msg unchanged; the caller resumes only after the empty Task.Run completes.
        /// </summary>
        private async Task<string> Mensagem(string msg)
        {
            await Task.Run(() =>
            {
            });

            return msg;
        }


    }
}
