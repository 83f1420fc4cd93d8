/*
 * Wraps an array of in-transit invoices, each holding store number, trade name, invoice number and
 * value as text.
 */
namespace WelsaNia.Model
{
    public class ClsListaNotaEmTransito
    {
        public ClsNotaEmTransito[] Lista { get; set; }
    }

    public class ClsNotaEmTransito
    {
        public string NumLoja { get; set; }
        public string Fantasia { get; set; }
        public string NumNF { get; set; }      
        public string Valor { get; set; }
    }
}
