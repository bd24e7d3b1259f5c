// Stand-in for DataDynamics.ActiveReports.ReportException: the error the engine raises for a bad layout or data source.
using System;

namespace DataDynamics.ActiveReports
{
    public class ReportException : Exception
    {
        public ReportException(string message) : base(message) { }
        public ReportException(string message, Exception inner) : base(message, inner) { }
    }
}
