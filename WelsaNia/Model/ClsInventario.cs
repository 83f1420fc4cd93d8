/*
 * Holds one inventory's ID, date and open flag, all as text.
 */
namespace WelsaNia.Model
{
    public class ClsInventario
    {
        public string ID { get; set; }
        public string Data { get; set; }
        public string Aberto { get; set; }
    }
}
