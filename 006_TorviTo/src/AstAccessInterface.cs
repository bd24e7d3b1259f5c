/*
 * Declares a COM-visible interface with a fixed GUID for COM clients to bind to; all members but
 * DeleteDataSourceFile return a value, and two also pass an int back by ref.
 */
using System.Runtime.InteropServices;

namespace TorviTo
{
    [Guid("18CAFE42-A65F-3BBD-965B-42B0197DC219")]
    [ComVisible(true)]
    public interface AstAccessInterface
    {
        int CreateBomAs(int nExtractKey, int lTemplate, eReportLocation dsnSource, string strDirectory, string strName, ref int lOper, string strReserved1, long lReserved1, long lReserved2);
        int DesignBomAs(int lTemplate, eReportLocation dsnSource, int nExtractKey, string strDirectory, string strName, ref int retCode);
        int PreviewRdf(string strFileName);
        DSCROOTSCOMLib.UpdReqDerivedObject UpdDerivedObject();
        void DeleteDataSourceFile();
    }
}
