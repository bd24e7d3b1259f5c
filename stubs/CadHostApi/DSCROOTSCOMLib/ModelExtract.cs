// Stands in for the host's record of a model extract (DSCROOTSCOMLib.ModelExtract): the file under <model>\Extracts.
namespace DSCROOTSCOMLib
{
    public interface ModelExtract
    {
        int Key { get; set; }
        string sFilenameOrURL { get; set; }
    }
}
