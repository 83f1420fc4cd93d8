/*
 * Declares a sqlite-net table row holding a quantity and date for an item identified by EAN and
 * COD; Id is assigned on insert.
 */
using System;
using SQLite;

namespace WelsaNia
{
    public class Trocas
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [MaxLength(10)]
        public string Filial { get; set; }
        public string EAN { get; set; }
        public string COD { get; set; }

        [MaxLength(50)]
        public string Descricao { get; set; }

        public double QTD { get; set; }
        public DateTime Data { get; set; }

       
    }
}
