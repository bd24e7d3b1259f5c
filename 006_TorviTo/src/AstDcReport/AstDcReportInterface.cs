/*
 * Declares a COM-visible, fixed-GUID interface; one writeXml overload takes a file name and
 * returns int, the other returns a string.
 */
using System.Runtime.InteropServices;

namespace AstDcReport
{
    [Guid("B3E03318-7896-3AF6-820D-B5D5DEC7590F")]
    [ComVisibleAttribute(true)]
    public interface AstDcReportInterface
    {
        int StartReport(string reportName);
        int addSection(string sectionName);
        int addLine(string line);
        int writeXml(string fileName);
        string writeXml();
    }
}
