// Stands in for the host geometry library's point class (DSCGEOMCOMLib.Point3dClass).
namespace DSCGEOMCOMLib
{
    public class Point3dClass : Point3d
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }
    }
}
