/*
 * Declares static, settable properties on the shared App class, so any page can read or write the
 * platform, local database path and these values.
 */
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WelsaNia
{
    public partial class App : Application
    {
        /// <summary>
        /// Static and settable from any page.
        /// </summary>
        public static string Plataforma { set; get; }
        public static string cLocalDBpath { set; get; }
        public static int REGDESC { set; get; }
        public static string IDMEN { set; get; }








    }
}
