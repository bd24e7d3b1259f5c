// Stands in for the host model's work plane (GCSNetLib.WorkingPlane): a named horizontal plane of a structure, either a
// level's main plane (ReferencingLevel set) or a user plane, and how the objects linked to it follow it.
using DSCGEOMCOMLib;

namespace GCSNetLib
{
    public class WorkingPlane : BuildingStructureItem
    {
        private int m_linkBehavior;
        private double m_altitude;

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

        /// <summary>The plane itself: horizontal, at the altitude.</summary>
        public plane Plane { get; private set; }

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

        /// <summary>The height of the plane above the origin.</summary>
        public double getAltitude()
        {
            return m_altitude;
        }

        /// <summary>Moves the plane to the altitude.</summary>
        public void setAltitude(double altitude)
        {
            plane moved = new planeClass();
            moved.CreateFromPointAndNormal(new Point3dClass { z = altitude }, new Vector3dClass { z = 1 });
            Plane = moved;
            m_altitude = altitude;
        }

        public bool horizontal()
        {
            return Plane != null && Plane.Normal.IsParallelTo(new Vector3dClass { z = 1 }, 1e-9);
        }
    }
}
