// Stands in for the host's joint role: its name, class and the edit flags set per attribute.
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class RoleClass : Role
    {
        public RoleClass(string Name)
        {
            this.Name = Name;
        }

        public string Name { get; }
        public eClassType ClassType { get; set; }
        public Dictionary<eAttributeCodes, int> Attributes { get; } = new Dictionary<eAttributeCodes, int>();

        public void set_Attribute(eAttributeCodes Attribute, int Flag)
        {
            Attributes[Attribute] = Flag;
        }
    }
}
