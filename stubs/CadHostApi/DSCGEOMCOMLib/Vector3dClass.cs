// Stands in for the host geometry library's vector class (DSCGEOMCOMLib.Vector3dClass).
using System;

namespace DSCGEOMCOMLib
{
    public class Vector3dClass : Vector3d
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public bool IsParallelTo(Vector3d other, double tolerance)
        {
            double l1 = Math.Sqrt(x * x + y * y + z * z);
            double l2 = Math.Sqrt(other.x * other.x + other.y * other.y + other.z * other.z);
            if (l1 == 0 || l2 == 0)
                return false;
            double cx = y * other.z - z * other.y, cy = z * other.x - x * other.z, cz = x * other.y - y * other.x;
            double sine = Math.Sqrt(cx * cx + cy * cy + cz * cz) / (l1 * l2);
            return sine <= tolerance;
        }
    }
}
