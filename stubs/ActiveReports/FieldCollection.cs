// Stand-in for DataDynamics.ActiveReports.FieldCollection: the calculated fields of a report, by name.
using System.Collections.Generic;

namespace DataDynamics.ActiveReports
{
    public class FieldCollection : List<Field>
    {
        public Field Add(string name)
        {
            var f = new Field { Name = name };
            Add(f);
            return f;
        }

        public Field this[string name]
        {
            get { return Find(f => f.Name == name); }
        }
    }
}
