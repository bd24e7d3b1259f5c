// Stands in for the host geometry library's vector interface (DSCGEOMCOMLib.Vector3d).
namespace DSCGEOMCOMLib
{
    public interface Vector3d
    {
        double x { get; set; }
        double y { get; set; }
        double z { get; set; }

        /// <summary>True when the two vectors lie along one line (either sense), within the angular tolerance in radians.</summary>
        bool IsParallelTo(Vector3d other, double tolerance);
    }
}
