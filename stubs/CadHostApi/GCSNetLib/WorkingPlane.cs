// Stands in for the host model's work plane (GCSNetLib.WorkingPlane): a named plane of a structure, either a
// level's main plane (ReferencingLevel set) or a user plane, and how the objects linked to it follow it.
using DSCGEOMCOMLib;

namespace GCSNetLib
{
    public class WorkingPlane : BuildingStructureItem
    {
        private int m_linkBehavior;

        /// <summary>Makes a horizontal work plane at the altitude in the tree.</summary>
        public static WorkingPlane Create(BuildingStructureTreeObject tree, string name, double altitude)
        {
            var workingPlane = new WorkingPlane();
            workingPlane.setAltitude(altitude);
            tree.AddItem(workingPlane, name);
            return workingPlane;
        }

        /// <summary>The level whose main plane this is; null for a user plane.</summary>
        public LevelObject ReferencingLevel { get; internal set; }

        public plane Plane { get; set; }

        public override eObjectType Type()
        {
            return eObjectType.kBuildWorkPlane;
        }

        /// <summary>0: linked objects follow along the WCS Z axis; 1: they follow in the WCS XOY plane.</summary>
        public int WorkingPlaneLinkBehavior()
        {
            return m_linkBehavior;
        }

        public void SetWorkingPlaneLinkBehavior(int behavior)
        {
            m_linkBehavior = behavior;
        }

        /// <summary>The signed distance of the plane from the origin along its normal.</summary>
        public double getAltitude()
        {
            if (Plane == null)
                return 0;
            Point3d p = Plane.PointOnPlane;
            Vector3d n = Plane.Normal;
            return p.x * n.x + p.y * n.y + p.z * n.z;
        }

        /// <summary>Moves the plane along its normal (Z for a new plane) to the altitude.</summary>
        public void setAltitude(double altitude)
        {
            Vector3d normal = Plane != null ? Plane.Normal : new Vector3dClass { z = 1 };
            plane moved = new planeClass();
            moved.CreateFromPointAndNormal(new Point3dClass { x = normal.x * altitude, y = normal.y * altitude, z = normal.z * altitude }, normal);
            Plane = moved;
        }

        public bool horizontal()
        {
            return Plane != null && Plane.Normal.IsParallelTo(new Vector3dClass { z = 1 }, 1e-9);
        }
    }
}
