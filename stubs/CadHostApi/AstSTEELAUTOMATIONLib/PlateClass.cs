// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.PlateClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>A rectangular plate lying in the XY plane of its system, thickness along Z.</summary>
    public class PlateClass : Plate, EqualPartObject
    {
        public PlateClass(string role, string material, ICS3d cs, double length, double width, double thickness)
        {
            RoleObject = new RoleClass(role); Material = material; m_cs = (CS3dClass)cs; Length = length; Width = width; Thickness = thickness;
        }

        private readonly CS3dClass m_cs;

        /// <summary>A plate made by a joint from a contour (its first three vertices give the plane; X along the first edge).</summary>
        public PlateClass(IRole role, AugPolygon3dClass contour, double thickness)
        {
            RoleObject = role; Material = ""; Contour = contour; Thickness = thickness;
            var pts = contour.Points;
            var x = pts[1].Subtract(pts[0]).Normalize();
            var z = contour.Normal();
            m_cs = new CS3dClass(pts[0], x, z.CrossProduct(x).Normalize(), z);
            var inverse = m_cs.Matrix3d.Inverse;
            double minX = 0, maxX = 0, minY = 0, maxY = 0;
            foreach (var p in pts)
            {
                var q = p.Clone().TransformBy(inverse);
                minX = Math.Min(minX, q.x); maxX = Math.Max(maxX, q.x); minY = Math.Min(minY, q.y); maxY = Math.Max(maxY, q.y);
            }
            Length = maxX - minX; Width = maxY - minY;
        }

        public AugPolygon3dClass Contour { get; private set; }
        public List<string> Features { get; } = new List<string>();
        public eClassType Type { get { return eClassType.kPlate; } }

        /// <summary>
        /// In this stub a fillet only adds a text entry to Features and returns a new
        /// PlateFilletClass; Contour, Length and Width stay as they were, whereas the host rounds
        /// the plate's corner.
        /// </summary>
        public IAstObject addFillet(double radius, eFilletTypes filletType, int corner)
        {
            Features.Add("fillet " + radius + " at corner " + corner);
            return new PlateFilletClass(radius, corner);
        }

        /// <summary>
        /// In this stub a notch only adds a text entry to Features, and the role, side, normal and
        /// centre are ignored; the host cuts the notch into the plate's contour.
        /// </summary>
        public PlateContourNotch addPlateCircularContourNotch(Role notchRole, int side, IVector3d normal, IPoint3d centre, double radius)
        {
            Features.Add("circular notch " + radius);
            return new PlateContourNotchClass();
        }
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
