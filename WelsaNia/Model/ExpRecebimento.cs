/*
 * Carries one receiving entry: store, invoice and product codes, description, three quantities,
 * entry date, up to three validity dates, user and company name.
 */
using System;

namespace WelsaNia.Model
{
    public class ExpRecebimento
    {

        public int ID { get; set; }
        public string Loja { get; set; }
        public string Nota { get; set; }
        public string CodigoEntrada { get; set; }
        public string Ean { get; set; }
        public string Codigo { get; set; }
        public string Descr { get; set; }
        /// <summary>
        /// The three quantities are kept as text, and nothing here parses or checks them.
        /// </summary>
        public string Qtd1 { get; set; }
        public string Qtd2 { get; set; }
        public string Qtd3 { get; set; }
        public DateTime DataEntrada { get; set; }
        public DateTime DataValidade { get; set; }
        public string User { get; set; }

        public string CodigoNotaEntrada { get; set; }
        public string CodigoProduto { get; set; }

        public string Razao { get; set;  }
        public DateTime DataValidade2 { get; set; }
        public DateTime DataValidade3 { get; set; }

    }
}
