// Stands in for the host's string holder passed to GenericString.create (DSCROOTSCOMLib.StringWrap).
namespace DSCROOTSCOMLib
{
    public class StringWrap
    {
        public string text { get; set; }
    }
}
