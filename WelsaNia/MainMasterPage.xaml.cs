/*
 * Builds the side menu from the role in App.Cargo and swaps the detail page when an entry is
 * picked. The constructor fills menuList with clsMenu entries whose TypePage names the page to
 * open, binds the list to paginaMestreList and picks a start page. OnMenuItemSelected later reads
 * the chosen entry's TypePage and creates that page by reflection. App.Cargo, App.Filial and
 * App.USER are read only once, in the constructor, so later changes to them do not alter an
 * already built menu.
 */
using WelsaNia.Model;
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WelsaNia.Recebimento;

namespace WelsaNia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMasterPage : MasterDetailPage
    {
        /// <summary>
        /// Filled only by the constructor. Entry order here is the order shown in the menu, and
        /// each entry's TypePage is what OnMenuItemSelected instantiates.
        /// </summary>
        public List<clsMenu> menuList { get; set; }
        public MainMasterPage()
        {
            // Must run first, because it creates txtVersao, paginaMestreList and txtUserMenu,
            // which the following lines write to.
            InitializeComponent();
            // The version label is a literal set here, so it changes only when this string is
            // edited.
            txtVersao.Text = "2.1 ";
            menuList = new List<clsMenu>();

            // Roles are matched by exact, case-sensitive string comparison. A role that matches no
            // block gets an empty menu and opens the AudiPreco start page below.
            if (App.Cargo == "BASE")
            {
                // BASE gets eight entries, without Gerencial, Margem Online or Alterar Preço.
                menuList.Add(new clsMenu { Titulo = "Lançamento de trocas", TypePage = typeof(MainPage), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Consultar Movimentação", TypePage = typeof(ConsEstq) });
                menuList.Add(new clsMenu { Titulo = "Auditoria de preços", TypePage = typeof(AudiPreco) });
                menuList.Add(new clsMenu { Titulo = "Rupturas de Venda", TypePage = typeof(Rupturas2) });
                menuList.Add(new clsMenu { Titulo = "Recebimento", TypePage = typeof(ListaNotaRecebimento), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Transferências", TypePage = typeof(ColetaSaidas), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Inventários", TypePage = typeof(DigacaoInventario), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Outras consultas", TypePage = typeof(WelsaNia.Recebimento.Menu_base), Loja = App.Filial });
            }
            if (App.Cargo == "ADMINISTRATIVO")
            {
                menuList.Add(new clsMenu { Titulo = "Lançamento de trocas", TypePage = typeof(MainPage), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Consultar Movimentação", TypePage = typeof(ConsEstq) });
                menuList.Add(new clsMenu { Titulo = "Auditoria de preços", TypePage = typeof(AudiPreco) });
                menuList.Add(new clsMenu { Titulo = "Gerencial", TypePage = typeof(menuGerencial) });
                menuList.Add(new clsMenu { Titulo = "Rupturas de Venda", TypePage = typeof(Rupturas2) });
                menuList.Add(new clsMenu { Titulo = "Recebimento", TypePage = typeof(ListaNotaRecebimento), Loja = App.Filial });
                // This entry and Auditoria de Promoção carry App.USER in Loja, while the other
                // entries carry App.Filial or nothing.
                menuList.Add(new clsMenu { Titulo = "Alterar Preço", TypePage = typeof(AlterarPreco), Loja = App.USER });
                menuList.Add(new clsMenu { Titulo = "Transferências", TypePage = typeof(ColetaSaidas), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Inventários", TypePage = typeof(DigacaoInventario), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Outras consultas", TypePage = typeof(WelsaNia.Recebimento.Menu_base), Loja = App.Filial });
            }
            if (App.Cargo == "GERENTE")
            {

                // GERENTE gets nine entries, with Margem Online and Gerencial but without Alterar
                // Preço or Outras consultas.
                menuList.Add(new clsMenu { Titulo = "Lançamento de trocas", TypePage = typeof(MainPage), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Margem Online", TypePage = typeof(VendaOn) });
                menuList.Add(new clsMenu { Titulo = "Consultar Movimentação", TypePage = typeof(ConsEstq) });
                menuList.Add(new clsMenu { Titulo = "Auditoria de preços", TypePage = typeof(AudiPreco) });
                menuList.Add(new clsMenu { Titulo = "Gerencial", TypePage = typeof(menuGerencial) });
                menuList.Add(new clsMenu { Titulo = "Rupturas de Venda", TypePage = typeof(Rupturas2) });
                menuList.Add(new clsMenu { Titulo = "Recebimento", TypePage = typeof(ListaNotaRecebimento), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Transferências", TypePage = typeof(ColetaSaidas), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Inventários", TypePage = typeof(DigacaoInventario), Loja = App.Filial });
            }
            // ADMIN passes this test and also the next one, since the blocks are separate ifs
            // rather than else-if. It gets these ten entries followed by the two below, twelve in
            // all.
            if (App.Cargo == "DIRETORIA" || App.Cargo == "ADMIN")
            {
                menuList.Add(new clsMenu { Titulo = "Lançamento de trocas", TypePage = typeof(MainPage), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Margem Online", TypePage = typeof(VendaOn) });
                menuList.Add(new clsMenu { Titulo = "Consultar Movimentação", TypePage = typeof(ConsEstq) });
                menuList.Add(new clsMenu { Titulo = "Auditoria de preços", TypePage = typeof(AudiPreco) });
                menuList.Add(new clsMenu { Titulo = "Gerencial", TypePage = typeof(menuGerencial) });
                menuList.Add(new clsMenu { Titulo = "Rupturas de Venda", TypePage = typeof(Rupturas2) });
                menuList.Add(new clsMenu { Titulo = "Alterar Preço", TypePage = typeof(AlterarPreco), Loja = App.USER });
                menuList.Add(new clsMenu { Titulo = "Auditoria de Promoção", TypePage = typeof(AuditPromocao), Loja = App.USER });
                menuList.Add(new clsMenu { Titulo = "Transferências", TypePage = typeof(ColetaSaidas), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Inventários", TypePage = typeof(DigacaoInventario), Loja = App.Filial });
            }
            if (App.Cargo == "ADMIN")
            {
                // Recebimento is added here because the shared DIRETORIA/ADMIN block lacks it, so
                // DIRETORIA alone has no Recebimento entry.
                menuList.Add(new clsMenu { Titulo = "Recebimento", TypePage = typeof(ListaNotaRecebimento), Loja = App.Filial });
                menuList.Add(new clsMenu { Titulo = "Administrador", TypePage = typeof(pgAdmin), Loja = App.Filial });
            }

            // List<T> raises no change notifications, so the list must be complete before it is
            // assigned here. Entries added later would not appear.
            paginaMestreList.ItemsSource = menuList;


            // A menu with no Margem Online entry (BASE, ADMINISTRATIVO or an unmatched role) starts
            // on AudiPreco. The other roles start on VendaOn.
            if (!menuList.Exists(m => m.TypePage == typeof(VendaOn)))
            {
                // Wrapping the page in a NavigationPage gives the detail area its own stack for
                // pushing further pages.
                Detail = new NavigationPage(new AudiPreco());
            }
            else
            {
                Detail = new NavigationPage(new VendaOn());
            }
            // Concatenation treats a null App.USER as empty, leaving only the label text.
            txtUserMenu.Text = " Usuário:" + App.USER;
        }

        // esse e o metodo que e chamado quando uma das opcoes da pagina mestre e selecionada
        private void OnMenuItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Only TypePage is read here. The page is built through its public parameterless
            // constructor, which every listed type needs, or CreateInstance throws.
            var tipoPagina = ((clsMenu)e.SelectedItem).TypePage;

            // A fresh page and navigation stack replace the current Detail on every selection, so
            // pages pushed inside the old detail are dropped.
            Detail = new NavigationPage((Page)Activator.CreateInstance(tipoPagina));
            // Closes the menu pane so the newly created detail page is visible.
            IsPresented = false;

        }
    }
}
