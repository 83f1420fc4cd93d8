/*
 * Pairs a company tax number with its company name.
 */
namespace WelsaNia.Model
{
    public class clsListaNotaAgrupada
    {
        public string Cnpj { get; set; }
        public string Razao { get; set; }
    }
}
