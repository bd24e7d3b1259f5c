// Stands in for the host's XSL transformation co-class (DSCROOTSCOMLib.XsltUtilsClass): runs the style sheet,
// found in searchPath unless rooted, over the input file with System.Xml's XslCompiledTransform.
using System.IO;
using System.Xml.Xsl;

namespace DSCROOTSCOMLib
{
    public class XsltUtilsClass : XsltUtils
    {
        public string searchPath { get; set; }

        public void transform(string inputFile, string xslFile, string outputFile)
        {
            string xsl = Path.IsPathRooted(xslFile) || string.IsNullOrEmpty(searchPath) ? xslFile : Path.Combine(searchPath, xslFile);
            var t = new XslCompiledTransform();
            t.Load(xsl);
            t.Transform(inputFile, outputFile);
        }
    }
}
