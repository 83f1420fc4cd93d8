/*
 * A SQLite-mapped product record, plus an empty class named ObservableCollection declared in the
 * same namespace.
 */
using System;
using SQLite;
using Xamarin.Forms;
using System.Collections.ObjectModel;


namespace WelsaNia
{
    class ObservableCollection
    {
        public ObservableCollection()
        {


        }

    }

    public class Produtos
    {
        /// <summary>
        /// SQLite assigns Id on insert, so new rows can leave it at zero.
        /// </summary>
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
