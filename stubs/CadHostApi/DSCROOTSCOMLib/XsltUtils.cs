// Stands in for the host's XSL transformation helper (DSCROOTSCOMLib.XsltUtils).
namespace DSCROOTSCOMLib
{
    public interface XsltUtils
    {
        string searchPath { get; set; }
        void transform(string inputFile, string xslFile, string outputFile);
    }
}
