using System.Windows.Forms;
using System;
using System.Runtime.InteropServices;

namespace ReportViewerAccessor
{
    /// <summary>
    /// COM interface of the report viewer control.
    /// </summary>
    [Guid("C3561D1A-037D-3C72-AC44-F37A0141D3EE")]
    [ComVisible(true)]
    public interface IReportViewerAccessor
    {
        /// <summary>
        /// The member order defines the COM vtable, so new members go at the end.
        /// </summary>
        void LoadReport(string strFullPathReportName);
        void ShowReport();
    }
}
