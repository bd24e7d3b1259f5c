// Stands in for the host's model extract record co-class (DSCROOTSCOMLib.ModelExtractClass).
namespace DSCROOTSCOMLib
{
    public class ModelExtractClass : ModelExtract
    {
        public int Key { get; set; } = -1;
        public string sFilenameOrURL { get; set; } = "";
    }
}
