/*
 * Holds one row deserialized from JSON by the listing page; every value stays a string, so parse
 * before arithmetic.
 */
using SQLite;

namespace WelsaNia.Model
{
    public class ClsProdutoTransito
    {
        public string codprod { get; set; }
        public string descricao { get; set; }
        public string qtd { get; set; }
        public string valor { get; set; }
        public string vunit { get; set; }
        public string seq { get; set; }
        public string total { get; set; }
    }

}
