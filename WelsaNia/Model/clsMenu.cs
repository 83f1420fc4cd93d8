/*
 * Menu entry with a title, the page type to open, and a store.
 */
using System;

namespace WelsaNia.Model
{
    public class clsMenu 
    {
        public string Titulo { get; set; }

        public Type TypePage { get; set; }

        public string Loja { get; set;  }
    }
}
