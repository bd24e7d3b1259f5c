/*
 * Breaks a coordinate system into its origin and three axes, and a line into its start point, end
 * point and direction, and hands each part to the point and vector writers under the caller's name
 * plus a suffix.
 */
using static LantaVia.ASFunctions;
using Point3d = DSCGEOMCOMLib.Point3d;
using Vector3d = DSCGEOMCOMLib.Vector3d;
using CS3d = DSCGEOMCOMLib.CS3d;
using Line3d = DSCGEOMCOMLib.Line3d;
using static AstSTEELAUTOMATIONLib.eClassType;
using Plate = AstSTEELAUTOMATIONLib.IPlate;
using Bolt = AstSTEELAUTOMATIONLib.IBolt;

namespace LantaVia
{
	public class DebugHelpers
	{
		public DebugHelpers()
		{
		}

		public static void DebugWritePoint3d(Point3d Point, string PointName = "Point")
		{
		}

		public static void DebugWriteVector3d(Vector3d Vector, string VectorName = "Vector")
		{
		}

		public static void DebugWriteCS3d(CS3d CS, string CSName = "CS")
		{
			DebugWritePoint3d(CS.Origin, CSName + " (Origin)");
			DebugWriteVector3d(CS.XAxis, CSName + " (XAxis)");
			DebugWriteVector3d(CS.YAxis, CSName + " (YAxis)");
			DebugWriteVector3d(CS.ZAxis, CSName + " (ZAxis)");
		}

		public static void DebugWriteLine3d(Line3d Line, string LineName = "Line")
		{
			DebugWritePoint3d(Line.Origin, LineName + " (Start Point)");
			// The end point starts from the line's origin and has the direction vector added, so
			// origin (1,2,3) with direction (4,0,0) gives (5,2,3).
			var EndPoint = new Point3d();
			EndPoint.setFrom(Line.Origin);
			EndPoint.Add(Line.Direction);
			DebugWritePoint3d(EndPoint, LineName + " (End Point)");
			DebugWriteVector3d(Line.Direction, LineName + " (Direction)");
		}
	}
}
