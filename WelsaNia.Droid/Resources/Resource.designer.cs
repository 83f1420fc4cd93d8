#pragma warning disable 1591
// Checked in as Xamarin.Android keeps it: the ids of the resources under Resources/ that the code reads.

namespace WelsaNia.Droid
{
    public partial class Resource
    {
        public partial class Layout
        {
            public const int Tabbar = 0x7f0b0000;
            public const int Toolbar = 0x7f0b0001;
        }
    }
}
