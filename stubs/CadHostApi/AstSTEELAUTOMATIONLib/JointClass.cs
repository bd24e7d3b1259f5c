// Stands in for the host's joint, in memory: the input objects, the roles and the objects created on it.
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class JointClass : Joint
    {
        public JointClass()
        {
            InputObjects = new AstObjectsArrClass();
        }

        public AstObjectsArr InputObjects { get; set; }
        public List<RoleClass> Roles { get; } = new List<RoleClass>();
        public List<IAstObject> CreatedObjects { get; } = new List<IAstObject>();

        /// <summary>A role of the same name is replaced, as when a rule runs again on the joint.</summary>
        public Role CreateRole(string RoleName)
        {
            Roles.RemoveAll(r => r.Name == RoleName);
            var role = new RoleClass(RoleName);
            Roles.Add(role);
            return role;
        }

        public AstObjectsArr CreateObjectsArray()
        {
            return new AstObjectsArrClass();
        }

        public RulePage CreateRulePage()
        {
            return new RulePage();
        }

        public Plate CreatePlatePoly(Role PlateRole, IAugPolygon3d Polygon, double Thickness)
        {
            var plate = new PlateClass(PlateRole, (DSCGEOMCOMLib.AugPolygon3dClass)Polygon, Thickness);
            CreatedObjects.Add(plate);
            return plate;
        }

        public BoltHoleParameter CreateBoltHoleParameter()
        {
            return new BoltHoleParameterClass();
        }
    }
}
