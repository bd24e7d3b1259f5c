// Stands in for the host's update-tracking record of a derived document (DSCROOTSCOMLib.UpdReqDerivedObject):
// the template it was made with, the model objects it uses with their tokens, and the selections.
using System.Collections.Generic;

namespace DSCROOTSCOMLib
{
    public class UpdReqDerivedObject
    {
        public int TemplateKey { get; set; }
        public int TemplateLocation { get; set; }
        public List<UpdReqUsedObj> UsedObjects { get; } = new List<UpdReqUsedObj>();
        public List<string> SelectionObjects { get; } = new List<string>();

        public void AddUsedObj(UpdReqUsedObj usedObj)
        {
            UsedObjects.Add(usedObj);
        }

        public void AddSelectionObj(string name)
        {
            SelectionObjects.Add(name);
        }
    }
}
