// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.PlateClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>A rectangular plate lying in the XY plane of its system, thickness along Z.</summary>
    public class PlateClass : IPlate, EqualPartObject
    {
        public PlateClass(string role, string material, ICS3d cs, double length, double width, double thickness)
        {
            RoleObject = new RoleClass(role); Material = material; m_cs = (CS3dClass)cs; Length = length; Width = width; Thickness = thickness;
        }

        private readonly CS3dClass m_cs;
        public IRole RoleObject { get; private set; }
        public string Material { get; private set; }
        public double Length { get; private set; }
        public double Width { get; private set; }
        public double Thickness { get; private set; }

        public bool IsKindOf(eClassType type) { return type == eClassType.kPlate || type == eClassType.kPlateObject; }
        public CS3dClass getDefinitionPlaneCS() { return m_cs; }

        public void getUpperAndLowerPlane(out IPlane upper, out IPlane lower)
        {
            var u = new planeClass(); var l = new planeClass();
            Point3dClass o = m_cs.Origin; Vector3dClass z = m_cs.ZAxis;
            u.CreateFromPointAndNormal(o.Clone().Add(z.Clone().Multiply(Thickness)), z);
            l.CreateFromPointAndNormal(o, z);
            upper = u; lower = l;
        }
    }
}
