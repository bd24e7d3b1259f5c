// Stand-in for DataDynamics.ActiveReports.ControlCollection: the controls of a report section.
using System.Collections.Generic;

namespace DataDynamics.ActiveReports
{
    public class ControlCollection : List<ARControl>
    {
        public ARControl this[string name]
        {
            get { return Find(c => c.Name == name); }
        }
    }
}
