// Stand-in for DataDynamics.ActiveReports.SectionCollection: the sections of a report, by index or name.
using System.Collections.Generic;

namespace DataDynamics.ActiveReports
{
    public class SectionCollection : List<Section>
    {
        public Section this[string name]
        {
            get { return Find(s => s.Name == name); }
        }
    }
}
