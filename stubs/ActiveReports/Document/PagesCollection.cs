// Stand-in for DataDynamics.ActiveReports.Document.PagesCollection: the pages of a report document.
using System.Collections.Generic;

namespace DataDynamics.ActiveReports.Document
{
    public class PagesCollection : List<Page>
    {
    }
}
