/*
 * SQLite-net table row for a product record with an auto-increment Id key, branch, EAN and code, a
 * description capped at 50, quantity and date.
 */
using SQLite;
using System;

namespace WelsaNia
{
    public class CadastroProduto
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(10)]
        public string Filial { get; set; }
        public string EAN { get; set; }
        public string COD { get; set; }
        [MaxLength(50)]
        public string Descricao { get; set; }
        public Double QTD { get; set; }
        public DateTime Data { get; set; }

    }

}
